using UnityEngine;

namespace response
{
	/// <summary>
	/// ダンジョン出発　短縮料金取得
	/// </summary>
	[System.Serializable]
	public class response_DungeonShortcutCost : ResponseBase
	{
		/// <summary>
		/// Two separate integers; the response itself does not combine cost and discount.
		/// </summary>
		public int cost;		//短縮料金
		public int discount;	//割引料金
	}
}
