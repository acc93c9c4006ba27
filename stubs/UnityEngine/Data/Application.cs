// Stand-in for Unity's Application, RuntimePlatform, NetworkReachability and SystemInfo (engine not available here):
// the game runs as its Android build, on line; its data folder is named by the environment variable
// UNITY_PERSISTENT_DATA_PATH (read on every call), else ~/.local/share/Game; StreamingAssets ships beside the
// program; a URL to open is written to standard error.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public static class Application
	{
		/// <summary>
		/// Always Android here, whatever the host; Unity reports the platform that is actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static string version { get { return "1.1.0"; } }

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		public static void OpenURL(string url)
		{
			Console.Error.WriteLine("OpenURL: " + url);
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 10 / API-29"; } }

		public static string deviceModel { get { return "Stand-in Android phone"; } }
	}
}
