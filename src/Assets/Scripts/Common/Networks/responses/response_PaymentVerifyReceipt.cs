using UnityEngine;

namespace response
{
	/// <summary>
	/// レシート認証
	/// </summary>
	[System.Serializable]
	public class response_PaymentVerifyReceipt : ResponseBase
	{
		//課金状態
		public ChargeStatus charge_status;
	}
}
