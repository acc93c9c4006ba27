using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// 整合性確認
	/// </summary>
	[System.Serializable]
	public class response_PlayerSync : ResponseBase
	{
		//整合性データ
		public SyncData sync_data;
	}
	
	/// <summary>
	/// 整合性データ
	/// </summary>
	[System.Serializable]
	public class SyncData
	{
		//装備アクセサ.
		public AccessoryStack trn_accessory_stack;
		//ボルタック商店 
		public BoltacShop trn_boltac_shop;	
		//取得キャラクター図鑑
		public trn_CharacterBook trn_character_book;	
		//キャラクター
		public CharacterStack trn_character_stack;		
		//献体
		public DevotionStack trn_devotion;		
		//開放ダンジョン
		public DungeonReleaseStack trn_dungeon_release;	
		//防具
		public GuardStack trn_guard_stack;		
		//アイテム
		public ItemStack trn_item_stack;		
		//宝玉
		public JewelStack trn_jewel_stack;		
		//パーティ
		public PartyStack trn_party;	
		//プレイヤーデータ
		public trn_Player trn_player;	
		//プレイヤーユニット
		public PlayerUnitStack trn_player_unit;	
		//王立銀行 
		public RoyalShop trn_royal_shop;	
		//精霊の種
		public SeedStack trn_seed_stack;		
		//召喚
		public SummonSeries trn_summon_series;	
		//チケット
		public TicketStack trn_ticket_stack;	
		//裏修練石
		public TrainingStoneStack trn_training_stone_stack;		
		//武器
		public WeaponStack trn_weapon_stack;		
	}
}
