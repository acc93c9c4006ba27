using System;
using UnityEngine;

namespace response
{
	/// <summary>
	/// ダンジョンランキング情報取得
	/// </summary>
	[Serializable]
	public class response_DungeonRankingGetInfo : ResponseBase
	{
		/// <summary>
		/// An int flag: 0 means no ranking is running, 1 means one is running.
		/// </summary>
		public int status;							//0:ランキング開催外、1：ランキング開催中
		public RankingInfo[] top_ranking;			//ランキング100位までの情報
		public RankingInfo my_ranking;				//自分のランキング
		public RankingReward[] reward;				//報酬
		/// <summary>
		/// [SerializeField] lets Unity's serializer fill these private fields. Callers read them
		/// through the parsed properties.
		/// </summary>
		[SerializeField] private string start_datetime;		//開始日時
		[SerializeField] private string end_datetime;			//終了日時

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
		
		/// <summary>
		/// 開催期間
		/// </summary>
		/// <value>The period.</value>
		public string Period 
		{
			// The fallback is needed because DateTime.Parse throws on null or empty input.
			get 
			{
				// 値がない時の表示用
				if(
					string.IsNullOrEmpty(start_datetime) || 
					string.IsNullOrEmpty(end_datetime)
					)
				{
					return "開催期間情報がありません";
				}
				// Month and day are not padded. Hour and minute go through ToZeroPadding(2).
				return string.Format("開催期間：{0}/{1} {2}:{3}～{4}/{5} {6}:{7}", 
					Start_datetime.Month,Start_datetime.Day,
					Start_datetime.Hour.ToZeroPadding(2),Start_datetime.Minute.ToZeroPadding(2),
					End_datetime.Month,End_datetime.Day,
					End_datetime.Hour.ToZeroPadding(2),End_datetime.Minute.ToZeroPadding(2));
			}
		}
	}

	/// <summary>
	/// ランキング
	/// </summary>
	[Serializable]
	public class RankingInfo
	{
		public int rank;			//順位
		public string name;			//プレイヤー名
		public int kouken_point;	//功刻ポイント
	}	

	/// <summary>
	/// 報酬
	/// </summary>
	[Serializable]
	public class RankingReward
	{
		public int rank_min;		//ランキング下限
		public int rank_max;		//ランキング上限
		public string description;	//報酬内容

		/// <summary>
		/// ランキング下限～ランキング上限
		/// </summary>
		/// <value>The rank_string.</value>
		public string RankString
		{
			get 
			{
				// Equal bounds print one rank: 1 and 1 give "1位". Otherwise a range: 4 and 10 give
				// "4位～10位".
				if( rank_min == rank_max )
				{
					return string.Format("{0}位", rank_min );
				}
				return string.Format("{0}位～{1}位", rank_min, rank_max );
			}
		}
	}

}
