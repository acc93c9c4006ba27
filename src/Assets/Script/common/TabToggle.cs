/*
 * Labels one tab toggle, showing its text in white while on and in disableTextColor while off.
 * Start resets the scale and hooks ChangeTextColor to the toggle so later changes recolor the
 * text. Both SetInformation overloads activate the object and store the index and name. The first
 * overload treats index 0 as selected; the second uses isOn.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabToggle : MonoBehaviour
{

	//=========================================================
	// Instance
	//=========================================================

	//** inspector
	[Header("Inspector")]
	[SerializeField]
	private Text toggleNameText;
	[SerializeField]
	private Toggle toggle;
	public int index;
	[SerializeField]
	private Color disableTextColor;

	//=========================================================
	// MonoBehaviour methods.
	//=========================================================

	void Start ()
	{
		gameObject.transform.localScale = Vector3.one;
		toggle.onValueChanged.AddListener (ChangeTextColor);
	}

	public void SetInformation (int index, string name)
	{
		gameObject.SetActive (true);

		this.index = index;
		toggleNameText.text = name;

		// 一番最初のタブ以外は色を鈍くする.
		if (index == 0) {
			// Only turns the toggle on; for other tabs the toggle state is left as it is and only
			// the text is dimmed.
			toggle.isOn = true;
			toggleNameText.color = Color.white;
		} else {
			toggleNameText.color = disableTextColor;
		}
	}

	public void SetInformation (int index, string name, bool isOn)
	{
		gameObject.SetActive (true);

		this.index = index;
		toggleNameText.text = name;

		// 選択中のタブ以外は色を鈍くする.
		if (isOn) {
			toggle.isOn = true;
			toggleNameText.color = Color.white;
		} else {
			toggleNameText.color = disableTextColor;
		}
	}

	private void ChangeTextColor (bool b)
	{
		if (b) {
			toggleNameText.color = Color.white;
		} else {
			toggleNameText.color = disableTextColor;
		}
	}
}
