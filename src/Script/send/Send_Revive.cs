/*
 * Revives one character stack by using up others: the target id goes in trn_character_stack_id,
 * and each sacrificed id under its index in sacrifice.
 */
using System.Collections.Generic;

namespace send
{
    public class send_Revive : SendBase
    {
        public send_Revive(long baseChrId, List<long> chrIds)
        {
            trn_character_id			= baseChrId;
			// The list is copied into an array at construction, so later changes to the list are
			// not sent.
			use_character_stack_ids		= new long[chrIds.Count];

			for(int i = 0; i < chrIds.Count; i++)
			{
				use_character_stack_ids[i] = chrIds[i];
			}
        }

		public long trn_character_id { get; set; }
		public long[] use_character_stack_ids { get; set; }
		
		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			form.AddField("character_revive[trn_character_stack_id]", AES.EncryptAES(trn_character_id.ToString()));
			
			// An empty list sends the target with no sacrifice fields.
			for(int i = 0; i < use_character_stack_ids.Length; i++)
			{
				form.AddField("character_revive[sacrifice][" + i + "]", AES.EncryptAES(use_character_stack_ids[i].ToString()));
			}
		}
    }
}
