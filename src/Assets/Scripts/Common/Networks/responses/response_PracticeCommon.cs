using System;
using UnityEngine;

namespace response
{
	/// <summary>回数</summary>
	[Serializable]
	public class PracticeJoinCount
	{
		/// <summary>
		/// Remaining and maximum join counts, as ints.
		/// </summary>
		public int	rest;
		public int	max;
	}

	/// <summary>部屋</summary>
	[Serializable]
	public class PracticeRoom
	{
		public int	no;
		[SerializeField] private string	end_datetime;

		/// <summary>終了日時</summary>
		public DateTime End_datetime
		{
			get
			{
				// end_datetime holds Unix epoch seconds. Nine hours are added for JST, so "3600"
				// gives epoch plus 10 hours. The Kind stays Utc, but the value is JST wall-clock
				// time.
				DateTime ret = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				//JSTに変換
				ret = ret.AddHours(9);
				// long.Parse throws on null or non-numeric text.
				ret = ret.AddSeconds(long.Parse(end_datetime));
				return ret;
			}
		}
	}

	/// <summary>部屋</summary>
	[Serializable]
	public class PracticeRoomDetail
	{
		/// <summary>部屋ナンバー</summary>
		public string	no;
		/// <summary>名前</summary>
		public string	name;
		/// <summary>クラン名</summary>
		public string	clan_name;
		/// <summary>功刻</summary>
		public int	kouken_point;

		/// <summary>ユーザーキャラクター</summary>
		public UserCharacter character;
		/// <summary>最終ログイン日時</summary>
		[SerializeField] private	string	last_login;

		/// <summary>最終ログイン日時</summary>
		public DateTime Last_login { get { return DateTime.Parse(last_login); } }
	}

	/// <summary>ユーザーキャラクター</summary>
	[Serializable]
	public class UserCharacter
	{
		public int	mst_character_id;
		public int	hp;
		/// <summary>　力　</summary>
		public int	str;
		/// <summary>　体　</summary>
		public int	vit;
		/// <summary>　器　</summary>
		public int	dex;
		/// <summary>　技　</summary>
		public int	pie;
		/// <summary>　速　</summary>
		public int	agi;
		/// <summary>　賢　</summary>
		public int	@int;
		/// <summary>　運　</summary>
		public int	luk;
		/// <summary>　Lv　</summary>
		public int	level;
	}
}
