/*
 * Carries store purchase receipts for verification, with one request type per platform. The
 * Android type posts signed data and a signature, the iOS type posts a receipt and a confirmation
 * code, and both use the charge key.
 */
namespace send
{
    /// <summary>
    /// Serializable pair of a receipt's json and its signature.
    /// </summary>
    [System.Serializable]
    public class ReceiptAndroid
    {
        public string json;
		public string signature;
	}

	public class send_PaymentVerifyReceiptAndroid : SendBase
	{
        public string signed_data;
		public string signature;

		/// <summary>
		/// Both start as empty strings, so an unset instance still encrypts and sends values.
		/// </summary>
		public send_PaymentVerifyReceiptAndroid()
		{
			signed_data = string.Empty;
			signature = string.Empty;
		}

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("charge[signed_data]", AES.EncryptAES(signed_data ));
			form.AddField("charge[signature]", AES.EncryptAES(signature));
		}
	}

	public class send_PaymentVerifyReceiptiOS : SendBase
	{
        public string receipt;
		public string confirmation_code;

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("charge[receipt]", AES.EncryptAES(receipt));
			form.AddField("charge[confirmation_code]", AES.EncryptAES(confirmation_code));
        }
	}
}
