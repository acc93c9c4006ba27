/*
 * Carries a summon reply: the door array plus add/update/delete lists for new characters, units,
 * equipment, tickets and summon series, and the book record.
 */
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// 召喚
	/// </summary>
	[System.Serializable]
	public class response_GachaDoSummon : ResponseBase
	{
		public int[] door;
		public trn_CharacterBook	trn_character_book;
		public CharacterStack		trn_character_stack;
		public PlayerUnitStack		trn_player_unit;
		public SummonSeries			trn_summon_series;
		public TicketStack			trn_ticket_stack;
		public WeaponStack			trn_weapon_stack;
		public GuardStack			trn_guard_stack;
		public AccessoryStack		trn_accessory_stack;
	}
}
