/*
 * Builds the settings screen for audio volume, local notifications, battle-failure auto log and
 * device shake, plus a forced party return. Start attaches EventTrigger entries to the toggles and
 * sliders, then calls RefreshSetting to load the saved values into the controls. Each handler
 * writes the new value through AudioManager, PlayerPrefsHelper or NotificationHelper and ends in
 * CheckDefaultSetting, which enables the reset button only while some value differs from its
 * default. The forced return asks for confirmation, posts to the server, and then clears local
 * party state, logs and pushes.
 */
using UnityEngine;
using util;
using UnityEngine.UI;

/// <summary>
/// 設定シーン
/// </summary>
public class SettingScene : MonoBehaviour {

    // Use this for initialization
    void Start () {
        GameManager.instance.InitMenuScene();

        subTitle.SetInformation("◆各種設定\u3000<size=24>お好みの設定をしてください</size>");
        
        // GetComponent returns null when the control has no EventTrigger, so each of these five
        // controls needs one attached.
        var notiTrigger = returnNotificationToggle.GetComponent<UnityEngine.EventSystems.EventTrigger>();
        var notiEnter = new UnityEngine.EventSystems.EventTrigger.Entry();
        // Toggles react on PointerClick, so only user taps run the handlers; setting isOn from
        // code in RefreshSetting plays no sound and writes no preference.
        notiEnter.eventID = UnityEngine.EventSystems.EventTriggerType.PointerClick;
        notiEnter.callback.AddListener((eventData) => { OnChange_ReturnNotification(eventData); });
        notiTrigger.triggers.Add(notiEnter);

        var deviceTrigger = deviceShakeToggle.GetComponent<UnityEngine.EventSystems.EventTrigger>();
        var deviceEnter = new UnityEngine.EventSystems.EventTrigger.Entry();
        deviceEnter.eventID = UnityEngine.EventSystems.EventTriggerType.PointerClick;
        deviceEnter.callback.AddListener((eventData) => { OnChange_DeviceShake(eventData); });
        deviceTrigger.triggers.Add(deviceEnter);

        var bgmTrigger = bgmSlider.GetComponent<UnityEngine.EventSystems.EventTrigger>();
        var bgmEndDrag = new UnityEngine.EventSystems.EventTrigger.Entry();
        // Sliders use PointerUp rather than value changes, so the default check runs once when the
        // drag is released; the volume itself is applied continuously by the OnValueChange
        // methods.
        bgmEndDrag.eventID = UnityEngine.EventSystems.EventTriggerType.PointerUp;
        bgmEndDrag.callback.AddListener((eventData) => { OnDrop_BGMVolume(eventData); });
        bgmTrigger.triggers.Add(bgmEndDrag);

        var seTrigger = seSlider.GetComponent<UnityEngine.EventSystems.EventTrigger>();
        var seEndDrag = new UnityEngine.EventSystems.EventTrigger.Entry();
        seEndDrag.eventID = UnityEngine.EventSystems.EventTriggerType.PointerUp;
        seEndDrag.callback.AddListener((eventData) => { OnDrop_SEVolume(eventData); });
        seTrigger.triggers.Add(seEndDrag);

        var batFailTrigger = battleFailedAutoLogToggle.GetComponent<UnityEngine.EventSystems.EventTrigger>();
        var batFailEnter = new UnityEngine.EventSystems.EventTrigger.Entry();
        batFailEnter.eventID = UnityEngine.EventSystems.EventTriggerType.PointerClick;
        batFailEnter.callback.AddListener((eventData) => { OnChange_BattleFailedAutoLog(eventData); });
        batFailTrigger.triggers.Add(batFailEnter);
        
        // Loads the saved settings into the controls and sets the reset button's state for the
        // first display.
        RefreshSetting();
	}

    void RefreshSetting()
    {
        // BGM,SEの設定
        bgmSlider.value = AudioManager.instance.GetBGMVolume();
        seSlider.value = AudioManager.instance.GetSEVolume();

        // 放置通知設定
        if(PlayerPrefsHelper.NotificationLocal != 0){
            returnNotificationText.text = "入";
            returnNotificationToggle.isOn = true;
        }else{
            returnNotificationText.text = "切";
            returnNotificationToggle.isOn = false;
        }

        if(PlayerPrefsHelper.BattleFailedAutoLog != 0){
            battleFailedAutoLogText.text = "入";
            battleFailedAutoLogToggle.isOn = true;
        }else{
            battleFailedAutoLogText.text = "切";
            battleFailedAutoLogToggle.isOn = false;
        }

        if(PlayerPrefsHelper.DeviceShake != 0){
            deviceShakeText.text = "入";
            deviceShakeToggle.isOn = true;
        }else{
            deviceShakeText.text = "切";
            deviceShakeToggle.isOn = false;
        }
        
        CheckDefaultSetting();
    }

    void OnChange_ReturnNotification(UnityEngine.EventSystems.BaseEventData eventData)
    {
        AudioManager.instance.PlayYes();
        // Hands the new state to NotificationHelper instead of writing PlayerPrefsHelper directly;
        // turning the setting off also calls LocalPushClear(false).
        NotificationHelper.SetLocalPush(returnNotificationToggle.isOn);
        if(returnNotificationToggle.isOn){
            returnNotificationText.text = "入";
        }else{
            returnNotificationText.text = "切";
            NotificationHelper.LocalPushClear(false);
        }

        CheckDefaultSetting();
    }

    
    void OnChange_BattleFailedAutoLog(UnityEngine.EventSystems.BaseEventData eventData)
    {
        AudioManager.instance.PlayYes();
        if(battleFailedAutoLogToggle.isOn){
            // Stored as 1 or 0, the same values CheckDefaultSetting compares against.
            PlayerPrefsHelper.BattleFailedAutoLog = 1;
            battleFailedAutoLogText.text = "入";
        }else{
            PlayerPrefsHelper.BattleFailedAutoLog = 0;
            battleFailedAutoLogText.text = "切";
        }

        CheckDefaultSetting();
    }

    
    void OnChange_DeviceShake(UnityEngine.EventSystems.BaseEventData eventData)
    {
        AudioManager.instance.PlayYes();
        if(deviceShakeToggle.isOn){
            PlayerPrefsHelper.DeviceShake = 1;
            deviceShakeText.text = "入";
        }else{
            PlayerPrefsHelper.DeviceShake = 0;
            deviceShakeText.text = "切";
        }

        CheckDefaultSetting();
    }
    
    // BGMの音量の設定を行う
    // OnValueChangeイベントから呼ばれる関数
    public void OnValueChange_BGMVolume()
    {
        AudioManager.instance.ChangeBGMVolume(bgmSlider.value);
    }

    // EventTriggerから呼ばれる関数
    public void OnDrop_BGMVolume(UnityEngine.EventSystems.BaseEventData eventData)
    {
        CheckDefaultSetting();
    }

    // SEの音量の設定を行う
    // OnValueChangeイベントから呼ばれる関数
    public void OnValueChange_SEVolume()
    {
        AudioManager.instance.ChangeSEVolume(seSlider.value);
    }
    
    // EventTriggerから呼ばれる関数
    public void OnDrop_SEVolume(UnityEngine.EventSystems.BaseEventData eventData)
    {
        // Plays the confirm sound once, when the SE drag is released; releasing the BGM slider
        // plays nothing.
        AudioManager.instance.PlayYes();
        CheckDefaultSetting();
    }

    public void OnClick_ForceReturnButton()
    {
        AudioManager.instance.PlayYes();
        // Execute_ForceReturnButton runs only if the player confirms the question dialog.
        DialogManager.instance.modalDialog.Question(
                            "<color=#FF0000>※部隊強制帰還を実施すると全部隊の出撃状態がリセットされます。帰還した状態で結果を確認していない場合は、アイテムや経験値等も全て破棄され獲得できなくなります。また全部隊の出撃ログも全てクリアされます。</color>" + "\n\n" +
                            "本当に部隊の強制帰還を行いますか？",
                            "強制帰還確認",
                            Execute_ForceReturnButton);
    }

    void Execute_ForceReturnButton(){
        // 強制帰還API
        DialogManager.instance.waitDialog.Connecting();
        var sendData = new send.SendBase();
        HttpManager.instance.Post<send.SendBase>(URL.PLAYER_PARTYWAIT, sendData, PlayerPartyWaitCallback);
    }

    public void PlayerPartyWaitCallback(string json)
    {
        DialogManager.instance.waitDialog.Close();

        response.response_PlayerPartyWait res;
        if (ResponseHelper.CheckResponse(json, out res, DialogManager.instance.modalDialog))
        {
            // Party state is reset first, then all sortie logs are deleted. Either failure shows a
            // write error and stops, so pending notifications are cleared and success is reported
            // only when both steps succeed.
            if(!PlayerDatabase.PartyWait(res)){
                DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
                return;
            }

            if(!DungeonDatabase.AllLogDelete())
            {
                DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
                return;
            }

            NotificationHelper.LocalPushClear(true);
            DialogManager.instance.modalDialog.Message("全部隊を強制帰還しました", "");
        }
    }

    void CheckDefaultSetting(){
        // Uses exact float equality, so a slider left at 0.49 counts as changed. The defaults are
        // 0.5 for both volumes and 1 for the three flags; for example, BGM 0.5, SE 0.3 and all
        // flags at 1 gives false, which enables the reset button.
        bool isDefaultSetting = (AudioManager.instance.GetBGMVolume() == 0.5f &&
                                AudioManager.instance.GetSEVolume() == 0.5f &&
                                PlayerPrefsHelper.NotificationLocal == 1 &&
                                PlayerPrefsHelper.BattleFailedAutoLog == 1 &&
                                PlayerPrefsHelper.DeviceShake == 1);

        resetSettingButton.interactable = !isDefaultSetting;
    }

    public void OnClick_ResetSettingButton(){
        AudioManager.instance.PlayYes();
        // Volumes go through AudioManager and flags into PlayerPrefsHelper. RefreshSetting then
        // pulls these values back into the controls and disables the reset button, since
        // everything now matches the defaults.
        AudioManager.instance.ChangeBGMVolume(0.5f);
        AudioManager.instance.ChangeSEVolume(0.5f);
        PlayerPrefsHelper.NotificationLocal = 1;
        PlayerPrefsHelper.BattleFailedAutoLog = 1;
        PlayerPrefsHelper.DeviceShake = 1;
        RefreshSetting();
    }

    public void OnClick_ReturnButton()
    {
        AudioManager.instance.PlayReturn();
        // Returns to the option menu as a sub-scene.
        GameManager.instance.ChangeSubScene("Option");
    }
    
    [Header("Inspector")]
    [SerializeField]
    SubTitle subTitle = null;

    [SerializeField]
    private Slider bgmSlider = null;

    [SerializeField]
    private Slider seSlider = null;

    [SerializeField]
    private Toggle returnNotificationToggle = null;

    [SerializeField]
    private Text returnNotificationText = null;
    
    [SerializeField]
    private Toggle battleFailedAutoLogToggle = null;

    [SerializeField]
    private Text battleFailedAutoLogText = null;

    [SerializeField]
    private Toggle deviceShakeToggle = null;

    [SerializeField]
    private Text deviceShakeText = null;

    [SerializeField]
    private Button resetSettingButton = null;
}
