/*
 * Opens a SortDialog with the button's preset and current SortParam. When the dialog closes, the
 * button stores a clone of the result, refreshes its label and arrow, and notifies whichever
 * callback was registered: Init registers a name callback and Setup registers one for the whole
 * param.
 */
using UnityEngine;
using UnityEngine.UI;
using Dialog;
using def;

public class SortOpenButton : MonoBehaviour {

	[Header("Inspectors")]
	[SerializeField]
	private Text label;
	[SerializeField]
	private RectTransform orderArrow;
	[SerializeField]
	private SortDialog sortDialog;

	[Header("Settings")]
	[SerializeField]
	private SortPreset sortPreset;

	System.Action<string> callback;
	System.Action<SortParam> callbackPair;

	SortParam sortParam = new SortParam();


	// Use this for initialization
	void Start () {
		
	}

	public void Init(string buttonName, System.Action<string> callback)
	{
		sortParam.name =buttonName;
		sortParam.order = 1;
		label.text = buttonName;
		this.callback = callback;
	}

	public void Setup(string buttonName, int order,System.Action<SortParam> callback)
	{
		sortParam.name = buttonName;
		sortParam.order = order;
		this.callbackPair = callback;
		Refresh();
	}

	public void OnClick_SortOpenButton ()
	{
		AudioManager.instance.PlayYes ();
		sortDialog.Open (sortPreset, sortParam, OnCloseSortDialog);
	}

	private void OnCloseSortDialog(SortParam sortParam)
	{
		this.sortParam = sortParam.Clone ();

		string selectionKeyName = sortParam.name;
		// A cleared name still replaces the stored param, but skips the refresh and both
		// callbacks.
		if (string.IsNullOrEmpty (selectionKeyName)) {
			return;
		}

		Refresh ();

		if (callback != null) {
			callback(selectionKeyName);
		}

		if(callbackPair != null)
		{
			callbackPair(sortParam);
		}
	}

	public void changeSortPreset(def.SortPreset sortPreset)
	{
		this.sortPreset = sortPreset;
	}

	public void SetEnabled(bool enabled)
	{
		GetComponent<Button> ().interactable = enabled;
		label.gameObject.SetActive (enabled);
	}

	private void Refresh ()
	{
		label.text = sortParam.name;
		// Order 1 flips the arrow with scale y -1; any other order leaves it at 1.
		orderArrow.SetScaleY (sortParam.order == 1 ? -1 : 1);
	}
}
