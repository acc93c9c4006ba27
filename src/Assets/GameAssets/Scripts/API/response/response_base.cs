/*
 * Response base type whose public fields are filled from a server reply. Two computed flags read
 * those fields: IsError from message and IsRelogin from relogin_flg.
 */
using UnityEngine;
using System;

namespace response
{
	[Serializable]
	public class ResponseBase
	{
		/// <summary>
		/// IsError is true only when this is non-null and its text is non-empty; the numeric code
		/// is never checked.
		/// </summary>
		public ResponseMessage message;
		public string store_url;
		public string appli_version;
		/// <summary>
		/// Any non-empty value makes IsRelogin true, including "0" or "false".
		/// </summary>
		public string relogin_flg;

		public ResponseBase()
		{
		}

		/// <summary>エラーの有無</summary>
		public bool IsError { get { return message != null && !string.IsNullOrEmpty(message.message); } }

		/// <summary>ログインやり直し必要か</summary>
		public bool IsRelogin { get { return !string.IsNullOrEmpty(relogin_flg); } }

		/// <summary>プレイヤー情報</summary>
		public trn.trn_Player trn_player;
	}
		
	[Serializable]
	public class ResponseMessage
	{
		/// <summary>メッセージ</summary>
		public string message;
		/// <summary>エラー判別用のコード</summary>
		public int code;
	}
}
