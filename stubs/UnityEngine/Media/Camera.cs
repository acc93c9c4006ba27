// Stand-in for Unity's Camera (engine not available here): keeps its viewport rect; world space is taken to be the
// viewport (0..1 across the screen), so screen, world and viewport points convert plainly.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		public Rect rect
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			return position;
		}
	}
}
