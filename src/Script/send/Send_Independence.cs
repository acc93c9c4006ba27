/*
 * Posts one indexed character_stack_id field for each id in the list, after the client block.
 */
using System.Collections.Generic;

namespace send
{
    public class send_Independence : SendBase
    {
        /// <summary>
        /// This constructor leaves the list null, so trn_character_stack_ids must be assigned
        /// before AddForm or the loop throws.
        /// </summary>
        public send_Independence()
        {
            
        }
        
        public send_Independence(List<long> trn_character_stack_ids)
        {
            this.trn_character_stack_ids = trn_character_stack_ids;
        }
        
        public List<long>	trn_character_stack_ids;

        public override void AddForm(UnityEngine.WWWForm form)
        {
			base.AddForm(form);

			for(int i = 0; i < trn_character_stack_ids.Count; i++)
			{
                form.AddField($"character_stacks_update[item][{i}][character_stack_id]", AES.EncryptAES(trn_character_stack_ids[i].ToString()));
            }
		}
    }
}
