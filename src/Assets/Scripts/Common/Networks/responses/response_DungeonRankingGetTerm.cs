using System;
using UnityEngine;

namespace response
{
	/// <summary>
	/// ダンジョンランキング開催情報 レスポンスデータ
	/// </summary>
	[Serializable]
	public class response_DungeonRankingGetTerm : ResponseBase
	{
		public RankingTerm term;	//ランキング開催期間情報
	}
	
	/// <summary>
	/// ランキング開催情報
	/// </summary>
	[Serializable]
	public class RankingTerm
	{
		[SerializeField] private string start_datetime;	//開始日時
		[SerializeField] private string end_datetime;	//終了日時

		/// <summary>
		/// 値があるかどうか
		/// </summary>
		public bool IsNull
		{
			// Only start_datetime is checked. Read IsNull before Start_datetime or End_datetime,
			// since Parse throws on empty.
			get{ return string.IsNullOrEmpty( start_datetime ); }
		}

		/// <summary>
		/// 開始日時
		/// </summary>
		/// <value>The start_datetime.</value>
		public DateTime Start_datetime { get { return DateTime.Parse(start_datetime); } }
		
		/// <summary>
		/// 終了日時
		/// </summary>
		/// <value>The end_datetime.</value>
		public DateTime End_datetime { get { return DateTime.Parse(end_datetime); } }
	}
}
