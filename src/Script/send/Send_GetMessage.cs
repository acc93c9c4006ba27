/*
 * Fetches messages either by page or by a single message id.
 */
namespace send
{
    public class send_GetMessage : SendBase
    {
        public send_GetMessage(int pageId, int messageId)
        {
            page = pageId;
            message_id = messageId;
        }

        public int page { get; set; }
        public int message_id { get; set; }
		
		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			// A positive page wins, and then message_id is not sent. A page of 0 or below sends
			// only message_id, so (0, 12) asks for message 12.
			if( page > 0 )
			{
				form.AddField("page", AES.EncryptAES(page.ToString()));
			}
			else
			{
				form.AddField("message_id", AES.EncryptAES(message_id.ToString()));
			}
		}
	}
}
