// Stand-in for Unity's UnityEngine.UI.Button (engine not available here): keeps the onClick listeners the game
// adds and calls them when the button is tapped while interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (EngineTappable())
			{
				m_OnClick.Invoke();
			}
		}
	}
}
