// Stand-in for Unity's UnityEngine.Object (engine not available here): names, Instantiate (a deep clone, see
// Clone.cs), Destroy at the end of the frame (after which the object == null), DontDestroyOnLoad, FindObjectOfType.
using System;

namespace UnityEngine
{
	public class Object
	{
		internal string objectName = "";
		internal bool destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.objectName : objectName; }
			set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
		}

		/// <summary>True for a real reference to an object not destroyed.</summary>
		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static T Instantiate<T>(T original) where T : Object
		{
			return Clone.Instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Clone.Instantiate(original, parent);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return Clone.Instantiate(original, parent);
		}

		/// <summary>A copy of an object that is neither a GameObject nor a component (a sprite, a clip...).</summary>
		internal Object CloneAsset() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			EngineLoop.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if ((object)go == null) return;
			SceneManagement.SceneManager.KeepOnLoad(go.transform.RootTransform().gameObject);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return EngineLoop.FindLive(type, false);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !Alive(a);
			bool bNull = !Alive(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return Alive(o); }

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}
}
