using System.Collections.Generic;

namespace send
{
    /// <summary>
    /// Posts a sale of several stored goods, one indexed item per list entry, each tagged with its
    /// kind and its storage stack id.
    /// </summary>
    public class send_BoltacShopSell : SendBase
    {
        public send_BoltacShopSell(List<Goods> goodsList)
        {
            this.goodsList = goodsList;
        }

        List<Goods> goodsList { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			// An empty list sends only the client block.
			for(int i = 0; i < goodsList.Count; i++)
			{
			    Goods goods = goodsList[i];

				// The kind is the goods type's numeric value plus one, so a goods type of 0 is
				// sent as 1.
				form.AddField($"sale_stacks_update_request[item][{i}][boltac_shop_kind]",
				              AES.EncryptAES(((int)goods.goodsType + 1).ToString()));
				form.AddField($"sale_stacks_update_request[item][{i}][trn_storage_stack_id]",
				              AES.EncryptAES(goods.id.ToString()));
			}
		}
    }
}
