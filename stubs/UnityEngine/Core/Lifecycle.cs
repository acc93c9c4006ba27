// Stand-in for Unity's script lifecycle (engine not available here): Awake once when a behaviour first comes alive,
// OnEnable / OnDisable as its object's active state and its enabled flag change; messages are found by reflection
// on the concrete type and its bases, whatever their access modifier.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		static int suspended;
		static readonly List<GameObject> pending = new List<GameObject>();

		/// <summary>Holds Awake/OnEnable back while a hierarchy is being built (wiring, cloning, scene load).</summary>
		internal static void Suspend() { suspended++; }

		internal static void Resume()
		{
			if (--suspended > 0) return;
			while (pending.Count > 0)
			{
				GameObject[] list = pending.ToArray();
				pending.Clear();
				foreach (GameObject g in list) RefreshNow(g);
			}
		}

		internal static void Clear() { suspended = 0; pending.Clear(); }

		/// <summary>Brings the messages of go's subtree in line with its active state (now, or after the build).</summary>
		internal static void Refresh(GameObject go)
		{
			if (suspended > 0) { if (!pending.Contains(go)) pending.Add(go); return; }
			RefreshNow(go);
		}

		static void RefreshNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (GameObject g in go.tr.Subtree(true))
			{
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (!mb.awoken && g.activeInHierarchy)
					{
						mb.awoken = true;
						Messages.Send(mb, "Awake");
					}
					if (mb.destroyed) continue;
					bool on = g.activeInHierarchy && mb.enabled;
					if (on && !mb.onEnabled)
					{
						mb.onEnabled = true;
						Messages.Send(mb, "OnEnable");
					}
					else if (!on && mb.onEnabled)
					{
						mb.onEnabled = false;
						Messages.Send(mb, "OnDisable");
					}
					if (!g.activeInHierarchy) EngineLoop.StopCoroutines(mb);
				}
			}
		}

		/// <summary>OnDisable and OnDestroy for a behaviour going away now.</summary>
		internal static void Destroying(MonoBehaviour mb)
		{
			if (mb.onEnabled)
			{
				mb.onEnabled = false;
				Messages.Send(mb, "OnDisable");
			}
			if (mb.awoken) Messages.Send(mb, "OnDestroy");
		}
	}

	/// <summary>Finds and calls messages and named methods by reflection; a game exception is logged, not thrown.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

		/// <summary>The instance method of that name with no parameter (or one, when withArg; the other count as fallback).</summary>
		internal static MethodInfo Find(Type type, string name, bool withArg)
		{
			if (cache.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && none == null) none = m;
					if (n == 1 && one == null) one = m;
				}
			}
			found = withArg ? (one ?? none) : (none ?? one);
			cache[(type, name, withArg)] = found;
			return found;
		}

		/// <summary>Sends a lifecycle message; an IEnumerator result (IEnumerator Start) runs as a coroutine.</summary>
		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = Find(mb.GetType(), message, false);
			if (m == null || m.GetParameters().Length != 0) return;
			Invoke(mb, m, null);
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			if (args == null && m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args = new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			object result;
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { EngineLoop.LogException(e.InnerException ?? e); return null; }
			catch (ArgumentException e) { EngineLoop.LogException(e); return null; }
			if (result is IEnumerator routine) mb.StartCoroutine(routine);
			return result;
		}
	}
}
