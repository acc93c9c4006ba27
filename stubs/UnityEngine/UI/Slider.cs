// Stand-in for Unity's UnityEngine.UI.Slider (engine not available here): keeps its value within its range
// (0 to 1, Unity's default).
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
	}
}
