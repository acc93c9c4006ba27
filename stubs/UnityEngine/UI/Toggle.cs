// Stand-in for Unity's UnityEngine.UI.Toggle (engine not available here): keeps isOn, tells onValueChanged when it
// changes, and switches off the other toggles of its ToggleGroup (the group on its parent, as the game's scenes
// place them) when it comes on; the group keeps one on. A tap flips it.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField] private bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				ToggleGroup group = this.group;
				if (m_IsOn == value || (!value && group != null && !group.EngineAnyOtherOn(this)))
				{
					return;
				}
				m_IsOn = value;
				if (value && group != null)
				{
					group.EngineSwitchOffOthers(this);
				}
				onValueChanged.Invoke(value);
			}
		}

		internal ToggleGroup group
		{
			get
			{
				Transform parent = transform.parent;
				return parent != null ? parent.GetComponent<ToggleGroup>() : null;
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!EngineTappable())
			{
				return;
			}
			isOn = !m_IsOn;
		}
	}
}
