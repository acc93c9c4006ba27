using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// プレイヤー名前変更
	/// </summary>
	[System.Serializable]
	public class response_ChangeName : ResponseBase
	{
		/// <summary>
		/// The field name matches its type name, so the type has to be written out in full where
		/// the two clash.
		/// </summary>
		public player_name_update_result player_name_update_result;	//プレイヤーネーム
	}

	/// <summary>
	/// プレイヤーネーム
	/// </summary>
	[System.Serializable]
	public class player_name_update_result
	{
		/// <summary>
		/// A string, not an int; compare against "1" or parse before use.
		/// </summary>
		public string result_flg;	//0：失敗、1：成功
	}
}
