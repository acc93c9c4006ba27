using System;
using UnityEngine;

namespace response
{
	/// <summary>
	/// 修練場 部屋作成
	/// </summary>
	[Serializable]
	public class response_PracticeCreateRoom : ResponseBase
	{
		/// <summary>回数</summary>
		public PracticeJoinCount	join_count;
		/// <summary>部屋</summary>
		public PracticeRoom room;
	}

}
