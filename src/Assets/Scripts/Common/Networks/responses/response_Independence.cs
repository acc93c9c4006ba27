/*
 * Holds the independence reply: add/update/delete lists for characters, the generated player unit
 * and equipment, and the devotion data.
 */
using System;
using UnityEngine;

namespace response
{
	/// <summary>
	/// 独立
	/// </summary>
	[Serializable]
	public class response_Independence : ResponseBase
	{
		public CharacterStack		trn_character_stack;		// キャラクターのスタック
		public PlayerUnitStack		trn_player_unit;			// 生成プレイヤーユニットのスタック
		public WeaponStack			trn_weapon_stack;			// 生成武器のスタック
		public GuardStack			trn_guard_stack;			// 生成防具のスタック
		public AccessoryStack		trn_accessory_stack;		// 生成アクセサのスタック
		public DevotionStack		trn_devotion;				//献体データ
	}
}
