/*
 * Sends a quest_request for one master quest id, which stays zero until the caller sets it.
 */
namespace send
{
    public class send_QuestStart : SendBase
    {
        public send_QuestStart()
        {
			mst_quest_id = 0;
        }
		
		public int mst_quest_id { get; set; }
		
		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			form.AddField("quest_request[mst_quest_id]", AES.EncryptAES(mst_quest_id.ToString()));
		}
    }
}
