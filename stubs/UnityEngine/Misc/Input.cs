// Stand-in for Unity's Input (engine not available here): there is no keyboard, mouse or motion sensor; taps come
// from the player (Engine), so no key is held, no button pressed, and the device lies still, face up, but for the
// frame of a shake (Engine's `shake`).
namespace UnityEngine
{
	public enum KeyCode
	{
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
	}

	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;

		public static Vector3 mousePosition { get { return Vector3.zero; } }

		/// <summary>Set for the one frame the player shakes the device in.</summary>
		internal static bool shaken;

		public static Vector3 acceleration { get { return shaken ? new Vector3(3f, 0f, -1f) : new Vector3(0f, 0f, -1f); } }

		public static bool GetKey(KeyCode key)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}
	}
}
