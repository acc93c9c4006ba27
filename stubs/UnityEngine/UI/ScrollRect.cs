// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine not available here): keeps its content object (made by the
// editor wiring, as the editor has one under every scroll view) and the scroll position the game sets; dragging
// does not move anything.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public enum MovementType
		{
			Unrestricted,
			Elastic,
			Clamped,
		}

		[SerializeField] private RectTransform m_Content;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private MovementType m_MovementType = MovementType.Elastic;
		[SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public bool horizontal
		{
			get { return m_Horizontal; }
		}

		public MovementType movementType
		{
			get { return m_MovementType; }
			set { m_MovementType = value; }
		}

		public Vector2 normalizedPosition
		{
			get { return m_NormalizedPosition; }
			set { m_NormalizedPosition = value; }
		}

		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set { m_NormalizedPosition.x = value; }
		}

		public float verticalNormalizedPosition
		{
			get { return m_NormalizedPosition.y; }
			set { m_NormalizedPosition.y = value; }
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}
	}
}
