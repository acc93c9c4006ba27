/*
 * Builds a one-line boltac shop purchase: a shop entry id and a count, both posted under item
 * index 0 after the client block.
 */
namespace send
{
    public class send_BoltacShopBuy : SendBase
    {
        public send_BoltacShopBuy()
        {
            // Both start at zero, so the caller sets them before AddForm.
            mst_boltac_shop_id	= 0;
			count				= 0;
        }

        public long mst_boltac_shop_id { get; set; }
		public int count { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("shop_stacks_update_request[item][0][mst_boltac_shop_id]", AES.EncryptAES(mst_boltac_shop_id.ToString()));
			form.AddField("shop_stacks_update_request[item][0][count]", AES.EncryptAES(count.ToString()));
		}
    }
}
