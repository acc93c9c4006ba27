/*
 * Requests an enchantment of one equipment piece with a jewel. It sends the enchant kind, the
 * piece's storage stack id and the jewel id.
 */
namespace send
{
    public class send_EnchantGrant : SendBase
    {
        public send_EnchantGrant(Equipment equipment, int mst_jewel_id)
        {
			// The kind is the goods type value plus one, so type 2 is sent as 3; the boltac sale
			// request uses the same mapping.
			enchant_kind		= (int)equipment.goodsType + 1;
            // The id is cast to int when it is stored.
            trn_storage_stack_id= (int)equipment.id;
			this.mst_jewel_id	= mst_jewel_id;
		}

		public int enchant_kind;
		public int trn_storage_stack_id;
		public int mst_jewel_id;

		public override void AddForm(UnityEngine.WWWForm form)
        {
            base.AddForm(form);

			form.AddField("enchant_request[enchant_kind]", AES.EncryptAES(enchant_kind.ToString()));
			form.AddField("enchant_request[trn_storage_stack_id]", AES.EncryptAES(trn_storage_stack_id.ToString()));
			form.AddField("enchant_request[mst_jewel_id]", AES.EncryptAES(mst_jewel_id.ToString()));
		}
    }
}
