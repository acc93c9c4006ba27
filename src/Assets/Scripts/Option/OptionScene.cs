/*
 * Drives the option menu. Start decides which optional buttons appear and initialises the menu
 * scene. The remaining handlers play the confirm sound and then either pass scene changes to
 * GameManager or open the web-view and review dialogs.
 */
using UnityEngine;
using UnityEngine.UI;
using util;

public class OptionScene : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // The debug button is revealed only in development builds; otherwise it keeps its authored
        // state.
        if (Debug.isDebugBuild)
        {
            DebugButon.gameObject.SetActive(true); 
        }

        // Any nonzero RegisterFlag shows the review button.
        if (PlayerPrefsHelper.RegisterFlag != 0)
        {
            ReviewButton.gameObject.SetActive(true);
        }

        // This button is the only one null-checked, and unlike the two above it can also be
        // hidden, following GameManager.IsEnabledChangeOver.
        if (ChangeOverButton != null)
        {
            ChangeOverButton.gameObject.SetActive(GameManager.IsEnabledChangeOver);
        }

        GameManager.instance.InitMenuScene();
    }

    // シーン遷移
    public void ChangeScene(string nextScene)
    {
        AudioManager.instance.PlayYes();
        // Leaving for the debug scene stops the BGM with a zero fade, so the music cuts off at
        // once before the scene changes.
        if(nextScene == "DebugTest"){
            AudioManager.instance.StopBGM(0.0f);
        }

        GameManager.instance.ChangeScene(nextScene);
    }

    public void ChangeSubScene(string nextScene)
    {
        AudioManager.instance.PlayYes();
        GameManager.instance.ChangeSubScene(nextScene);
    }

    public void AdditiveSecne(string nextScene)
    {
        AudioManager.instance.PlayYes();
        GameManager.instance.AdditiveSecne(nextScene);
    }

    public void OnClick_HelpButton()
    {
        AudioManager.instance.PlayYes();
        webViewDialog.Open(URL.HELP);
    }

    public void OnClick_AgreementButton()
    {
        AudioManager.instance.PlayYes();
        webViewDialog.Open(URL.AGREEMENT);
    }

    public void OnClick_PercentageButton()
    {
        AudioManager.instance.PlayYes();
        webViewDialog.Open(URL.PERCENTAGE);
    }

    public void OnClick_ReviewButton()
    {
        AudioManager.instance.PlayYes();
        reviewDialog.Open(Dialog.ReviewType.Option);
    }

    [SerializeField]
    private UnityEngine.UI.Button DebugButon = null;

    [SerializeField]
    private Button ReviewButton = null;

    [SerializeField]
    private Button ChangeOverButton = null;

    // Prefabs
    [Header("Prefab")]
    [SerializeField] Dialog.WebViewDialog webViewDialog = default;
    [SerializeField] Dialog.ReviewDialog reviewDialog = default;

}
