/*
 * Sends a soul composite request that names a base character stack, a material character stack and
 * the composite skill id.
 */
namespace send
{
    public class send_SoulComposite : SendBase
    {
        /// <summary>
        /// Arguments are stored and sent in the order base, material, skill, so swapped base and
        /// material ids go out under each other's keys.
        /// </summary>
        public send_SoulComposite(long baseId, long materialId, int skillId)
        {
			base_character_stack_id			= baseId;
			material_character_stack_id		= materialId;
			mst_composite_skill_id			= skillId;
		}

        public long base_character_stack_id { get; set; }
		public long material_character_stack_id { get; set; }
		public int mst_composite_skill_id { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			form.AddField("composite_request[base_character_stack_id]", AES.EncryptAES(base_character_stack_id.ToString()));
			form.AddField("composite_request[material_character_stack_id]", AES.EncryptAES(material_character_stack_id.ToString()));
			form.AddField("composite_request[mst_composite_skill_id]", AES.EncryptAES(mst_composite_skill_id.ToString()));
		}
    }
}
