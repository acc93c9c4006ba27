// Stand-in for Unity's Resources, ResourceRequest, AssetBundle and AssetBundleRequest (engine not available here):
// the game's art is not here, so each asset asked for is a blank placeholder of the asked type named after the
// asset: a GameObject is an inactive prefab template (Instantiate gives a live copy), a component type a template
// holding one, anything else a new blank object. An untyped Resources.Load is the prefab of the game's component
// class of that name when there is one, else a TextAsset: the text of the data file the game ships under
// src/Assets/Resources/ (copied beside the game as Resources/), blank when there is none.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholder
	{
		internal static Object Make(Type type, string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject))
			{
				return GameObject.NewTemplate(name);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				return GameObject.NewTemplate(name).AddComponent(type);
			}
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		/// <summary>The game's component class named like the asset, or null.</summary>
		internal static Type ComponentNamed(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly == typeof(Object).Assembly)
				{
					continue;
				}
				Type type = assembly.GetType(name, false);
				if (type != null && typeof(Component).IsAssignableFrom(type))
				{
					return type;
				}
			}
			return null;
		}
	}

	/// <summary>Each path gives the same asset on every load, as in Unity.</summary>
	public static class Resources
	{
		private static readonly Dictionary<(Type, string), Object> s_Loaded = new Dictionary<(Type, string), Object>();

		public static T Load<T>(string path) where T : Object
		{
			return (T)Loaded(typeof(T), path);
		}

		public static Object Load(string path)
		{
			Type component = Placeholder.ComponentNamed(path);
			if (component != null)
			{
				return ((Component)Loaded(component, path)).gameObject;
			}
			return Loaded(typeof(TextAsset), path);
		}

		private static Object Loaded(Type type, string path)
		{
			Object asset;
			if (!s_Loaded.TryGetValue((type, path), out asset) || asset == null)
			{
				asset = Placeholder.Make(type, path);
				string folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
				string name = System.IO.Path.GetFileName(path) + ".";
				if (asset is TextAsset text && System.IO.Directory.Exists(folder))
					foreach (string file in System.IO.Directory.GetFiles(folder))
						if (System.IO.Path.GetFileName(file).StartsWith(name)) text.m_Text = System.IO.File.ReadAllText(file);
				s_Loaded[(type, path)] = asset;
			}
			return asset;
		}

		/// <summary>Nothing to free: done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { done = true };
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset { get { return m_Asset; } }
	}

	public class AssetBundleRequest : ResourceRequest
	{
	}

	/// <summary>A downloaded bundle: a text asset is the bundle's own text, other assets are blank placeholders;
	/// loads are done at once.</summary>
	public class AssetBundle : Object
	{
		internal byte[] m_Bytes = new byte[0];

		public T LoadAsset<T>(string name) where T : Object
		{
			Object asset = Placeholder.Make(typeof(T), name);
			if (asset is TextAsset text) text.m_Text = System.Text.Encoding.UTF8.GetString(m_Bytes);
			return (T)asset;
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
		{
			return new AssetBundleRequest { m_Asset = Placeholder.Make(typeof(T), name), done = true };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
