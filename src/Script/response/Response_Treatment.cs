/*
 * Serializable reply to a treatment, with one abnormal_result per entry and the refreshed
 * character stack.
 */
namespace response
{
    [System.Serializable]
    public class response_Treatment : ResponseBase
    {
        public abnormal_result[]		abnormal_result;
		public CharacterStack			trn_character_stack;
	}
	
	/// <summary>
	/// Every field, dead_flg included, is a string, so callers compare or parse text rather than
	/// numbers or booleans.
	/// </summary>
	[System.Serializable]
	public class abnormal_result
	{
	    public string					id;
		public string					status;
		public string					dead_flg;
		public string					abnormal_condition;
	}
}
