using System;
using UnityEngine;

namespace response
{
	/// <summary>
	/// 修練場 スタート
	/// </summary>
	[Serializable]
	public class response_PracticeRun : ResponseBase
	{
		/// <summary>勝敗 1:player1の勝利, 2:player2の勝利</summary>
		public int victory;
		/// <summary>報酬</summary>
		public Reward reward;
		/// <summary>貰ったアイテム[]</summary>
		public string item_string;
		/// <summary>回数</summary>
		public PracticeJoinCount	join_count;
	}

}
