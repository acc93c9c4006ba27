using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// クエスト報酬達成
	/// </summary>
	[Serializable]
	public class response_QuestReward : ResponseBase
	{
		public trn_Quest trn_quest;			// クエスト
		/// <summary>
		/// Reward carries stack changes for everything granted.
		/// </summary>
		public Reward	 reward;				// 報酬
	}
}
