using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// ボルタック商店　買い物
	/// </summary>
	[System.Serializable]
	public class response_BoltacShopBuy : ResponseBase
	{
		/// <summary>
		/// Buying returns shop stock changes alongside the player's stacks; selling returns no shop
		/// stock.
		/// </summary>
		public WeaponStack trn_weapon_stack;	//装備武器スタック
		public GuardStack trn_guard_stack;		//装備防具スタック
		public AccessoryStack trn_accessory_stack;	//装備アクセサリースタック
		public ItemStack trn_item_stack;		//所持アイテムスタック
		public BoltacShop trn_boltac_shop;		//商店ストック
	}
}
