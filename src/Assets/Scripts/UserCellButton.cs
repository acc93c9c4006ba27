/*
 * Shows one practice-room user row. SetInformation stores the PracticeRoomDetail and fills the
 * icon, clan, name and kouken_point texts. A click or a long tap raises the matching event with
 * the stored detail. Long taps are handled only while this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserCellButton : MonoBehaviour {

  // ================================================================================
  // Inspector
  // ================================================================================
  [Header("Inspectors")]
  [SerializeField] private Image charaIcon = null;
  [SerializeField] private Text clanText = null;
  [SerializeField] private Text nameText = null;
  [SerializeField] private Text koukenText = null;
  [SerializeField] private LongTap longTap = null;


  // ================================================================================
  // Event
  // ================================================================================
  public delegate void UserCellClickCallback(response.PracticeRoomDetail prd);
  public event UserCellClickCallback OnUserCellClick;

  public delegate void UserCellLongTapCallback(response.PracticeRoomDetail prd);
  public event UserCellLongTapCallback OnUserCellLongTap;


  // ================================================================================
  // UnityEngine
  // ================================================================================
  private void Start() {}


  // public
  // ================================================================================
  private response.PracticeRoomDetail practiceRoomDetail;
  /// <summary>
  /// Must be called before any click or long tap, otherwise the events pass a null detail.
  /// </summary>
  public void SetInformation(response.PracticeRoomDetail practiceRoomDetail) {

    this.practiceRoomDetail = practiceRoomDetail;

    charaIcon.sprite = AssetBundleKeeper.GetCharaIcon(practiceRoomDetail.character.mst_character_id);
    charaIcon.enabled = true;
    clanText.text = practiceRoomDetail.clan_name;
    nameText.text = practiceRoomDetail.name;
    // The point value is shown through the ToCommaFormat extension.
    koukenText.text = practiceRoomDetail.kouken_point.ToCommaFormat();
  }


  // ui event
  // ================================================================================
  public void OnClick_Cell() {
    // With no subscribers, a click does nothing.
    if (OnUserCellClick != null) OnUserCellClick(practiceRoomDetail);
  }


  // event
  // ================================================================================
  private void OnEnable() {

    // Unity's bool conversion is false for an unassigned or destroyed component, so a missing
    // longTap is skipped.
    if (longTap) {
      // Subscribing in OnEnable and removing in OnDisable keeps exactly one handler across enable
      // and disable cycles.
      longTap.OnLongTap += OnLongTap;
    }
  }
  private void OnDisable() {

    if (longTap) {
      longTap.OnLongTap -= OnLongTap;
    }
  }
  private void OnLongTap() {

    // The sound plays even when nothing is subscribed to the long-tap event.
    util.MonoSingleton<AudioManager>.instance.PlayYes();
    if (OnUserCellLongTap != null) OnUserCellLongTap(practiceRoomDetail);
  }
}
