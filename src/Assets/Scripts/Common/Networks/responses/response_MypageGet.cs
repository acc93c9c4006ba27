using UnityEngine;
using System;

namespace response
{
	/// <summary>
	/// マイページ情報取得
	/// </summary>
	[System.Serializable]
	public class response_MypageGet : ResponseBase
	{
		public int can_clear_quest_count;			//		クリアできるクエストの数
		public int not_read;						//		未読メッセージの件数の数
		/// <summary>
		/// An int flag where 1 means updated.
		/// </summary>
		public int information_update_flg;			//		1:更新あり
		/// <summary>
		/// Kept as a raw string. No parsing happens in this class.
		/// </summary>
		public string current_datetime;						// サーバの現在時刻
		public mst_Information[ ] mst_information;			// マスタデータ情報
	}

	[System.Serializable]
	public class mst_Information
	{
		public int id;								// INFORMATION ID
		public string banner;						// バナー
		public string url;							// URL
		public int priority;						// 優先度 高い数字が上にくる。 0は優先度緩い。同じ数字の中は掲載期間順
		public string text;							// INFORMATION　本文
		
		/// <summary>
		/// Parsed lazily by the properties below. DateTime.Parse uses the current culture and
		/// throws on null.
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
	}
}
