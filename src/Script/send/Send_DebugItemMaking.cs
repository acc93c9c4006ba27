/*
 * Debug request that asks for an item stack by item type, item id and count.
 */
namespace send
{
    public class send_DebugItemMaking : SendBase
    {
        public int mst_item_type;
		public int mst_item_id;
		public int count;

		/// <summary>
		/// Defaults of 1 mean a bare instance requests one item of type 1 and id 1.
		/// </summary>
		public send_DebugItemMaking()
        {
			mst_item_type = 1;
			mst_item_id = 1;
			count = 1;
        }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			form.AddField("item_stack[mst_item_type]", AES.EncryptAES(mst_item_type.ToString()));
			form.AddField("item_stack[mst_item_id]", AES.EncryptAES(mst_item_id.ToString()));
			form.AddField("item_stack[count]", AES.EncryptAES(count.ToString()));
		}
    }
}
