/*
 * Carries the reply to an equipment change: add, update and delete lists for the player unit and
 * each of the three equipment stacks.
 */
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// プレイヤーユニット編集し、装備を外す
	/// </summary>
	[System.Serializable]
	public class response_ChangeEquipment : ResponseBase
	{
		public PlayerUnitStack trn_player_unit;	//プレイヤーユニットスタック
		public WeaponStack trn_weapon_stack;		//装備武器スタック
		public GuardStack trn_guard_stack;			//装備防具スタック
		public AccessoryStack trn_accessory_stack;	//装備アクセサリスタック
	}
}
