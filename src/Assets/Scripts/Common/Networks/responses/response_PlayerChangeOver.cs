using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// プレイヤーデータ引き継ぎ
	/// </summary>
	[System.Serializable]
	public class response_PlayerChangeOver : ResponseBase 
	{
		public trn_ChangeOver trn_change_over;		//trn_change_overデータ
	}

	/// <summary>
	/// trn_change_overデータ
	/// </summary>
	[System.Serializable]
	public class trn_ChangeOver 
	{
		/// <summary>
		/// A plain string as sent by the server.
		/// </summary>
		public string password;	//パスコード
	}
}
