/*
 * Holds the quest-list reply as an array of quest rows.
 */
using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// クエスト一覧取得
	/// </summary>
	[Serializable]
	public class response_QuestInquire : ResponseBase
	{
		public trn_Quest[] trn_quest;	// クエスト配列
	}
}
