/*
 * Models the reply to finishing a dungeon: an array of results, each extending Reward with party
 * changes, a statistics record, capture candidates and kouken point data. IsSeasonChange follows
 * the first result to its kouken block and parses its season flag, returning false when the
 * result, the block or the flag is missing. The other classes are nested payload shapes, such as
 * capture candidates with their probability breakdown, level-up entries and monster book
 * additions; some are not referenced by dungeon_result itself.
 */
using UnityEngine;
using System;
using trn;

namespace response
{
	/// <summary>
	/// ダンジョン終了処理
	/// </summary>
	[System.Serializable]
	public class response_DungeonFinish : ResponseBase
	{
		public dungeon_result[] dungeon_result;		//ダンジョン結果

		/// <summary>
		/// シーズンが変わったかどうか？
		/// </summary>
		/// <value><c>true</c> if this instance is season change; otherwise, <c>false</c>.</value>
		public bool IsSeasonChange
		{
			// Reads only dungeon_result[0], so the array must be non-null and non-empty or the
			// indexer throws before any null check runs; later results are ignored.
			get
			{
				dungeon_result wResult = this.dungeon_result[0];
				if (wResult == null)
				{
					return false;
				}

				stack_kouken wKouken = wResult.kouken;
				if (wKouken == null)
				{
					return false;
				}

				if (string.IsNullOrEmpty(wKouken.season_change_flg))
				{
					return false;
				}

				// Non-numeric flag text makes int.Parse throw; a numeric value is turned into the
				// result by the ToBool extension.
				return int.Parse(wKouken.season_change_flg).ToBool();
			}
		}
	}

	/// <summary>
	/// Extends Reward, so each result also carries Reward's stacks and records (items, characters,
	/// player and more) alongside the dungeon-specific fields below.
	/// </summary>
	[System.Serializable]
	public class dungeon_result : Reward
	{
		public CharacterStack			party_character;		// パーティデータの変更内容
		public result_data				result_data;			// 結果データ
		public trn_Party				trn_party;				// パーティデータ
		public string					drop_item_string;		// ドロップアイテム
		public capture_stack			capture_stack;			// キャプチャによって獲得したスタック情報
		public stack_kouken				kouken;					// 攻刻ポイント

		/// <summary>
		/// Members without an explicit value count on from the one before: Complete = 1, AllDead =
		/// 2, Retire = 3; values 4 and 5 have no member.
		/// </summary>
		public enum ReasonType : int
		{
			Error = 0,
			Complete,
			AllDead,
			Retire,
			Revovery_6	= 6,
			Recovery	= 7,
		}
	}

	/// <summary>
	/// 功刻 
	/// </summary>
	[System.Serializable]
	public class stack_kouken
	{
		public int					get_kouken_point;			//獲得した功刻ポイント	
		public trn_DungeonKouken	trn_dungeon_kouken;			//ダンジョン攻刻データ	
		public string				kouken_point;				//功刻ポイント	
		public int					beginner_flg;				//攻刻初心者マーク
		public string				season_change_flg;			// シーズン変わった？
	}


	[System.Serializable]
	public class stack_common
	{
		public stack_common_item	add;			// (追加)		ダンジョンアイテム開放一覧
		public stack_common_item	update;			// (データ変更)	ダンジョンアイテム開放一覧
		public stack_common_item	delete;			// (削除)		ダンジョンアイテム開放一覧
	}


	[System.Serializable]
	public class stack_common_item
	{
		public string				item;			//	ダンジョン開放情報
	}
	
	[System.Serializable]
	public class move_player_data
	{
		public string				game_coin;		//ゲームコイン限界ボーナス		
		public string				free_rg;		//フリーレッドジェム限界ボーナス		
		public string				charge_rg;		//チャージレッドジェム限界ボーナス		
		public string				adventure_point;	//アドベンチャーポイント限界ボーナス		
	}
	
	[System.Serializable]
	public class capture_stack
	{
		/// <summary>
		/// Only an add list exists here; capture data has no update or delete list.
		/// </summary>
		public getCaptureStack[]	add;	// ダンジョン終了補足情報
	}

	[System.Serializable]
	public class getCaptureStack
	{
		public string				trn_hobaku_id;	// 出目ID
		public string				mst_character_id;	// 報告するキャラクターのID
		public string				name;			// 報告するキャラクター名
		public string				words;			// 報告するキャラクターの吹き出し
		public HobakuProbability	probability;	// 出目のパーセンテージ
		public string				state;			// レア度
	}

	[System.Serializable]
	public class HobakuProbability
	{
		public string				boost;			// Specialレア以上かどうか
		public HobakuProbabilityIcons probability; // 出したいレア度のパーセンテージ
	}

	[System.Serializable]
	public class HobakuProbabilityIcons
	{
		public string				kaiju;
		public string				sengi;
		public string				shakuhou;
	}

	[System.Serializable]
	public class monster_book
	{
		public monster_book_add_item[] add;		
	}

	[System.Serializable]
	public class level_up_list
	{
		public string				trn_character_stack_id;	//trn_character_stackのID
		public string				before_level;	// 変更前のレベル
		public string				current_level;	// 現在のレベル
	}

	[System.Serializable]
	public class monster_book_add_item
	{
		public string				id;				
		public string				mst_monster_id;	//出現したモンスターID
		public string				count;			//出現したモンスター数
		public string				knowledge_rate;	//知識率 
		public string				view_flg;		//新規フラグ 
	}

	[System.Serializable]
	public class stack_dungeon_item
	{
		public string				mst_dungeon_id;	// ダンジョンID
		public string				start_datetime;	// 前回ダンジョン開始時間
		public string				end_datetime;	// 前回ダンジョン終了時間
		public string				id;
	}



	/// <summary>
	/// Every count and total here is a string, so any arithmetic needs parsing first; level_up_list
	/// is the one structured member.
	/// </summary>
	[System.Serializable]
	public class result_data
	{
		public string				reason_no;		// 結果報告要因番号
		public string				result_rank;	// 結果報告ランク
		public string				sum_gold;		// 合計獲得ゴールド
		public string				sum_exp;		// 合計獲得経験
		public string				floor_num;		// 歩いた床の数
		public string				trap_count;		// 踏んだトラップの数
		public string				live_num;		// 生存人数
		public string				dead_num;		// 死亡人数
		public string				abnormal_num;	// 異常人数
		public string				drop_item_num;	// ドロップしたアイテム数
		public string				monster_num;	// モンスター出現数
		public string				book_num;		// モンスター図鑑発見数
		public level_up_list[]		level_up_list;	// level_up_list
	}
}
