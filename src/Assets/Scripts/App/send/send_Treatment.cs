/*
 * Copies a list of character stack ids into an array. AddForm then posts each id as an
 * AES-encrypted field, indexed by its position.
 */
namespace send
{
	using UnityEngine;
	using System.Collections.Generic;

	public class send_Treatment : SendBase
	{
		public long[] trn_character_stack_ids
		{
			get;
			set;
		}
	
		public send_Treatment(List<long> chrIds)
		{
			this.trn_character_stack_ids = new long[chrIds.Count];

			for (int i = 0; i < chrIds.Count; i++)
			{
				this.trn_character_stack_ids[i] = chrIds[i];
			}
		}
	
		public override void AddForm (WWWForm form)
		{
			base.AddForm (form);
			for (int i = 0; i < this.trn_character_stack_ids.Length; i++)
			{
				// Indices are zero-based, so two ids give character_abnormal_restore[0][...] and
				// character_abnormal_restore[1][...]. An empty list adds no fields beyond
				// SendBase's.
				form.AddField ("character_abnormal_restore[" + i + "][trn_character_stack_id]", AES.EncryptAES (this.trn_character_stack_ids[i].ToString ()));
			}
		}
	}
}
