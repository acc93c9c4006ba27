using UnityEngine;

namespace response
{
	/// <summary>
	/// デバッグメニューのREQUEST_DEBUG_CHANGE_PLAYER_DATAのレスポンスデータ
	/// </summary>
	[System.Serializable]
	public class response_DebugChangePlayerData : ResponseBase {
	}
}
