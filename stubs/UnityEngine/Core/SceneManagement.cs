// Stand-in for Unity's UnityEngine.SceneManagement (no scene files here): a scene is built from its root class,
// named scene name + "Scene", on a root object named after the scene, plus the extras of the scene table.
// Loads and unloads happen at the start of the next frame, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1,
	}

	/// <summary>An open scene: its name and whether it is loaded.</summary>
	internal sealed class SceneData
	{
		internal string name;
		internal bool loaded = true;
	}

	public struct Scene
	{
		internal SceneData data;

		public string name { get { return data?.name; } }
		public bool isLoaded { get { return data != null && data.loaded; } }
		public bool IsValid() { return data != null; }

		public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
		public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
		public override bool Equals(object other) { return other is Scene s && s.data == data; }
		public override int GetHashCode() { return data == null ? 0 : data.GetHashCode(); }
	}

	public static class SceneManager
	{
		sealed class Pending
		{
			public string name;
			public bool load;
			public LoadSceneMode mode;
			public AsyncOperation op;
		}

		static readonly List<SceneData> scenes = new List<SceneData>();
		static readonly List<Pending> pending = new List<Pending>();
		static SceneData active;
		static SceneData building;
		static readonly SceneData keptScene = new SceneData { name = "DontDestroyOnLoad" };

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			// no scene is named so: the engine says so and loads nothing, the open scenes stay
			if (string.IsNullOrEmpty(sceneName)) { EngineLoop.LogError("Cannot load scene: Invalid scene name (empty string)"); return null; }
			Pending p = new Pending { name = sceneName, load = true, mode = mode, op = new AsyncOperation() };
			pending.Add(p);
			return p.op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			Pending p = new Pending { name = sceneName, load = false, op = new AsyncOperation() };
			pending.Add(p);
			return p.op;
		}

		public static Scene GetActiveScene() { return new Scene { data = active }; }

		public static Scene GetSceneByName(string name)
		{
			return new Scene { data = scenes.Find(s => s.name == name) };
		}

		internal static bool HasPending() { return pending.Count > 0; }

		/// <summary>The scene a new root object belongs to: the one being built, else the active one.</summary>
		internal static SceneData SceneForNewObjects()
		{
			if (building != null) return building;
			if (active == null)
			{
				active = new SceneData { name = "" };
				scenes.Add(active);
			}
			return active;
		}

		internal static void KeepOnLoad(GameObject root)
		{
			// Only a root object is kept here, and any other is silently left in its scene. Unity
			// also keeps only roots, but it logs a warning for a child.
			if ((object)root.tr.parentTr == null && root.scene != null) root.scene = keptScene;
		}

		internal static void Clear()
		{
			scenes.Clear();
			pending.Clear();
			active = null;
			building = null;
		}

		/// <summary>Performs the loads and unloads asked since the last frame (a load waits for allowSceneActivation).</summary>
		internal static void ProcessPending()
		{
			while (pending.Count > 0)
			{
				Pending p = pending[0];
				if (p.load && !p.op.allowSceneActivation) return;
				pending.RemoveAt(0);
				try
				{
					if (p.load) Load(p.name, p.mode);
					else Unload(p.name);
				}
				catch (Exception e) { EngineLoop.LogException(e); }	// logged, as the engine does, and the game goes on
				p.op.done = true;
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject root in EngineLoop.roots.ToArray())
					if (root.scene != keptScene) EngineLoop.DestroyNow(root);
				foreach (SceneData s in scenes) s.loaded = false;
				scenes.Clear();
				active = null;
			}
			SceneData scene = new SceneData { name = name };
			scenes.Add(scene);
			if (active == null || mode == LoadSceneMode.Single) active = scene;

			Type rootType = FindType(name + "Scene");
			// A name with no root class still replaces the open scenes with an empty one here.
			// Unity logs an error for a scene it cannot find and keeps the open scenes.
			if (rootType == null) EngineLoop.LogError("Scene '" + name + "': no root class " + name + "Scene; the scene is empty.");
			building = scene;
			Lifecycle.Suspend();
			try
			{
				if (rootType != null) new GameObject(name).AddComponent(rootType);
				foreach (string extra in SceneTable.ExtrasOf(name))
				{
					Type t = FindType(extra);
					if (t == null) EngineLoop.LogError("Scene '" + name + "': no class " + extra);
					else if ((object)EngineLoop.FindLive(t, true) == null) new GameObject(t.Name).AddComponent(t);
				}
			}
			finally
			{
				building = null;
				Lifecycle.Resume();
			}
		}

		/// <summary>The name of the scene being built (null between loads).</summary>
		internal static string BuildingName() { return building != null ? building.name : null; }

		/// <summary>Whether the type is one of the extras of the scene being built (it stands at the scene's top).</summary>
		internal static bool IsBuildingExtra(Type type)
		{
			if (building == null) return false;
			foreach (string extra in SceneTable.ExtrasOf(building.name))
				if (FindType(extra) == type) return true;
			return false;
		}

		static void Unload(string name)
		{
			SceneData scene = scenes.Find(s => s.name == name);
			if (scene == null) { EngineLoop.LogError("UnloadSceneAsync: scene '" + name + "' is not loaded"); return; }
			foreach (GameObject root in EngineLoop.roots.ToArray())
				if (root.scene == scene) EngineLoop.DestroyNow(root);
			// The last open scene can be unloaded here, which leaves no active scene. Unity
			// refuses to unload the last loaded scene.
			scene.loaded = false;
			scenes.Remove(scene);
			if (active == scene) active = scenes.Count > 0 ? scenes[scenes.Count - 1] : null;
		}

		/// <summary>A MonoBehaviour type by short or full name, from the game's assembly ("Game") first.</summary>
		internal static Type FindType(string name)
		{
			if (typeCache.TryGetValue(name, out Type cached)) return cached;
			return typeCache[name] = SearchType(name);
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		static Type SearchType(string name)
		{
			List<Assembly> assemblies = new List<Assembly>();
			try { assemblies.Add(Assembly.Load("Game")); } catch (Exception) { }
			assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
			Type fallback = null;
			foreach (Assembly a in assemblies)
			{
				string an = a.GetName().Name;
				if (an.StartsWith("System") || an.StartsWith("Microsoft") || an.StartsWith("xunit")) continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in types)
				{
					if (!typeof(MonoBehaviour).IsAssignableFrom(t) || t.IsAbstract) continue;
					if (t.FullName == name) return t;
					if (t.Name == name && (fallback == null || (t.Namespace == null && fallback.Namespace != null))) fallback = t;
				}
				if (fallback != null) return fallback;
			}
			return fallback;
		}
	}
}
