/*
 * Requests one master data set by key, which the caller sets on the public field.
 */
namespace send
{
    public class send_MasterGet : SendBase
    {
		public string mst_key;

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("master_request[mst_key]", AES.EncryptAES(mst_key));
		}
    }
}
