// Stand-in for Unity's UnityEngine.GameObject (engine not available here): a named node of the hierarchy with its
// components, active state and the lifecycle its activation drives (Lifecycle.cs).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Transform tr;
		internal bool activeFlag = true;
		/// <summary>A prefab template: kept outside the scene and never run; its activeSelf reads true.</summary>
		internal bool template;
		/// <summary>The scene of a root object (children belong to their root's scene).</summary>
		internal SceneManagement.SceneData scene;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			objectName = name;
			tr = new RectTransform();
			tr.go = this;
			components.Add(tr);
			if (inScene) EngineLoop.AddRoot(this, null);
		}

		/// <summary>A new inactive template outside the scene: not found, not run; Instantiate gives a live copy.</summary>
		internal static GameObject NewTemplate(string name)
		{
			GameObject go = new GameObject(name, false);
			go.template = true;
			return go;
		}

		/// <summary>A new child object of parent (the wiring makes these).</summary>
		internal static GameObject NewChild(string name, Transform parent)
		{
			GameObject go = new GameObject(name, false);
			go.tr.Attach(parent);
			return go;
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeFlag || template) return false;
				Transform p = tr.parentTr;
				return (object)p == null ? (object)scene != null : p.go.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Lifecycle.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return tr;
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				EngineLoop.LogError("AddComponent: cannot add " + type.FullName + " to '" + objectName + "'");
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
				if (!rc.m_Type0.IsAbstract && (object)GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Lifecycle.Suspend();
			try
			{
				Component c = Attach(type);
				Wiring.Wire(c);
				Lifecycle.Refresh(this);
				return c;
			}
			finally { Lifecycle.Resume(); }
		}

		/// <summary>A new component of the type on this object, registered but not wired nor woken.</summary>
		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (GameObject g in tr.Subtree(includeInactive))
				foreach (Component c in g.components)
					if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; (object)t != null; t = t.parentTr)
			{
				if (!t.go.activeInHierarchy) continue;
				object c = t.go.GetComponent(typeof(T));
				if (c != null) return (T)c;
			}
			return default(T);
		}

		/// <summary>Calls the method of that name on every behaviour of this object.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				MethodInfo m = Messages.Find(mb.GetType(), methodName, value != null);
				if (m == null) continue;
				received = true;
				Messages.Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			if (!received) EngineLoop.LogError("SendMessage " + methodName + " has no receiver! (on '" + objectName + "')");
		}

		/// <summary>The first active object of that name, depth-first over the open scenes.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject root in EngineLoop.roots.ToArray())
				foreach (GameObject g in root.tr.Subtree(false))
					if (g.objectName == name) return g;
			return null;
		}
	}
}
