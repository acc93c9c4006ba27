/*
 * Holds the quest-cancel reply: the single affected quest row.
 */
using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// クエスト解除
	/// </summary>
	[Serializable]
	public class response_QuestDestroy : ResponseBase
	{
		public trn_Quest trn_quest;			// クエスト
	}
}
