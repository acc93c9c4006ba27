using UnityEngine;
using System.Collections;
using trn;
using mst;

namespace response
{
	#region Stack
	/// <summary>
	/// 武器スタック
	/// </summary>
	[System.Serializable]
	public class WeaponStack
	{
		/// <summary>
		/// Each stack type carries server-side changes as three arrays: rows to add, rows to
		/// update, rows to delete. Any of the three may arrive empty.
		/// </summary>
		public trn_WeaponStack[] add;	//追加
		public trn_WeaponStack[] update;//更新
		public trn_WeaponStack[] delete;//削除
	}

	/// <summary>
	/// 防具スタック
	/// </summary>
	[System.Serializable]
	public class GuardStack
	{
		public trn_GuardStack[] add;	//追加
		public trn_GuardStack[] update;	//更新
		public trn_GuardStack[] delete;	//削除
	}

	/// <summary>
	/// アクセサリースタック
	/// </summary>
	[System.Serializable]
	public class AccessoryStack
	{
		public trn_AccessoryStack[] add;	//追加
		public trn_AccessoryStack[] update;	//更新
		public trn_AccessoryStack[] delete;	//削除
	}

	/// <summary>
	/// アイテムスタック
	/// </summary>
	[System.Serializable]
	public class ItemStack
	{
		public trn_ItemStack[] add;	//追加
		public trn_ItemStack[] update;	//更新
		public trn_ItemStack[] delete;	//削除
	}

	/// <summary>
	/// ボルタック商店
	/// </summary>
	[System.Serializable]
	public class BoltacShop
	{
		public trn_BoltacShop[] add;	//追加
		public trn_BoltacShop[] update;	//更新
		public trn_BoltacShop[] delete;	//削除
	}

	/// <summary>
	/// 王立銀行
	/// </summary>
	[System.Serializable]
	public class RoyalShop
	{
		public trn_RoyalShop[] add;	//追加.
		public trn_RoyalShop[] update;	//更新
		public trn_RoyalShop[] delete;	//削除
	}

	/// <summary>
	/// 宝玉スタック
	/// </summary>
	[System.Serializable]
	public class JewelStack
	{
		public trn_JewelStack[] add;	//追加
		public trn_JewelStack[] update;	//更新
		public trn_JewelStack[] delete;	//削除
	}

	/// <summary>
	/// 精霊の種スタック
	/// </summary>
	[System.Serializable]
	public class SeedStack
	{
		public trn_SeedStack[] add;	//追加
		public trn_SeedStack[] update;	//更新
		public trn_SeedStack[] delete;	//削除
	}

	/// <summary>
	/// 裏修練石スタック
	/// </summary>
	[System.Serializable]
	public class TrainingStoneStack
	{
		public trn_TrainingStoneStack[] add;	//追加
		public trn_TrainingStoneStack[] update;	//更新
		public trn_TrainingStoneStack[] delete;	//削除
	}

	/// <summary>
	/// キャラクタースタック.
	/// </summary>
	[System.Serializable]
	public class CharacterStack
	{
		public trn_CharacterStack[] add;	//追加
		public trn_CharacterStack[] update;	//更新
		public trn_CharacterStack[] delete;	//削除
	}

	/// <summary>
	/// プレイヤーユニットスタック
	/// </summary>
	[System.Serializable]
	public class PlayerUnitStack
	{
		/// <summary>
		/// Same add/update/delete shape as the other stacks, but with trn_PlayerUnit rows.
		/// </summary>
		public trn_PlayerUnit[] add;	//追加
		public trn_PlayerUnit[] update;	//更新
		public trn_PlayerUnit[] delete;	//削除
	}

	/// <summary>
	/// パーティデータ
	/// </summary>
	[System.Serializable]
	public class PartyStack
	{
		/// <summary>
		/// PartyStack wraps trn_Party rows; some responses send a bare trn_Party or trn_Party[]
		/// instead.
		/// </summary>
		public trn_Party[] add;			//追加
		public trn_Party[] update;		//更新
		public trn_Party[] delete;		//削除
	}

	/// <summary>
	/// 召喚シリーズ
	/// </summary>
	[System.Serializable]
	public class SummonSeries
	{
		public trn_SummonSeries[] add;	//追加
		public trn_SummonSeries[] update;	//更新
		public trn_SummonSeries[] delete;	//削除
	}

	/// <summary>
	/// 開放ダンジョン
	/// </summary>
	[System.Serializable]
	public class DungeonReleaseStack
	{
		public trn_DungeonRelease[] add;	//追加
		public trn_DungeonRelease[] update;	//更新
		public trn_DungeonRelease[] delete;	//削除
	}

	/// <summary>
	/// チケットスタック
	/// </summary>
	[System.Serializable]
	public class TicketStack
	{
		public trn_TicketStack[] add;	//追加.
		public trn_TicketStack[] update;	//更新
		public trn_TicketStack[] delete;	//削除
	}

	/// <summary>
	/// 献体データ
	/// </summary>
	[System.Serializable]
	public class DevotionStack
	{
		public trn_Devotion[] add;	//追加
		public trn_Devotion[] update;	//更新
		public trn_Devotion[] delete;	//削除
	}

	/// <summary>
	/// 課金状態
	/// </summary>
	[System.Serializable]
	public class ChargeStatus
	{
		/// <summary>
		/// Arrives as a string, while is_sandbox below is an int.
		/// </summary>
		public string monthly_total;	//3000円以上の金額をかけているかどうか
		/// <summary>
		/// Compared as an int: 0 is production, 1 is sandbox.
		/// </summary>
		public int is_sandbox;	//0:本番環境、1:サンドボックス環境
	}
	#endregion
}
