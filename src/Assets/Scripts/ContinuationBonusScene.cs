/*
 * Shows the login-bonus screens when the scene starts. It parses the login response saved in
 * PlayerPrefsHelper, then chains two panels through their callbacks: first today's reward, then
 * progress toward the next reward, and then it leaves for another scene. Control runs CheckToday →
 * todayPanel callback → CheckNext → nextPanel callback → JumpMyPage, and each panel step is
 * skipped when its reward data is missing. Start fills the today and next fields that both checks
 * read, so it must run before either.
 */
using UnityEngine;

public class ContinuationBonusScene : MonoBehaviour {

  // ================================================================================
  // Inspectors
  // ================================================================================
  [Header("Inspectors")]
  [SerializeField] private ContinuationPanel todayPanel = null;
  [SerializeField] private ContinuationPanel nextPanel = null;


  // ================================================================================
  // UnityEngine
  // ================================================================================
  private void Start() {

    // The pending flag is cleared before any parsing, so it stays cleared even if a later step
    // throws.
    PlayerPrefsHelper.IsContinuationBonus = false;

    // The stored JSON is parsed again every time the scene starts, and only its
    // login_result.continue_login_bonus part is used.
    var loginResponse = JsonUtility.FromJson<response.response_PlayerLogin>(PlayerPrefsHelper.ContinuationBonusJSON);

    var result = loginResponse.login_result.continue_login_bonus;

    today = result.today;
    next = result.next;
    
    CheckToday();
  }


  // private
  // ================================================================================
  private response.ContinueCommon today;
  private response.ContinueCommon next;

  private void CheckToday() {

    // Only the first reward entry is shown. A null or empty array goes straight to CheckNext.
    if (today.reward != null && today.reward.Length > 0) {

      var reward = today.reward[0];
      var name = RewardDatabase.GetMasterName((def.RewardType)reward.reward_type, reward.sub_id);

      var message = string.Format("累計ログイン<size=50>{0}日</size>報酬", today.continue_days);
      var message2 = string.Format("{0}×{1} 獲得！", name, reward.value);

      todayPanel.SetInformation(message, message2, today.image_name, () => CheckNext());

      // Reaching day 1 also sends an abandonment analytics event.
      if(today.continue_days == 1) {
        util.AnalyticsHelper.Abandonment("action3_login_reward");
      }


      return;
    }

    CheckNext();
  }
  private void CheckNext() {

    if (!next.HasReward) {

      JumpMyPage();
      return;
    }

    // Today's panel is hidden only here, so the two panels are never shown together.
    todayPanel.gameObject.SetActive(false);

    var reward = next.reward[0];
    var name = RewardDatabase.GetMasterName((def.RewardType)reward.reward_type, reward.sub_id);

    var message = string.Format("現在の累計ログイン<size=80>{0}</size>日", today.continue_days);
    // Days left is next.continue_days minus today.continue_days. For example, 7 and 3 give 4.
    var message2 = string.Format("{0}×{1}がもらえるまであと{2}日", name, reward.value, next.continue_days - today.continue_days);

    nextPanel.SetInformation(message, message2, today.image_name_2, () => JumpMyPage());
  }
  private void JumpMyPage() {

    // With no saved capture characters the MyPage scene loads; otherwise the Capture subscene
    // opens.
    if(local.local_capture_characters.GetDatabaseCount() == 0) {

      util.MonoSingleton<GameManager>.instance.ChangeScene("MyPage", false);
    } else {
      util.MonoSingleton<GameManager>.instance.ChangeSubScene("Capture");
    }
  }
}
