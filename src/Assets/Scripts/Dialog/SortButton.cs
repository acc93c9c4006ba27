/*
 * One entry in SortDialog's list. SetInformation stores a label and a callback, and a click passes
 * the label back. That label is the key SortDialog compares with SortParam.name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Dialog {
  public class SortButton : MonoBehaviour {

    // ================================================================================
    // Inspectors
    // ================================================================================
    [Header("Inspectors")]
    [SerializeField] private Text nameText = null;
    [SerializeField] private Image selectFrame = null;

    /// <summary>
    /// The same string is both the shown text and the value handed to the callback.
    /// </summary>
    private string buttonName;
    private Action<string> callback;


    // ================================================================================
    // UnityEngine
    // ================================================================================
    void Start () {
	
	}


    // public
    // ================================================================================
    public string ButtonName { get { return buttonName; } }
    public void SetInformation(string buttonName, Action<string> callback) {

      this.buttonName = buttonName;
      this.callback = callback;

      nameText.text = buttonName;
    }
    /// <summary>
    /// The frame's active state alone shows whether this button is selected.
    /// </summary>
    public void ChangeSelected(bool isSelect) {

      selectFrame.gameObject.SetActive(isSelect);
    }


    // ui event
    // ================================================================================
    public void OnClickSortButton() {

      // A click before SetInformation does nothing, since callback is still null.
      if (callback != null) {
        callback(buttonName);
      }
    }
  }
}
