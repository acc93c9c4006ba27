// Stand-in for Unity's WWWForm (engine not available here): the fields the game adds, encoded as an
// application/x-www-form-urlencoded body (UTF-8, spaces as '+', other reserved bytes as lower-case %xx).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public byte[] data
		{
			get
			{
				StringBuilder body = new StringBuilder();
				foreach (KeyValuePair<string, string> pair in m_Fields)
				{
					if (body.Length > 0)
					{
						body.Append('&');
					}
					body.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value));
				}
				return Encoding.ASCII.GetBytes(body.ToString());
			}
		}

		private static string Escape(string text)
		{
			StringBuilder escaped = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(text))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.')
				{
					escaped.Append(c);
				}
				else if (c == ' ')
				{
					escaped.Append('+');
				}
				else
				{
					escaped.Append('%').Append(b.ToString("x2"));
				}
			}
			return escaped.ToString();
		}
	}
}
