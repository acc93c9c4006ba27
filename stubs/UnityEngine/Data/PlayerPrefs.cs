// Stand-in for Unity's PlayerPrefs (engine not available here): typed keys kept in PlayerPrefs.json under
// Application.persistentDataPath; every change is written at once, and a changed data folder is read afresh.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Each setter removes the key from all three maps, so a key has one type, and then saves at
	/// once, unlike Unity, which writes to disk on Save or on quit.
	/// </summary>
	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store s_Store;
		private static string s_File;

		private static Store Current()
		{
			string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			if (s_Store == null || file != s_File)
			{
				s_File = file;
				s_Store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
			}
			return s_Store;
		}

		private static void Set<T>(Dictionary<string, T> kind, string key, T value)
		{
			Store store = Current();
			store.ints.Remove(key);
			store.floats.Remove(key);
			store.strings.Remove(key);
			kind[key] = value;
			Save();
		}

		private static T Get<T>(Dictionary<string, T> kind, string key, T defaultValue)
		{
			T value;
			return kind.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(Current().ints, key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(Current().floats, key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(Current().strings, key, value);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Get(Current().ints, key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Get(Current().floats, key, defaultValue);
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(Current().strings, key, defaultValue);
		}

		public static void Save()
		{
			Store store = Current();
			File.WriteAllText(s_File, JsonSerializer.Serialize(store));
		}
	}
}
