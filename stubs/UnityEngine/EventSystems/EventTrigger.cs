// Stand-in for Unity's UnityEngine.EventSystems.EventTrigger (engine not available here): keeps the entries the
// game adds and runs the callbacks of the matching ones when the object gets that pointer event (a tap).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerEnter,
		PointerDown,
		PointerUp,
		PointerClick,
		Select,
	}

	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		private List<Entry> m_Delegates;

		public List<Entry> triggers
		{
			get
			{
				if (m_Delegates == null)
				{
					m_Delegates = new List<Entry>();
				}
				return m_Delegates;
			}
			set { m_Delegates = value; }
		}

		private void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in triggers.ToArray())
			{
				if (entry.eventID == id && entry.callback != null)
				{
					entry.callback.Invoke(eventData);
				}
			}
		}

		// A null eventData (a handler called by name from the player): the event comes from this object.
		private PointerEventData Data(PointerEventData eventData)
		{
			if (eventData != null)
			{
				return eventData;
			}
			EventSystem.current.SetSelectedGameObject(gameObject);
			return new PointerEventData(EventSystem.current);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			Execute(EventTriggerType.PointerDown, Data(eventData));
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			Execute(EventTriggerType.PointerUp, Data(eventData));
		}

		/// <summary>Without event data (the player's `tap EventTrigger#N.OnPointerClick`): a whole tap on this object.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData == null)
			{
				EventSystem.EngineTap(gameObject);
				return;
			}
			Execute(EventTriggerType.PointerClick, eventData);
		}

		/// <summary>A tap also enters the object and selects it: the EventTrigger there runs those entries.</summary>
		internal static void Run(GameObject go, EventTriggerType id, BaseEventData eventData)
		{
			EventTrigger trigger = go.GetComponent<EventTrigger>();
			if (trigger != null && trigger.enabled)
			{
				trigger.Execute(id, eventData);
			}
		}
	}
}
