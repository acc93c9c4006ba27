/*
 * Holds a debug item-creation reply; each field here is one trn row, not an add/update/delete
 * wrapper like the shop replies use.
 */
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// 開発者ツール：アイテム製作
	/// </summary>
	[System.Serializable]
	public class response_DebugItemMaking : ResponseBase
	{
		public trn_WeaponStack trn_weapon_stack;		//装備武器スタック
		public trn_GuardStack trn_guard_stack;			//装備防具スタック
		public trn_AccessoryStack trn_accessory_stack;	//装備アクセサリースタック
		public trn_ItemStack trn_item_stack;			//アイテムスタック
	}
}
