// Stand-in for the InfiniteScroll (uGUI) script (a scroll list that reuses a few item objects): on Start it makes
// instantiateItemCount item objects from its prefab under its own transform (the ScrollRect's content), one
// itemScale below the other, calls OnPostSetupItems on the IInfiniteScrollSetup behaviours of its object, then
// onUpdateItem for each index shown. Nothing scrolls here, so the items are never reused for other indexes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScroll : MonoBehaviour
{
	/// <summary>The event of an item to fill: its index and its object.</summary>
	public class OnItemChangeEvent
	{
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

	private void Start()
	{
		if (itemScale < 0)
		{
			itemScale = itemBase.sizeDelta.y;
		}

		List<GameObject> items = new List<GameObject>();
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
}
