// Stand-in for Unity's player loop (engine not available here): the open objects, a frame of a fixed 1/30 s
// (scene loads, Start, Update, coroutines, Invoke, end-of-frame Destroy) and "settled" for the player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	internal static class EngineLoop
	{
		/// <summary>Root objects of the open scenes (DontDestroyOnLoad ones too), in creation order.</summary>
		internal static readonly List<GameObject> roots = new List<GameObject>();
		/// <summary>Every MonoBehaviour made, in creation order (destroyed ones leave).</summary>
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static int frame;

		const float Horizon = 5f;
		const int MaxFrames = 3000;
		static readonly TimeSpan MaxRealWait = TimeSpan.FromSeconds(30);

		sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
		}

		internal static void LogError(string message) { Console.Error.WriteLine(message); }

		internal static void LogException(Exception e) { Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace); }

		internal static void AddRoot(GameObject go, SceneManagement.SceneData scene)
		{
			go.scene = scene ?? SceneManagement.SceneManager.SceneForNewObjects();
			roots.Add(go);
		}

		/// <summary>The first object of the type in hierarchy order: active ones, or any in the open scenes.</summary>
		internal static Object FindLive(Type type, bool includeInactive)
		{
			foreach (GameObject root in roots.ToArray())
			{
				foreach (GameObject g in root.tr.Subtree(includeInactive))
				{
					if (type.IsInstanceOfType(g)) return g;
					foreach (Component c in g.components)
						if (!c.destroyed && type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}

		#region frames

		internal static void Frame()
		{
			frame++;
			Time.time = frame * Time.Step;
			SceneManagement.SceneManager.ProcessPending();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started || mb.destroyed || !mb.onEnabled) continue;
				mb.started = true;
				Messages.Send(mb, "Start");
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.onEnabled && !mb.destroyed) Messages.Send(mb, "Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && Ready(co)) Step(co);
			coroutines.RemoveAll(co => co.done);
			foreach (Invocation inv in invocations.ToArray())
			{
				if (inv.due > Time.time + 1e-4f || !invocations.Contains(inv)) continue;
				if (inv.repeat > 0f) inv.due += inv.repeat; else invocations.Remove(inv);
				if (inv.owner.destroyed) { invocations.Remove(inv); continue; }
				MethodInfo m = Messages.Find(inv.owner.GetType(), inv.method, false);
				if (m == null) EngineLoop.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Messages.Invoke(inv.owner, m, null);
			}
			EndOfFrame();
		}

		/// <summary>Destroys what is due (the end of a frame; the player's commands count as part of one).</summary>
		internal static void EndOfFrame()
		{
			foreach (var d in destroys.ToArray())
			{
				if (d.due > Time.time + 1e-4f) continue;
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
		}

		internal static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		/// <summary>Runs frames until nothing is due within the horizon, counted from the start or from the last
		/// frame that waited for something outside (HTTP, a scene load), which gets real time (capped).</summary>
		internal static void Settle()
		{
			int frames = 0;
			float deadline = Time.time + Horizon;
			Stopwatch clock = Stopwatch.StartNew();
			while (true)
			{
				if (OutsideWaitPending())
				{
					if (clock.Elapsed > MaxRealWait) { LogError("Engine: still waiting after " + MaxRealWait.TotalSeconds + " s; going on."); return; }
					deadline = Time.time + Horizon;
					Thread.Sleep(5);
				}
				else
				{
					if (!DueBy(deadline)) return;
					if (++frames > MaxFrames) return;
				}
				Frame();
			}
		}

		/// <summary>Something outside the game is in progress: an outside wait not done, or a scene load or unload.</summary>
		static bool OutsideWaitPending()
		{
			if (SceneManagement.SceneManager.HasPending()) return true;
			outside.RemoveAll(w => !KeepWaiting(w));
			if (outside.Count > 0) return true;
			foreach (Coroutine co in coroutines)
				if (!co.done && co.waitFor is AsyncOperation op && !op.isDone) return true;
			return false;
		}

		static bool DueBy(float deadline)
		{
			foreach (var d in destroys)
				if (d.due <= deadline) return true;
			foreach (MonoBehaviour mb in behaviours)
				if (!mb.started && mb.onEnabled && !mb.destroyed) return true;
			foreach (Invocation inv in invocations)
				if (inv.due <= deadline) return true;
			foreach (Coroutine co in coroutines)
			{
				if (co.done) continue;
				if (co.waitFor is WaitForSeconds) { if (co.resumeTime <= deadline) return true; }
				else if (co.waitFor is Coroutine || co.waitFor is CustomYieldInstruction || co.waitFor is AsyncOperation) { if (Ready(co)) return true; }
				else if (Time.time + Time.Step <= deadline) return true;
			}
			return false;
		}

		/// <summary>Outside waits in progress (every CustomYieldInstruction, e.g. a WWW, from its creation until done).</summary>
		static readonly List<CustomYieldInstruction> outside = new List<CustomYieldInstruction>();

		internal static void WaitingOutside(CustomYieldInstruction w) { outside.Add(w); }

		#endregion

		#region coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine)
		{
			foreach (Coroutine co in coroutines)
				if ((object)co.owner == owner && ((object)co == coroutine || (routine != null && co.routine == routine))) co.done = true;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if ((object)co.owner == owner) co.done = true;
		}

		static bool KeepWaiting(CustomYieldInstruction cy)
		{
			try { return cy.keepWaiting; }
			catch (Exception e) { LogException(e); return false; }
		}

		static bool Ready(Coroutine co)
		{
			object w = co.waitFor;
			if (w is WaitForSeconds) return Time.time + 1e-4f >= co.resumeTime;
			if (w is CustomYieldInstruction cy) return !KeepWaiting(cy);
			if (w is AsyncOperation op) return op.isDone;
			if (w is Coroutine other) return other.done;
			return frame >= co.resumeFrame;
		}

		/// <summary>Runs the coroutine to its next yield (nested enumerators run inside it).</summary>
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { LogException(ex); co.done = true; return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitFor = y;
				if (y is WaitForSeconds ws) co.resumeTime = Time.time + ws.seconds;
				co.resumeFrame = frame + 1;
				return;
			}
		}

		#endregion

		#region invoke and destroy

		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(i => (object)i.owner == owner && (method == null || i.method == method));
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroys.Add((obj, Time.time + delay));
		}

		/// <summary>Destroys an object or a component at once: OnDisable, OnDestroy, then it reads as null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = go.tr.Subtree(true);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed) Lifecycle.Destroying(mb);
				if (go.destroyed) return;
				go.tr.Detach();
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
				}
			}
			else if (obj is Transform t)
			{
				LogError("Destroying the transform component is not allowed: '" + t.name + "'");
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) Lifecycle.Destroying(mb);
				Forget(c);
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				StopCoroutines(mb);
				CancelInvoke(mb, null);
			}
		}

		/// <summary>Destroys everything and starts time again (tests call it between tests).</summary>
		internal static void Reset()
		{
			for (int pass = 0; pass < 3 && roots.Count > 0; pass++)
				foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			foreach (GameObject root in roots)
				foreach (GameObject g in root.tr.Subtree(true)) g.destroyed = true;
			foreach (MonoBehaviour mb in behaviours) mb.destroyed = true;
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invocations.Clear();
			destroys.Clear();
			outside.Clear();
			Lifecycle.Clear();
			Wiring.Clear();
			SceneManagement.SceneManager.Clear();
			frame = 0;
			Time.time = 0f;
		}

		#endregion
	}
}
