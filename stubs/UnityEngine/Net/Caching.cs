// Stand-in for Unity's Caching (engine not available here): remembers which asset bundle versions (URL and hash)
// WWW.LoadFromCacheOrDownload has downloaded, in AssetBundleCache.txt under Application.persistentDataPath (the
// app's own storage, so each data folder has its own cache); the cache is always ready.
using System.IO;

namespace UnityEngine
{
	public static class Caching
	{
		private static readonly object s_Lock = new object();

		public static bool ready { get { return true; } }

		public static int expirationDelay { get; set; } = 150 * 24 * 60 * 60;

		private static string CacheFile { get { return Path.Combine(Application.persistentDataPath, "AssetBundleCache.txt"); } }

		private static string Line(string url, Hash128 hash)
		{
			return hash + " " + url;
		}

		public static bool IsVersionCached(string url, Hash128 hash)
		{
			lock (s_Lock)
			{
				string file = CacheFile;
				return File.Exists(file) && System.Array.IndexOf(File.ReadAllLines(file), Line(url, hash)) >= 0;
			}
		}

		public static bool MarkAsUsed(string url, Hash128 hash)
		{
			return IsVersionCached(url, hash);
		}

		public static bool CleanCache()
		{
			lock (s_Lock)
			{
				File.Delete(CacheFile);
			}
			return true;
		}

		internal static void Add(string url, Hash128 hash)
		{
			lock (s_Lock)
			{
				if (!IsVersionCached(url, hash))
				{
					File.AppendAllText(CacheFile, Line(url, hash) + "\n");
				}
			}
		}
	}
}
