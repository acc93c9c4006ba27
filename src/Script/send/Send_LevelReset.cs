/*
 * Requests a level reset for one character stack; the id is fixed at construction because its
 * property is private.
 */
namespace send
{
    public class send_LevelReset : SendBase
    {
        public send_LevelReset(long trn_character_stack_id)
        {
            this.trn_character_stack_id = trn_character_stack_id;
        }

		long trn_character_stack_id { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			form.AddField("level_reset[trn_character_stack_id]", AES.EncryptAES(trn_character_stack_id.ToString()));
		}
    }
}
