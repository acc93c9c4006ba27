/*
 * Sends a password under change_over; it starts empty and is set by the caller before AddForm.
 */
namespace send
{
    public class send_PlayerLoad : SendBase
    {
        public send_PlayerLoad()
        {
            password = string.Empty;
        }
        
        public string password { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
	        form.AddField("change_over[password]", AES.EncryptAES(password));
		}
    }
}
