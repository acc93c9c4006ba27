using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// 報酬で使用する共通データ
	/// </summary>
	[System.Serializable]
	public class Reward
	{
		/// <summary>
		/// dungeon_result and message_item_get_result derive from this class, so adding a field
		/// here adds it to both.
		/// </summary>
		public AccessoryStack		trn_accessory_stack;		// アクセサ
		public trn_CharacterBook	trn_character_book;			// キャラクター図鑑
		public CharacterStack		trn_character_stack;		// キャラクター
		public DungeonReleaseStack	trn_dungeon_release;		// ダンジョン解放スタック
		public GuardStack			trn_guard_stack;			// 防具
		public ItemStack			trn_item_stack;				// アイテム
		public JewelStack			trn_jewel_stack;			// 宝玉
		/// <summary>
		/// A single player record, not a stack like the other fields.
		/// </summary>
		public trn_Player			trn_player;					// プレイヤー
		public PlayerUnitStack		trn_player_unit;			// プレイヤーユニット
		public SeedStack			trn_seed_stack;				// 精霊の種
		public SummonSeries			trn_summon_series;			// 召喚
		public TicketStack			trn_ticket_stack;			// チケット
		public TrainingStoneStack	trn_training_stone_stack;	// 裏修練石
		public WeaponStack			trn_weapon_stack;			// 武器
	}
}
