using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// ボルタック商店　売る
	/// </summary>
	[System.Serializable]
	public class response_BoltacShopSell : ResponseBase
	{
		/// <summary>
		/// Same four player stacks as a purchase, but no shop stock block.
		/// </summary>
		public WeaponStack trn_weapon_stack;	//装備武器スタック
		public GuardStack trn_guard_stack;		//装備防具スタック
		public AccessoryStack trn_accessory_stack;	//装備アクセサリースタック
		public ItemStack trn_item_stack;		//所持アイテムスタック
	}
}
