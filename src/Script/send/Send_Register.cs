/*
 * Registers by soul id, posting it with a serial code that the constructor fills with a fixed
 * string. Both properties are public and can be replaced before AddForm.
 */
namespace send
{
    public class send_Register : SendBase
    {
        public send_Register(string soulId)
        {
            soul_id			= soulId;
			serial_code		= "thanksalwaysasever";
        }
        
		public string soul_id { get; set; }
		public string serial_code { get; set; }
		
		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			form.AddField("soul_id", AES.EncryptAES(soul_id));
			form.AddField("serial_code", AES.EncryptAES(serial_code));
		}
    }
}
