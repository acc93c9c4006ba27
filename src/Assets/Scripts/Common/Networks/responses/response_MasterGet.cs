/*
 * Holds one master-data download as a set of arrays, one per master table, from accessories
 * through weapons. The class has no logic; each array is filled from the serialized reply by field
 * name. The fields are in alphabetical order of their keys, so a new table slots in by name.
 */
using System;
using UnityEngine;
using mst;

namespace response
{
	/// <summary>
	/// マスタデータ取得レスポンス
	/// </summary>
	[Serializable]
	public class response_MasterGet : ResponseBase
	{
		/// <summary>
		/// Field names are the serialized keys, so renaming one stops that table from being read;
		/// the array element types come from the mst namespace.
		/// </summary>
		public mst_Accessory[			] mst_accessory;			// 魔道具データ
		public mst_AssetBundle[			] mst_asset_bundle;			// アセットバンドル
		public mst_BoltacShop[			] mst_boltac_shop;			// ボルタック商店
		public mst_Character[			] mst_character;			// キャラクターデータ
		public mst_ClassSkill[			] mst_class_skill;			// クラスに対応したスキルデータ
		public mst_CompositeSkill[		] mst_composite_skill;		// 複合スキル
		public mst_CompositeSkillLot[	] mst_composite_skill_lot;	// 複合スキール抽選
		public mst_CostRate[			] mst_cost_rate;			// コストカテゴリ別称号率
		public mst_Dungeon[				] mst_dungeon;				// ダンジョンデータ
		public mst_DungeonLogText[		] mst_dungeon_log_text;		// ダンジョンのログメッセージ
		public mst_DungeonSeries[		] mst_dungeon_series;		// ダンジョンシリーズマスタ
		public mst_Enchant[				] mst_enchant;				// 精霊の種で取得するパッシブスキルデータ
		public mst_Guard[				] mst_guard;				// 防具　データ
		public mst_Item[				] mst_item;					// アイテム
		public mst_Jewel[				] mst_jewel;				// 宝玉データ
		public mst_Level[				] mst_level;				// レベルテーブル
		public mst_Monster[				] mst_monster;				// モンスター
		public mst_Navigator[			] mst_navigator;			// 先導者マスタ
		public mst_NavigatorWords[		] mst_navigator_words;		// 先導者セリフマスタ
		public mst_Organization[		] mst_organization;			// 同盟データ
		public mst_Portable[			] mst_portable;				// ポータブル商店データ
		public mst_Product[				] mst_product;				// 課金マスタ
		public mst_Quest[				] mst_quest;				// クエスト
		public mst_Revival[				] mst_revival;				// 蘇生施設
		public mst_RoyalShop[			] mst_royal_shop;			// 王立銀行
		public mst_Seed[				] mst_seed;					// 精霊の種データ
		public mst_SeedEffect[			] mst_seed_effect;			// 精霊の種エフェクト
		public mst_Shop_enchant_lot[	] mst_shop_enchant_lot;		// エンチャント抽選テーブル
		public mst_SoulForget[			] mst_soul_forget;			// スキル忘却
		public mst_SoulLearn[			] mst_soul_learn;			// スキル習得
		public mst_SummonSeries[		] mst_summon_series;		// 召喚シリーズ
		public mst_Thought[				] mst_thought;				// 思考データ
		public mst_Ticket[				] mst_ticket;				// チケット
		public mst_Training[			] mst_training;				// 表修錬データ
		public mst_TrainingStatus[		] mst_training_status;		// 修練部位属性
		public mst_TrainingStone[		] mst_training_stone;		// 修練石データ
		public mst_Weapon[				] mst_weapon;				// 武器データ
	}
}
