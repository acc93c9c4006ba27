/*
 * Toggles the selection frame on one order button; SortDialog uses it to mark the current order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dialog {
  public class OrderButton : MonoBehaviour {

    // ================================================================================
    // Inspectors
    // ================================================================================
    [Header("Inspectors")]
    [SerializeField] private Image selectFrame = null;


    // ================================================================================
    // UnityEngine
    // ================================================================================
    void Start () { }

    // public
    // ================================================================================
    public void ChangeSelected(bool isSelect) {

      // The frame's active state alone shows whether this button is selected.
      selectFrame.gameObject.SetActive(isSelect);
    }
  }
}
