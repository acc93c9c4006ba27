// Stand-in for Unity's UnityEngine.Events (engine not available here): UnityAction delegates and UnityEvents that
// keep the listeners the game adds and call them, in order, on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal readonly List<System.Delegate> listeners = new List<System.Delegate>();

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		// A listener added or removed while the event runs takes effect from the next Invoke.
		internal System.Delegate[] Snapshot()
		{
			return listeners.ToArray();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (System.Delegate d in Snapshot())
			{
				((UnityAction)d)();
			}
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (System.Delegate d in Snapshot())
			{
				((UnityAction<T0>)d)(arg0);
			}
		}
	}
}
