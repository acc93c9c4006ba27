using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// 再生
	/// </summary>
	[Serializable]
	public class response_Revive : ResponseBase
	{
		/// <summary>
		/// The status is a string, so compare it as text or parse it first.
		/// </summary>
		public character_revive_result	character_revive_result;			// 再生結果
		public CharacterStack trn_character_stack;							// キャラクターのスタック
		public WeaponStack trn_weapon_stack;								// 装備武器のスタック
		public GuardStack trn_guard_stack;									// 装備防具のスタック
		public AccessoryStack trn_accessory_stack;							// 装備アクセサのスタック
		/// <summary>
		/// A DevotionStack carries the data handed over.
		/// </summary>
		public DevotionStack trn_devotion;									// 引継ぎのスタック情報
	}
	
	/// <summary>
	/// 再生結果
	/// </summary>
	[Serializable]
	public class character_revive_result
	{
		public string dead_flg;					// 生存ステータス
	}
}
