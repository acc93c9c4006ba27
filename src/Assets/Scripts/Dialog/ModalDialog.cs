/*
 * Provides a single reusable pop-up that Message, Question, ErrorMessage, Retry and ReLogin
 * reconfigure before each showing. Each of them sets the close callback, header, message and
 * footer, rewires DialogButton, then calls Open to scale the frame in. Closing plays a scale-out
 * tween; when it finishes, the dialog hides itself and calls the stored callback with 0. Listeners
 * are removed before new ones are added, so wiring from an earlier showing does not carry over.
 * Start builds the close tween hash, so Close depends on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

namespace Dialog {

  public class ModalDialog : MonoBehaviour {

    [SerializeField] private GameObject frame = null;
    [SerializeField] private GameObject Header = null;
    [SerializeField] private GameObject Footer = null;

    [SerializeField] private Image TitleIcon = null;
    [SerializeField] private Text TitleText = null;
    [SerializeField] private Text MessageText = null;

    [SerializeField] private Button YesButton = null;
    [SerializeField] private Button NoButton = null;

    [SerializeField] private Button DialogButton = null;

    [SerializeField] private Sprite TitleIconSpriteMessage = null;
    [SerializeField] private Sprite TitleIconSpriteQuestion = null;
    [SerializeField] private Sprite TitleIconSpriteError = null;

    /// <summary>
    /// Built once in Start and reused for every close tween.
    /// </summary>
    private Hashtable closeAnimeHash = null;
    private System.Action<int> closeCallback = null;
    /// <summary>
    /// Blocks repeated taps on OnClick_Close while the close tween runs. Open resets it.
    /// </summary>
    private bool isClickLock = false;

    /// <summary>
    /// ErrorTitle and ErrorText are indexed by the ErrorType value, and index 3 is the fallback for
    /// undefined values. Both arrays must keep the same order and at least four entries.
    /// </summary>
    private string[] ErrorTitle = { "通信エラー", "データ読み込みエラー", "データ書き込みエラー", "エラー" };
    private string[] ErrorText = { "通信環境の良い所で"+ System.Environment.NewLine +"プレイしてください", "データの同期をしてください", "データの同期をしてください", "エラー"};

    // Use this for initialization
    void Start () {

      // Resets the transform so the dialog sits at its parent's origin at full scale.
      this.gameObject.transform.localScale = Vector3.one;
      this.gameObject.transform.localPosition = Vector3.zero;

      closeAnimeHash = iTween.Hash(
        "x", 0,
        "y", 0,
        "time", 0.14f,
        "oncompletetarget", this.gameObject,
        "oncomplete", "OnCompleteClose"
      );
    }

    public void Open() {

      this.gameObject.SetActive(true);
      isClickLock = false;
      // The frame starts almost invisible. Any running tween is stopped first so an unfinished
      // open or close does not fight the new scale-in.
      frame.transform.localScale = new Vector3(0.01f, 0.01f);
      iTween.Stop(frame);
      iTween.ScaleTo(frame, def.GameSystem.OPEN_ANIME_HASH);
    }
    public void OnClick_Close() {

      // While the lock is set, further taps do nothing, including the sound.
      if (isClickLock) return;

      isClickLock = true;

      util.MonoSingleton<AudioManager>.instance.PlayReturn();

      Close();
    }
    public void Close() {

      HideBrowserButton();

      iTween.Stop(frame);
      // When the tween ends, iTween calls OnCompleteClose on this object, as named in the hash's
      // oncomplete entries.
      iTween.ScaleTo(frame, this.closeAnimeHash);
    }
    private void OnCompleteClose() {

      this.gameObject.SetActive(false);

      if (closeCallback != null) {
        // The callback always receives 0 from here.
        closeCallback(0);
      }
    }

    private void SetHeader(string title, DialogType type) {

      // An empty title hides the whole header. Otherwise the icon is shown only for the Message,
      // Question and Error types.
      if (string.IsNullOrEmpty(title)) {
        Header.SetActive(false);
      } else {
        TitleText.text = title;
        Header.SetActive(true);

        TitleIcon.gameObject.SetActive(true);

        switch (type) {

          case DialogType.Message:
            TitleIcon.sprite = this.TitleIconSpriteMessage;
            break;
          case DialogType.Question:
            TitleIcon.sprite = this.TitleIconSpriteQuestion;
            break;
          case DialogType.Error:
            TitleIcon.sprite = this.TitleIconSpriteError;
            break;
          default:
          case DialogType.Connecting:
          case DialogType.Loading:
          case DialogType.Blocking:
          case DialogType.None:

            TitleIcon.gameObject.SetActive(false);
            break;
        }
      }
    }
    private void SetMessage(string message, bool toTitle = false) {

      if (string.IsNullOrEmpty(message)) {
        MessageText.gameObject.SetActive(false);
      }
      else {
        MessageText.gameObject.SetActive(true);

        if (toTitle) {
          // With toTitle, a blank line and a note about returning to the title screen are
          // appended.
          MessageText.text = message + System.Environment.NewLine + System.Environment.NewLine + "タップでタイトル画面に戻ります";
        } else {
          MessageText.text = message;
        }
      }
    }
    /// <summary>
    /// A null yesEvent hides the footer. Otherwise Yes closes the dialog and then runs yesEvent,
    /// and No goes through OnClick_Close.
    /// </summary>
    private void SetFooter(UnityAction yesEvent) {

      if (yesEvent == null) {
        Footer.SetActive(false);
      } else {

        Footer.SetActive(true);

        YesButton.onClick.RemoveAllListeners();
        NoButton.onClick.RemoveAllListeners();

        YesButton.onClick.AddListener(Close);
        YesButton.onClick.AddListener(yesEvent);
        NoButton.onClick.AddListener(OnClick_Close);
      }
    }


    public void Message(string message, string title = "", System.Action<int> closeCallback = null) {

      this.closeCallback = closeCallback;

      SetHeader(title, DialogType.Message);
      SetMessage(message);
      SetFooter(null);

      DialogButton.onClick.RemoveAllListeners();
      DialogButton.onClick.AddListener(OnClick_Close);

      Open();
    }
    public void Question(string message, string title, UnityAction yesEvent, System.Action<int> closeCallback = null) {

      this.closeCallback = closeCallback;

      SetHeader(title, DialogType.Question);
      SetMessage(message);

      // A null yesEvent is replaced with Close, so the footer still appears and Yes just closes.
      if (yesEvent == null) {
        yesEvent = this.Close;
      }
      SetFooter(yesEvent);

      // DialogButton gets no listener here, so a question is answered only through the footer
      // buttons.
      DialogButton.onClick.RemoveAllListeners();

      Open();
    }
    public void ErrorMessage(string message, string title = "", bool toTitle = false, System.Action<int> closeCallback = null) {

      this.closeCallback = closeCallback;

      SetHeader(title, DialogType.Error);
      SetMessage(message, toTitle);
      SetFooter(null);

      DialogButton.onClick.RemoveAllListeners();

      // With toTitle, a tap goes to the title screen instead of only closing.
      if (!toTitle) {
        DialogButton.onClick.AddListener(OnClick_Close);
      } else {
        DialogButton.onClick.AddListener(OnClick_DialogToTitle);
      }

      Open();
    }
    public void ErrorMessage(ErrorType errorType, bool toTitle = false, System.Action<int> closeCallback = null) {

      this.closeCallback = closeCallback;

      string title = string.Empty;
      string message = string.Empty;

      // A value outside the enum, such as an integer cast to ErrorType, uses index 3.
      if (System.Enum.IsDefined(typeof(ErrorType), errorType)) {

        title = ErrorTitle[(int)errorType];
        message = ErrorText[(int)errorType];

      }else{

        title = ErrorTitle[3];
        message = ErrorText[3];
      }

      SetHeader(title, DialogType.Error);
      SetMessage(message, toTitle);
      SetFooter(null);

      DialogButton.onClick.RemoveAllListeners();

      if (!toTitle) {
        // Close is called directly here, so the tap plays no sound and does not set the click
        // lock.
        DialogButton.onClick.AddListener(Close);
      } else {
        DialogButton.onClick.AddListener(OnClick_DialogToTitle);
      }

      Open();
    }

    public void Retry(string message, string title, UnityAction retryEvent) {

      // No close callback is kept. The retry event is added after Close, so it runs once the close
      // tween has started.
      this.closeCallback = null;

      SetHeader(title, DialogType.Message);
      SetMessage(message);
      SetFooter(null);

      DialogButton.onClick.RemoveAllListeners();
      DialogButton.onClick.AddListener(Close);
      DialogButton.onClick.AddListener(retryEvent);

      Open();
    }

    public void ReLogin() {

      this.closeCallback = null;

      // Fixed texts; the only way out is a tap that returns to the title screen.
      SetHeader("日付が変わりました", DialogType.Error);
      SetMessage("タイトル画面に戻ります");
      SetFooter(null);

      DialogButton.onClick.RemoveAllListeners();
      DialogButton.onClick.AddListener(OnClick_DialogToTitle);

      Open();
    }

    public void OnClick_DialogToTitle() {


      // The subscene change is requested right after the close tween starts, without waiting for
      // it to finish.
      Close();

      util.MonoSingleton<GameManager>.instance.ChangeSubScene("Title");

      return;
    }

    public void HideBrowserButton() {

      // The browser button is optional. If the child is missing, both browser-button methods do
      // nothing.
      var m = this.gameObject.transform.FindChild("Frame/BrowserButton");

      if (m == null) return;

      // Text and listeners are cleared so a later showing cannot reuse an old URL.
      m.GetComponent<Text>().text = string.Empty;

      m.GetComponent<Button>().onClick.RemoveAllListeners();

      m.gameObject.SetActive(false);
    }
    public void ShowBrowserButton(string caption, string url) {

      var m = this.gameObject.transform.FindChild("Frame/BrowserButton");

      if (m == null) return;

      m.gameObject.SetActive(true);

      m.GetComponent<Text>().text = caption;

      var b = m.GetComponent<Button>();

      b.onClick.RemoveAllListeners();
      // The lambda captures url, so the button opens the URL it was shown with.
      b.onClick.AddListener(()=> {
        Application.OpenURL(url);
      });
    }
  }
}
