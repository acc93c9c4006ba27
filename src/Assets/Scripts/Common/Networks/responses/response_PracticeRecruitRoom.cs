using System;
using UnityEngine;

namespace response
{
	/// <summary>
	/// 修練場 対戦相手募集
	/// </summary>
	[Serializable]
	public class response_PracticeRecruitRoom : ResponseBase
	{
		/// <summary>
		/// One detail entry per room open for recruitment.
		/// </summary>
		public PracticeRoomDetail[] room;
	}

}
