// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip and AnimationEvent (engine not available
// here): nothing moves; Play ends at once (the clip has run to its end and rewound), so isPlaying stays false.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		/// <summary>The state of the named clip (the editor lists the clips; here each name asked for has one).</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				// Any name gets a fresh state here; Unity gives null for a clip the component
				// lacks.
				if (!m_States.TryGetValue(name, out state))
				{
					state = new AnimationState();
					m_States[name] = state;
				}
				return state;
			}
		}

		public bool isPlaying { get { return false; } }

		public bool Play()
		{
			foreach (AnimationState state in m_States.Values)
			{
				state.normalizedTime = 0f;
			}
			return true;
		}
	}

	public class AnimationState
	{
		public float normalizedTime { get; set; }
	}

	public class Motion : Object
	{
	}

	public class AnimationClip : Motion
	{
		private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationEvent[] events
		{
			get { return m_Events.ToArray(); }
			set
			{
				m_Events.Clear();
				if (value != null)
				{
					m_Events.AddRange(value);
				}
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
		}
	}

	public class AnimationEvent
	{
		public float time { get; set; }

		public string functionName { get; set; }
	}
}
