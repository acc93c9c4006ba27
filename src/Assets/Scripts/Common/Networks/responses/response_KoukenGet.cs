using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// 攻刻ポイント情報取得 レスポンスデータ
	/// </summary>
	[Serializable]
	public class response_KoukenGet : ResponseBase
	{
		public trn_DungeonKouken[] trn_dungeon_kouken;	//ダンジョン攻刻データ
		public int kouken_point;	// 攻刻ポイント
		public int beginner_flg;	//攻刻初心者マーク
		public KoukenSeason kouken_season;	//シーズン報酬情報

		/// <summary>
		/// 報酬獲得のパーセンテージ
		/// </summary>
		/// <value>The percent.</value>
		public float Percent
		{
			get
			{
				// Returns 0 when there is no season or no reward list.
				if( kouken_season == null || kouken_season.reward == null )
				{
					return 0;
				}

				// The last reward entry is taken as the top threshold. For example, 1500 points
				// against a last entry of 3000 gives 0.5. The result is not clamped, so points
				// above the threshold give values above 1.
				int wIndex = kouken_season.reward.Length - 1;
				float wMaxPoint = (float)kouken_season.reward[wIndex].kouken_point;

				return ( (float)kouken_point / wMaxPoint );
			}
		}

		/// <summary>
		/// 報酬を得るために必要なポイント
		/// </summary>
		/// <value>The percent.</value>
		public int MaxKoukenPoint
		{
			get
			{
				// Unguarded here: kouken_season and its reward array must be non-null and
				// non-empty.
				int wIndex = kouken_season.reward.Length - 1;
				return kouken_season.reward[wIndex].kouken_point;
			}
		}
	}

	/// <summary>
	/// シーズン報酬情報
	/// </summary>
	[Serializable]
	public class KoukenSeason
	{
		/// <summary>
		/// [SerializeField] lets Unity fill these private strings. DateTime.Parse in the properties
		/// throws on null or malformed text.
		/// </summary>
		[SerializeField] private string start_datetime;		//開始日時
		[SerializeField] private string end_datetime;			//終了日時
		
		//報酬情報
		public KoukenReward[] reward;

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

	/// <summary>
	/// 報酬内容
	/// </summary>
	[Serializable]
	public class KoukenReward
	{
		public int kouken_point;	//達成ポイント
		public string description;	//報酬内容
	}
}
