// Stand-in for Unity's Transform and RectTransform (engine not available here): the hierarchy (parent, ordered
// children, SetParent, Find) and the local position, scale and size the game sets. No world-space maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)parentTr) return;
			for (Transform t = p; (object)t != null; t = t.parentTr)
				if ((object)t == this) { EngineLoop.LogError("SetParent: '" + name + "' cannot be a child of itself"); return; }
			SceneManagement.SceneData scene = RootTransform().go.scene;
			Detach();
			if ((object)p == null) EngineLoop.AddRoot(go, scene);
			else Attach(p);
			Lifecycle.Refresh(go);
		}

		/// <summary>Puts this (detached) transform last under p; nothing more.</summary>
		internal void Attach(Transform p)
		{
			if ((object)p == null) return;
			parentTr = p;
			p.children.Add(this);
		}

		/// <summary>Takes this transform out of its parent's children or out of the roots.</summary>
		internal void Detach()
		{
			if ((object)parentTr != null) parentTr.children.Remove(this);
			else EngineLoop.roots.Remove(go);
			parentTr = null;
			go.scene = null;
		}

		internal Transform RootTransform()
		{
			Transform t = this;
			while ((object)t.parentTr != null) t = t.parentTr;
			return t;
		}

		/// <summary>This object and its descendants depth-first (active ones only unless includeInactive).</summary>
		internal List<GameObject> Subtree(bool includeInactive)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(list, includeInactive);
			return list;
		}

		void Collect(List<GameObject> list, bool includeInactive)
		{
			if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) return;
			list.Add(go);
			foreach (Transform c in children.ToArray()) c.Collect(list, includeInactive);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>The child of that name (or a path "a/b"), inactive ones included.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
					if (!c.destroyed && c.go.objectName == part) { found = c; break; }
				if ((object)found == null) return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public void SetSiblingIndex(int index)
		{
			List<Transform> list = (object)parentTr != null ? parentTr.children : null;
			if (list == null) return;
			list.Remove(this);
			list.Insert(System.Math.Clamp(index, 0, list.Count), this);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		public Rect rect
		{
			get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
		}
	}
}
