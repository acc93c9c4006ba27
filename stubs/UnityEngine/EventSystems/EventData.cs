// Stand-in for Unity's UnityEngine.EventSystems event data (engine not available here): what a tap hands to the
// game's pointer handlers and EventTrigger callbacks.
namespace UnityEngine.EventSystems
{
	public abstract class AbstractEventData
	{
	}

	public class BaseEventData : AbstractEventData
	{
		private readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}

		/// <summary>The object the event system has selected (a tapped object gets selected).</summary>
		public GameObject selectedObject
		{
			get { return m_EventSystem.currentSelectedGameObject; }
			set { m_EventSystem.SetSelectedGameObject(value); }
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		/// <summary>The object the pointer has entered (the tapped object).</summary>
		public GameObject pointerEnter { get; set; }

		/// <summary>Pointer movement since the last drag event (a tap does not move).</summary>
		public Vector2 delta { get; set; }
	}
}
