/*
 * Sends a devotion request that pairs a character stack with a master seed id.
 */
namespace send
{
    public class send_Devotion : SendBase
    {
        public send_Devotion(long chrId, long seedId)
        {
            trn_character_stack_id = chrId;
            mst_seed_id = seedId;
        }
		
		public long trn_character_stack_id { get; set; }
		public long mst_seed_id { get; set; }
		
        public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			
			// The seed id is written before the character id, and only the field names tell the
			// two apart in the form.
			form.AddField("character_devotion[mst_seed_id]", AES.EncryptAES(mst_seed_id.ToString()));
			form.AddField("character_devotion[trn_character_stack_id]", AES.EncryptAES(trn_character_stack_id.ToString()));
		}
    }
}
