/*
 * Carries the base and material character stack ids and a class skill id for a learn request.
 * AddForm appends the fields that SendBase adds, then appends each of the three values under a
 * learn_request[...] key.
 */
namespace send
{
	using UnityEngine;

	public class send_SoulLearn : SendBase
	{
		public long base_character_stack_id
		{
			get;
			set;
		}

		public long material_character_stack_id
		{
			get;
			set;
		}

		public int mst_class_skill_id 
		{
			get;
			set;
		}

		public send_SoulLearn (long baseId, long materialId, int skillId)
		{
			this.base_character_stack_id = baseId;
			this.material_character_stack_id = materialId;
			this.mst_class_skill_id = skillId;
		}

		public override void AddForm (WWWForm form)
		{

			base.AddForm (form);
			// Each value is first turned into its decimal text and then encrypted. For example, id
			// 42 is sent as AES.EncryptAES("42").
			form.AddField ("learn_request[base_character_stack_id]", AES.EncryptAES (base_character_stack_id.ToString ()));
			form.AddField ("learn_request[material_character_stack_id]", AES.EncryptAES (material_character_stack_id.ToString ()));
			form.AddField ("learn_request[mst_class_skill_id]", AES.EncryptAES (mst_class_skill_id.ToString ()));
		}
	}
}
