/*
 * Buys one royal shop entry, posting only its master id under royal_shop after the client block.
 */
namespace send
{
    public class send_RoyalShopBuy : SendBase
    {
        public send_RoyalShopBuy(long mst_royal_shop_id)
        {
            this.mst_royal_shop_id	= mst_royal_shop_id;
		}

		public long mst_royal_shop_id { get; set; }
		
		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("royal_shop[mst_royal_shop_id]", AES.EncryptAES(mst_royal_shop_id.ToString()));
		}
    }
}
