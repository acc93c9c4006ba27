/*
 * Holds the present-receipt reply; its result extends Reward, so received items arrive in Reward's
 * stacks beside result_flg and item_string.
 */
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// プレゼント受取
	/// </summary>
	[System.Serializable]
	public class response_PresentReceive : ResponseBase
	{
		public message_item_get_result	message_item_get_result;		// プレゼント受取結果
	}

	/// <summary>
	/// プレゼント受取結果
	/// </summary>
	[System.Serializable]
	public class message_item_get_result : Reward
	{
		public int result_flg;
		public string item_string;
	}
}
