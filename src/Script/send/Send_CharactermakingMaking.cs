/*
 * Requests creation of a character from a master character id, which starts at zero and must be
 * set before AddForm.
 */
namespace send
{
    public class send_CharactermakingMaking : SendBase
    {
        public send_CharactermakingMaking()
        {
            mst_character_id = 0;
        }

		public int mst_character_id { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("character_stack_update[mst_character_id]", AES.EncryptAES(mst_character_id.ToString()));
		}
    }
}
