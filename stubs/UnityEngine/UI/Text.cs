// Stand-in for Unity's UnityEngine.UI.Text (engine not available here): keeps the text the game sets; the player's
// `show` prints it.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = "";
		[SerializeField] private int m_FontSize = 14;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
		}

		internal override string EngineShowText()
		{
			return m_Text;
		}
	}
}
