// Stand-in for Unity's coroutine wait types and Time (engine not available here): the frame loop
// (EngineLoop.cs) reads them to decide when a coroutine goes on.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>Waits while keepWaiting is true (WWW derives from it). From its creation until done, the player
	/// counts it as a wait outside the game: frames go on in real time, whether it is yielded or polled.</summary>
	public abstract class CustomYieldInstruction
	{
		protected CustomYieldInstruction() { EngineLoop.WaitingOutside(this); }

		public abstract bool keepWaiting { get; }
	}

	/// <summary>Waits this many seconds of game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A started coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal IEnumerator routine;
		internal object waitFor;
		internal float resumeTime;
		internal int resumeFrame;
		internal bool done;

		internal Coroutine() { }
	}

	/// <summary>A scene load or unload, done by the frame loop.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal bool activate = true;

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : (activate ? 0f : 0.9f); } }
		public bool allowSceneActivation { get { return activate; } set { activate = value; } }
	}

	/// <summary>Game time: a fixed step of 1/30 s a frame.</summary>
	public static class Time
	{
		internal const float Step = 1f / 30f;

		public static float time { get; internal set; }
		public static float deltaTime { get { return Step; } }
	}
}
