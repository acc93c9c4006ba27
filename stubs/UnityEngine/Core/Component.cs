// Stand-in for Unity's Component, Behaviour and MonoBehaviour (engine not available here): components of a
// GameObject; MonoBehaviours get their messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) from the
// lifecycle and the frame loop, and run coroutines and Invokes there.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		/// <summary>Player hook (`show`): the text this component shows on screen, or null.</summary>
		internal virtual string EngineShowText() { return null; }

		/// <summary>Player hook (`type`): take typed text as an input field would; false when not an input.</summary>
		internal virtual bool EngineType(string text) { return false; }

		/// <summary>Player hook (`scroll`): show a list from that row on; false when not a list.</summary>
		internal virtual bool EngineScroll(int row) { return false; }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				Lifecycle.Refresh(go);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool onEnabled;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutine(this, routine, null); }

		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutine(this, null, routine); }

		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.Invoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
	}
}
