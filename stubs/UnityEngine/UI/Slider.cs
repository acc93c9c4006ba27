// Stand-in for Unity's UnityEngine.UI.Slider (engine not available here): keeps its value within its range
// (0 to 1, Unity's default); the player's `type` drags it.
namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[SerializeField] private float m_MinValue = 0f;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private float m_Value;

		public float value
		{
			get { return m_Value; }
			set { m_Value = System.Math.Clamp(value, m_MinValue, m_MaxValue); }
		}

		/// <summary>Player hook (`type FIELD VALUE`): the handle dragged to that value (its onValueChanged is editor-wired:
		/// the player taps that handler, then releases with the EventTrigger's OnPointerUp).</summary>
		internal override bool EngineType(string text)
		{
			if (!float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v)) return false;
			value = v;
			return true;
		}
	}
}
