/*
 * Claims one or more presents by their ids.
 */
namespace send
{
    public class send_PresentReceive : SendBase
    {
        public send_PresentReceive(string[] presentIds)
        {
            present_ids = presentIds;
        }

        public string[] present_ids { get; set; }
		
		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			
			// Several ids go as one comma-joined message_ids value, such as "3,8", and a single id
			// goes as message_id. An empty array throws at present_ids[0].
			if(present_ids.Length > 1)
			{
			    form.AddField("message_ids", AES.EncryptAES(string.Join(",", present_ids)));
			}
			else
			{
			    form.AddField("message_id", AES.EncryptAES(present_ids[0]));
			}
		}
    }
}
