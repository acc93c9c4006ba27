/*
 * Registers a player with a name, clan type, clan name and birthday, all sent as top-level fields.
 */
using System;

namespace send
{
    public class send_PlayerRegister : SendBase
    {
        public send_PlayerRegister()
        {
            name = string.Empty;
            clan_type = 0;
            clan_name = string.Empty;
            // The birthday defaults to the current local date and time.
            birthday = DateTime.Now;
        }
        
        public string name { get; set; }
        public int clan_type { get; set; }
        public string clan_name { get; set; }
        public DateTime birthday { get; set; }
        
        public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("name", AES.EncryptAES(name));
			form.AddField("clan_type", AES.EncryptAES(clan_type.ToString()));
			form.AddField("clan_name", AES.EncryptAES(clan_name));
            // Only the date part is sent, as a four-digit year, two-digit month and two-digit day
            // joined by hyphens.
            form.AddField("birthday", AES.EncryptAES( $"{birthday.Year:D4}-{birthday.Month:D2}-{birthday.Day:D2}" ));
        }
    }
}
