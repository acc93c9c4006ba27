/*
 * Base for every outgoing request. The constructor snapshots device and login details from Device,
 * and AddForm writes each of them AES-encrypted as a client_info field. Each subclass here calls
 * base.AddForm before appending its own encrypted fields, so its client block always comes first
 * in the form.
 */
namespace send
{
	public class SendBase
	{
		public SendBase()
		{
			// Values are read once, when the request is built, so a request created before a login
			// or token change still sends the old values.
			appli_version	= Device.ApplicationVersion;
			device_id		= Device.Identifier;
			device_type		= Device.Type;
			device_version	= Device.Version;
			language		= Device.Language;
			login_id		= Device.LoginId;
			mst_version		= Device.MstVersion;
			token			= Device.Token;
		}

		public string appli_version { get; private set; }
		public string device_id { get; private set; }
		public int device_type { get; private set; }
		public string device_version { get; private set; }
		public string language { get; private set; }
		public string login_id { get; private set; }
		public string mst_version { get; private set; }
		public string token { get; private set; }

		public virtual void AddForm(UnityEngine.WWWForm form)
		{
			form.AddField("client_info[appli_version]", AES.EncryptAES(appli_version));
			form.AddField("client_info[device_id]", AES.EncryptAES(device_id));
			form.AddField("client_info[device_type]", AES.EncryptAES(device_type.ToString()));
			form.AddField("client_info[device_version]", AES.EncryptAES(device_version));
			form.AddField("client_info[language]", AES.EncryptAES(language));
			form.AddField("client_info[login_id]", AES.EncryptAES(login_id));
			form.AddField("client_info[mst_version]", AES.EncryptAES(mst_version));
			// A null or empty token is sent as the fixed string SCHEMA, so this field is never
			// empty.
			form.AddField("client_info[token]", AES.EncryptAES((string.IsNullOrEmpty(token) ? "SCHEMA" : token)));
		}
	}
}
