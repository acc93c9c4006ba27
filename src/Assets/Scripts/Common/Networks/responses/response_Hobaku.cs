/*
 * Carries one capture result reported after a dungeon: the capture row and character it concerns,
 * the stone rarity, what was gained and the limit-bonus text. Gains arrive in HobakuAchievement as
 * bare arrays of rows per kind, not the add/update/delete wrappers that Reward uses.
 */
using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// ダンジョン結果で得た出目
	/// </summary>
	[Serializable]
	public class response_Hobaku : ResponseBase
	{
		public HobakuResult hobaku_result;	// 出目一覧
	}

	/// <summary>
	/// 補足内容
	/// </summary>
	[Serializable]
	public class HobakuResult
	{
		public string				trn_hobaku_id;			//[DB]trn_hobaku.id
		public string				mst_character_id;		//[DB]mst_hobaku_text.mst_character_id
		public string				name;					//UserCharacterから取得するべき表示用、キャラクター名
		public string				words;					//[DB]mst_hobaku_text.word
		/// <summary>
		/// Codes are zero-padded text such as 01, so comparing against an int needs parsing first.
		/// </summary>
		public string				state;					//出たストーンの色 01:ノーマル 04:スペシャル 05:レア 06:激レア 07:伝説
		public HobakuAchievement	achievement;			//補足獲得内容
		public move_player_data		move_player_data;		//最大値の時ログトに出てるの文章
		public trn_CharacterBook	trn_character_book;
	}
	
	/// <summary>
	/// 補足獲得内容
	/// </summary>
	[Serializable]
	public class HobakuAchievement
	{
		public trn_CharacterStack[]			character_stack;
		public trn_PlayerUnit[]				trn_player_unit;
		public trn_AccessoryStack[]			accessory_stack;
		public trn_GuardStack[]				guard_stack;
		public trn_ItemStack[]				item_stack;
		public trn_JewelStack[]				jewel_stack;
		public trn_SeedStack[]				seed_stack;
		public trn_SummonSeries[]			summon_series;
		public trn_TrainingStoneStack[]		training_stone_stack;
		public trn_WeaponStack[]			weapon_stack;
	}

}
