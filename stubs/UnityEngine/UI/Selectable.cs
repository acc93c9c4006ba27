// Stand-in for Unity's UnityEngine.UI.Selectable (engine not available here): keeps the interactable flag that
// decides whether a tap reaches Button/Toggle.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		/// <summary>Live, enabled and interactable: what a tap needs.</summary>
		internal bool EngineTappable()
		{
			return m_Interactable && enabled && gameObject.activeInHierarchy;
		}
	}
}
