// Stand-in for Unity's Animator and RuntimeAnimatorController (engine not available here): keeps the state the
// game sets (parameters, the state played, culling mode); every animation ends at once.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorCullingMode
	{
		AlwaysAnimate,
		CullUpdateTransforms,
		CullCompletely,
	}

	public class Animator : Behaviour
	{
		[SerializeField] private RuntimeAnimatorController m_Controller;

		private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		private readonly HashSet<string> m_Triggers = new HashSet<string>();
		private string m_State;

		public AnimatorCullingMode cullingMode { get; set; }

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; }
		}

		public void Play(string stateName)
		{
			m_State = stateName;
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = stateName;
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
		}

		public void SetTrigger(string name)
		{
			m_Triggers.Add(name);
		}
	}

	/// <summary>An animator controller from the editor: a blank one has the one clip of its default state.</summary>
	public class RuntimeAnimatorController : Object
	{
		private AnimationClip[] m_Clips;

		public AnimationClip[] animationClips
		{
			get
			{
				if (m_Clips == null)
				{
					m_Clips = new AnimationClip[] { new AnimationClip() };
				}
				return m_Clips;
			}
		}
	}
}
