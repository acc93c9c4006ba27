// Stand-in for Unity's ParticleSystem (engine not available here): keeps whether it is playing; nothing is drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool m_Playing;

		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}
}
