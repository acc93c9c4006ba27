/*
 * Holds the player-load reply, which carries only the login ID.
 */
using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// プレイヤー読み込み
	/// </summary>
	[Serializable]
	public class response_PlayerLoad : ResponseBase
	{
		public string login_id;				//登録時に返されるログインID
	}
}
