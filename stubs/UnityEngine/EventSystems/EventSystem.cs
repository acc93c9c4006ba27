// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (engine not available here): keeps the selected object
// and, for the player's taps, sends a tap to an object the way the touch input module does.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static EventSystem s_Current;

		private GameObject m_CurrentSelected;

		/// <summary>The scene's event system (every scene has one in the editor; made on first use here).</summary>
		public static EventSystem current
		{
			get
			{
				// With no event system, this stub makes one; Unity's EventSystem.current gives
				// null instead.
				if (s_Current == null)
				{
					s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
				}
				return s_Current;
			}
		}

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

		private void OnEnable()
		{
			s_Current = this;
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			m_CurrentSelected = selected;
		}

		/// <summary>
		/// A tap (finger down and up) on <paramref name="go"/>: selection of the object, enter, pointer down, select,
		/// pointer up, click, exit — each sent to the nearest object up the hierarchy that handles it, as Unity does.
		/// Returns false when nothing there handles a pointer event.
		/// </summary>
		internal static bool EngineTap(GameObject go)
		{
			EventSystem es = current;
			PointerEventData data = new PointerEventData(es);
			bool handled = false;
			// the tapped object is the selected one from the moment the finger enters it (the game's PointerEnter entries read it)
			es.SetSelectedGameObject(go);
			data.pointerEnter = go;
			EventTrigger.Run(go, EventTriggerType.PointerEnter, data);
			handled |= Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
			EventTrigger.Run(go, EventTriggerType.Select, data);
			handled |= Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
			handled |= Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
			handled |= Send<IPointerExitHandler>(go, h => h.OnPointerExit(data));
			return handled;
		}

		private static bool Send<T>(GameObject go, System.Action<T> call) where T : class
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				List<T> handlers = new List<T>();
				foreach (Component c in t.gameObject.GetComponents<Component>())
				{
					Behaviour b = c as Behaviour;
					if (c is T && (b == null || b.enabled))
					{
						handlers.Add(c as T);
					}
				}
				if (handlers.Count > 0)
				{
					foreach (T h in handlers)
					{
						call(h);
					}
					return true;
				}
			}
			return false;
		}
	}
}
