using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// 精霊の種付与
	/// </summary>
	[Serializable]
	public class response_EnchantGrant : ResponseBase
	{
		public EnchantResult	enchant_result;				// 精霊の種付与結果
		public JewelStack		trn_jewel_stack;			// 宝玉のデータ
		public WeaponStack		trn_weapon_stack;			// 装備武器のデータ
		public GuardStack		trn_guard_stack;			// 装備防具のデータ
		public AccessoryStack	trn_accessory_stack;		// 装備アクセサのデータ
	}	
	
	/// <summary>
	/// 精霊の種付与結果
	/// </summary>
	[Serializable]
	public class EnchantResult
	{
		/// <summary>
		/// An int, unlike the string result flags in other responses.
		/// </summary>
		public int status;								// 付与が成功か判定
	}
}
