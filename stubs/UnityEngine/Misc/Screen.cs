// Stand-in for Unity's Screen and GUIUtility (engine not available here): a portrait phone screen of 1080 x 1920
// pixels, and a clipboard kept in memory.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1080; } }

		public static int height { get { return 1920; } }
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}
}
