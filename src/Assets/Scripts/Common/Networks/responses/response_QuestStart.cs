using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// クエスト受注
	/// </summary>
	[Serializable]
	public class response_QuestStart : ResponseBase
	{
		/// <summary>
		/// A single quest record.
		/// </summary>
		public trn_Quest trn_quest;	// クエスト
	}
}
