/*
 * Player-wide currencies and limits, filled in one pass from a DataRow.
 */
using System.Data;
using UnityEngine;

namespace common
{
/// <summary>
/// 課金や体力など、プレイヤーに紐付くデータクラス
/// </summary>
public class Player
{
	#region プロパティ
	public string name{get; set;}
	public string clan_name{get; set;}
	public int free_rg{get; set;}
	public int charge_rg{get; set;}
	public int adventure_point{get; set;}
	public long game_coin{get; set;}
	public int max_quest_order_number{get; set;}
	public int max_storage_value{get; set;}
	public int max_unique_character_number{get; set;}

	public int RG
	{
		get
		{
			// Sums free and charged RG, e.g. 120 + 30 = 150.
			return this.free_rg + this.charge_rg;	
		}
	}
	
	#endregion
	
	public Player()
	{
		name = string.Empty;
		clan_name = string.Empty;
		free_rg = 0;
		charge_rg = 0;
		adventure_point = 0;
		game_coin = 0;
		max_quest_order_number = 0;
		max_storage_value = 0;
		// Holds 200 only until SetDataRow overwrites it.
		max_unique_character_number = 200;
	}

	/// <summary>
	/// Reads every column without checking that it exists, so the row must carry all of them with
	/// parseable numbers. A bad value throws partway, leaving the earlier fields already updated.
	/// </summary>
	public void SetDataRow(DataRow dr)
	{
		name = dr["name"].ToString();
		clan_name = dr["clan_name"].ToString();
		free_rg = int.Parse(dr["free_rg"].ToString());
		charge_rg = int.Parse(dr["charge_rg"].ToString());
		adventure_point = int.Parse(dr["adventure_point"].ToString());
		game_coin = long.Parse(dr["game_coin"].ToString());
		max_quest_order_number = int.Parse(dr["max_quest_order_number"].ToString());
		max_storage_value = int.Parse(dr["max_storage_value"].ToString());
		max_unique_character_number = int.Parse(dr["max_unique_character_number"].ToString());
	}

}
}
