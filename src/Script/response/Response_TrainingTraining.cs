/*
 * Serializable reply to a training request: an integer status plus refreshed training stone,
 * weapon, guard and accessory stacks.
 */
namespace response
{
    [System.Serializable]
    public class response_TrainingTraining : ResponseBase
    {
		public TrainingResult		training_result;
		public TrainingStoneStack	trn_training_stone_stack;
		public WeaponStack			trn_weapon_stack;
		public GuardStack			trn_guard_stack;
		public AccessoryStack		trn_accessory_stack;
	}

	[System.Serializable]
	public class TrainingResult
	{
		public int					status;
	}
}
