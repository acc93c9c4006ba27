// Stand-in for the InfiniteScroll (uGUI) script's setup interface: what a behaviour beside an InfiniteScroll
// implements to fill the item objects it made.
using UnityEngine;

public interface IInfiniteScrollSetup
{
	/// <summary>Called once the item objects are made.</summary>
	void OnPostSetupItems();

	/// <summary>Fills the item object shown for index <paramref name="itemCount"/>.</summary>
	void OnUpdateItem(int itemCount, GameObject obj);
}
