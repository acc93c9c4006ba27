// Stand-in for Unity's UnityEngine.UI.InputField (engine not available here): keeps the text (cut to characterLimit
// when one is set); the player's `type FIELD TEXT` fills it and `show` prints it.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[SerializeField] private string m_Text = "";
		[SerializeField] private int m_CharacterLimit;

		public string text
		{
			get { return m_Text; }
			set
			{
				string t = value ?? "";
				if (m_CharacterLimit > 0 && t.Length > m_CharacterLimit)
				{
					t = t.Substring(0, m_CharacterLimit);
				}
				m_Text = t;
			}
		}

		public int characterLimit
		{
			get { return m_CharacterLimit; }
			set { m_CharacterLimit = value; }
		}

		internal override string EngineShowText()
		{
			return m_Text;
		}

		internal override bool EngineType(string text)
		{
			this.text = text;
			return true;
		}
	}
}
