/*
 * Removes all equipment from one or several characters, posting each character stack id under its
 * own index in equipment[trn_character_stack_id].
 */
using System.Collections.Generic;

namespace send
{
    public class send_EquipmentRemoveAll : SendBase
    {
        public send_EquipmentRemoveAll(long trn_character_stack_id)
        {
            this.trn_character_stack_id = new long[1];
			this.trn_character_stack_id[0] = trn_character_stack_id;
		}

		/// <summary>
		/// The list is copied into a fresh array, so later changes to the caller's list do not
		/// reach the request.
		/// </summary>
		public send_EquipmentRemoveAll(List<long> trn_character_stack_ids)
		{
			trn_character_stack_id = new long[trn_character_stack_ids.Count];

			for(int i = 0; i < trn_character_stack_id.Length; i++)
			{
				trn_character_stack_id[i] = trn_character_stack_ids[i];
			}
		}

		long[] trn_character_stack_id { get; set; }
		
        public override void AddForm(UnityEngine.WWWForm form)
        {
			base.AddForm(form);

			// An empty list produces no equipment fields.
			for(int i = 0; i < trn_character_stack_id.Length; i++)
			{
				form.AddField("equipment[trn_character_stack_id][" + i + "]", AES.EncryptAES(trn_character_stack_id[i].ToString()));
			}
		}
    }
}
