// Stand-in for the InfiniteScroll (uGUI) script (a scroll list that reuses a few item objects): on Start (a frame on) it makes
// instantiateItemCount item objects from its prefab under its own transform (the ScrollRect's content), one
// itemScale below the other, calls OnPostSetupItems on the IInfiniteScrollSetup behaviours of its object, then
// onUpdateItem for each index shown. The player's `scroll ROW` moves the items to rows ROW on and fills them again,
// as a swipe down the list would.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfiniteScroll : MonoBehaviour
{
	/// <summary>The event of an item to fill: its index and its object.</summary>
	public class OnItemChangeEvent
	{
		/// <summary>
		/// Listeners sit in a plain list here, so the event has no RemoveListener and no
		/// inspector-set listeners, unlike the library's UnityEvent-based event.
		/// </summary>
		readonly List<Action<int, GameObject>> listeners = new List<Action<int, GameObject>>();

		public void AddListener(Action<int, GameObject> call)
		{
			listeners.Add(call);
		}

		public void Invoke(int index, GameObject obj)
		{
			foreach (Action<int, GameObject> call in listeners.ToArray())
			{
				call(index, obj);
			}
		}
	}

	[Header("Prefab")]
	[SerializeField] private RectTransform itemBase;

	[Header("Settings")]
	[SerializeField] private int instantiateItemCount = 9;

	/// <summary>The distance from one item to the next; below 0: the item prefab's height.</summary>
	public float itemScale = -1;

	public OnItemChangeEvent onUpdateItem = new OnItemChangeEvent();

	private readonly List<GameObject> items = new List<GameObject>();

	/// <summary>The editor puts the list on its scroll view's content: the ScrollRect above it, else the first of its
	/// scene part, gets this object as its content; a scroll view the wiring made below it for a field of the list's
	/// behaviours is the same one in the editor, so it moves beside the content and shows it too.</summary>
	private void Awake()
	{
		ScrollRect[] own = GetComponentsInChildren<ScrollRect>(true);
		ScrollRect scroll = GetComponentInParent<ScrollRect>();
		if (scroll == null || Array.IndexOf(own, scroll) >= 0)
		{
			scroll = Array.Find(transform.RootTransform().go.GetComponentsInChildren<ScrollRect>(true), s => Array.IndexOf(own, s) < 0);
		}
		if (scroll == null)
		{
			return;
		}
		transform.SetParent(scroll.transform, false);
		scroll.content = (RectTransform)transform;
		foreach (ScrollRect s in own)
		{
			s.transform.SetParent(scroll.transform, false);
			s.content = scroll.content;
		}
	}

	/// <summary>The item prefab holds the list's cell: the scene table names its type under "SetupType.itemBase".</summary>
	private void AddCell()
	{
		if (itemBase.childCount > 0)
		{
			return;
		}
		foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
		{
			if (behaviour is IInfiniteScrollSetup && SceneTable.Values.TryGetValue(behaviour.GetType().Name + ".itemBase", out object name))
			{
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type cell = assembly.GetType((string)name);
					if (cell != null)
					{
						GameObject.NewChild(cell.Name, itemBase).AddComponent(cell);
						return;
					}
				}
			}
		}
	}

	/// <summary>Makes the items once the behaviours started with it have run their Start (the game's list
	/// controllers read what their items show there).</summary>
	private IEnumerator Start()
	{
		yield return null;
		AddCell();
		if (itemScale < 0)
		{
			itemScale = itemBase.sizeDelta.y;
		}

		for (int i = 0; i < instantiateItemCount; i++)
		{
			RectTransform item = Instantiate(itemBase, transform, false);
			item.localPosition = new Vector3(0, -itemScale * i, 0);
			item.gameObject.SetActive(true);
			items.Add(item.gameObject);
		}

		foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
		{
			if (behaviour is IInfiniteScrollSetup setup)
			{
				setup.OnPostSetupItems();
			}
		}

		for (int i = 0; i < items.Count; i++)
		{
			onUpdateItem.Invoke(i, items[i]);
		}
	}

	/// <summary>The player's `scroll ROW`: the items show rows ROW, ROW + 1... (the list's setup hides rows past its end).</summary>
	internal override bool EngineScroll(int row)
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].transform.localPosition = new Vector3(0, -itemScale * (row + i), 0);
			onUpdateItem.Invoke(row + i, items[i]);
		}
		return items.Count > 0;
	}
}
