using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// パーティ待機
	/// </summary>
	[SerializeField]
	public class response_PlayerPartyWait : ResponseBase
	{
		/// <summary>
		/// A PartyStack of changes, not a full party list.
		/// </summary>
		public PartyStack trn_party;	//パーティスタック
	}
}
