/*
 * Lets the player pick a sort key and an order. Open edits a clone of the caller's SortParam and
 * keeps a second clone as a snapshot, builds one SortButton per preset name, and scales the frame
 * in. Sort and order taps change the working copy and refresh the highlights. Both decide and back
 * play the close tween. When it ends the dialog hides and passes the working copy to the callback,
 * unless back has restored the snapshot. SortParam holds the key name and an order of 1 or -1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dialog {
  public class SortDialog : MonoBehaviour {

    // ================================================================================
    // Inspectors
    // ================================================================================
    [Header("Inspectors")]
    [SerializeField] private GameObject frame = null;
    [SerializeField] private RectTransform buttonContainer = null;
    [SerializeField] private RectTransform orderContainer = null;
    [SerializeField] private OrderButton ascButton = null;
    [SerializeField] private OrderButton descButton = null;

    [Header("Prefabs")]
    [SerializeField] private SortButton sortButton = null;


    // ================================================================================
    // UnityEngine
    // ================================================================================
    void Start () {
	
	}


    // public
    // ================================================================================
    private List<SortButton> sortButtons = new List<SortButton>();

    private SortParam               sortParam;
    private SortParam               keepSortParam;
    private System.Action<SortParam>      closeCallback;
    public void Open(def.SortPreset sortPreset, SortParam sortParam, System.Action<SortParam> closeCallback) {

      gameObject.SetActive(true);

      var names = def.GameSystem.GetSortPreset(sortPreset);                         // ソートメニュー文字列配列を受け取る

      // Cloning keeps the caller's object unchanged while the player edits.
      this.sortParam = sortParam.Clone();
      this.keepSortParam = sortParam.Clone();
      this.closeCallback = closeCallback;


      // The list is cleared and the old buttons destroyed, so repeated opens do not stack buttons.
      sortButtons.Clear();

      // ソートメニュー文字列からインスタンス
      buttonContainer.DestroyChildren();
      for (int i = 0; i < names.Length; i++) {
        var newSortButton = buttonContainer.InstantiateChild<SortButton>(sortButton.gameObject);
        newSortButton.SetInformation(names[i], OnClickSortButton);
        sortButtons.Add(newSortButton);
      }

      RefreshSelected();

      // The frame scales from zero to full size over 0.36 seconds with spring easing.
      frame.transform.localScale = new Vector3(0f, 0f, 0f);

      var hash = iTween.Hash(
        "x", 1,
        "y", 1,
        "z", 1,
        "time", 0.36f,
        "easeType", iTween.EaseType.spring
      );

      iTween.ScaleTo(frame, hash);
    }
    private void RefreshSelected() {

      foreach (var r in sortButtons) {
        // Selection matches by name. A name that is not in the preset leaves no button
        // highlighted.
        r.ChangeSelected(r.ButtonName == sortParam.name);
      }

      // 1 marks ascending and -1 descending; any other value highlights neither.
      ascButton.ChangeSelected(sortParam.order == 1);
      descButton.ChangeSelected(sortParam.order == -1);
    }


    // ui event
    // ================================================================================

    // ソートメニューボタン
    private void OnClickSortButton(string buttonName) {

      util.MonoSingleton<AudioManager>.instance.PlaySelect();

      sortParam.name = buttonName;

      RefreshSelected();
    }


    // 並び順ボタン
    public void OnClick_OrderButton(int order) {

      util.MonoSingleton<AudioManager>.instance.PlaySelect();

      sortParam.order = order;

      RefreshSelected();
    }

    // 決定ボタン
    public void OnClick_DecideButton() {

      util.MonoSingleton<AudioManager>.instance.PlayYes();

      Close();
    }

    // 戻るボタン
    public void OnClick_Close() {

      util.MonoSingleton<AudioManager>.instance.PlayReturn();

      // まきもどす
      sortParam = keepSortParam;

      // The working copy has just been replaced by the snapshot object itself, so OnCompleteClose
      // sees the same reference and skips the callback.
      Close();
    }
    private void Close() {

      var hash = iTween.Hash(
        "x", 0,
        "y", 0,
        "time", 0.14f,
        "oncompletetarget", this.gameObject,
        "oncomplete", "OnCompleteClose"
      );

      iTween.ScaleTo(frame, hash);
    }
    private void OnCompleteClose() {

      gameObject.SetActive(false);

      // 同じならもどる
      if (sortParam == keepSortParam) return;

      // Reached only when sortParam is a different object from keepSortParam. Because that check
      // compares references, closing with decide always runs the callback, even when name and
      // order are unchanged.
      if(closeCallback != null) {
        closeCallback(sortParam);
      }
    }
  }
}

// ソートデータ保持
public class SortParam {

  /// <summary>
  /// Compared with SortButton.ButtonName to find the selected button.
  /// </summary>
  public string         name;
  /// <summary>
  /// SortDialog treats 1 as ascending and -1 as descending.
  /// </summary>
  public int            order;

  public SortParam() { }

  public SortParam(string name, int order) {
    this.name = name;
    this.order = order;
  }

  /// <summary>
  /// Copies both fields into a new object, so later edits do not reach the original.
  /// </summary>
  public SortParam Clone() {

    return new SortParam() {
      name = this.name,
      order = this.order
    };
  }

}
