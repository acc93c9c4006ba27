/*
 * Posts a caller-built list string under player_sync; the constructor sets nothing, so list stays
 * null until assigned.
 */
namespace send
{
    public class send_PlayerSync : SendBase
    {
        public send_PlayerSync()
        {
            
        }

		public string list { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("player_sync[list]", AES.EncryptAES(list));
		}
    }
}
