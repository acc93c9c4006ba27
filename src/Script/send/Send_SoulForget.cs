/*
 * Sends a forget request with the same base and material stack ids as the composite request, but
 * with a class skill id, under forget_request.
 */
namespace send
{
    public class send_SoulForget : SendBase
    {
        /// <summary>
        /// Nothing is checked here: base and material may be the same id, and the skill id is sent
        /// as given.
        /// </summary>
        public send_SoulForget(long baseId, long materialId, int skillId)
        {
			base_character_stack_id			= baseId;
			material_character_stack_id		= materialId;
			mst_class_skill_id				= skillId;
		}

        public long base_character_stack_id { get; set; }
		public long material_character_stack_id { get; set; }
		public int mst_class_skill_id { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			form.AddField("forget_request[base_character_stack_id]", AES.EncryptAES(base_character_stack_id.ToString()));
			form.AddField("forget_request[material_character_stack_id]", AES.EncryptAES(material_character_stack_id.ToString()));
			form.AddField("forget_request[mst_class_skill_id]", AES.EncryptAES(mst_class_skill_id.ToString()));
		}
    }
}
