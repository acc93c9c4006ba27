/*
 * Sends a new clan name under player_name_update_request, the same request key the soul name
 * change uses, but in the clan_name field.
 */
namespace send
{
    public class send_ChangeClanName : SendBase
    {
        public send_ChangeClanName(string name)
        {
            this.name = name;
        }
		
		public string name { get; set; }
		
		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm (form);
			form.AddField( "player_name_update_request[clan_name]", AES.EncryptAES(name));
		}
    }
}
