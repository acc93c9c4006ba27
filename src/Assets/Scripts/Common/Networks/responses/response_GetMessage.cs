using System;
using UnityEngine;

namespace response
{
	/// <summary>
	/// メッセージ受け取りの取得
	/// </summary>
	[Serializable]
	public class response_GetMessage : ResponseBase
	{
		public MessageList		message_list;			//メッセージ一覧
		/// <summary>
		/// May be null when nothing changed, so check before reading.
		/// </summary>
		public MessageDetail	message_detail;			//メッセージ詳細(データ変わらなかったらnull)
	}
	
	[Serializable]
	public class MessageList
	{
		public string			page;					//ページ数
		public MessageBox[]		item;					//アイテム 20まで
		public MessageDetail	message_detail;
	}
	
	[Serializable]
	public class MessageBox
	{
		public int				message_id;				//メッセージボックスの固有ID
		public string			title;					//プレゼントのタイトル
		/// <summary>
		/// The raw int is cast straight to def.PresentType below, so that enum's values must match
		/// these numbers.
		/// </summary>
		public int				reward;					//0：ケテるくん、1：プレイヤー送信(0：メッセージボックス、1：プレゼントボックス	
		public int				view_flg;				//0:未読、1：既読、2：受け取り済み
		public string			regist_date;			//登録日

		/// <summary>
		/// プレイヤーからかどうか
		/// </summary>
		/// <value>The type of me.</value>
		public def.PresentType isType
		{ 
			// A plain cast: an unknown number becomes an unnamed enum value, with no exception.
			get{ return (def.PresentType)reward; } 
		}

		/// <summary>
		/// プレゼントのステータス
		/// </summary>
		/// <value>The type of me.</value>
		public def.PresentStatus IsStatus
		{ 
			// view_flg 0, 1 and 2 map by cast to def.PresentStatus, so the enum's numbers must
			// line up.
			get{ return (def.PresentStatus)this.view_flg; } 
		}
	}
	
	[Serializable]
	public class MessageDetail
	{
		public string context;					//本文
		public MessageDetailItem[] item;		//アイテム
		public int view_flg;					//0:未読、1：既読、2：受け取り済み
	}
	
	[Serializable]
	public class MessageDetailItem
	{
		public string name;		//アイテム名
		public int count;		//アイテムの横のカウント
	}
}
