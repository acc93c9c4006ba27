/*
 * Serializable reply to a soul forget request. It holds a status string in soul_result plus
 * refreshed character, unit, equipment and devotion stacks.
 */
namespace response
{
    [System.Serializable]
    public class response_SoulForget : ResponseBase
    {
        public soul_result			soul_result;
		public CharacterStack		trn_character_stack;
		public PlayerUnitStack		trn_player_unit;
		public WeaponStack			trn_weapon_stack;
		public GuardStack			trn_guard_stack;
		public AccessoryStack		trn_accessory_stack;
		public DevotionStack		trn_devotion;
	}
		
	/// <summary>
	/// Status wrapper, also used by response_SoulLearn in the same namespace.
	/// </summary>
	[System.Serializable]
	public class soul_result
	{
	    public string				status;
	}
}
