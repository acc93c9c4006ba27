/*
 * Sends a new soul name under player_name_update_request; send_ChangeClanName uses the same key
 * for the clan name.
 */
namespace send
{
    public class send_ChangeName : SendBase
    {
        public send_ChangeName(string name)
        {
            this.name = name;
        }

        public string name { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("player_name_update_request[soul_name]", AES.EncryptAES(name));
		}
    }
}
