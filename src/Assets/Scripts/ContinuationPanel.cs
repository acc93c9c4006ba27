/*
 * Shows one login-bonus card. SetInformation fills the texts, stores a callback and starts a
 * coroutine that downloads the card image. The start button plays a sound and then runs the stored
 * callback. The two overloads differ only in whether the second text is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ContinuationPanel : MonoBehaviour {

  // ================================================================================
  // Inspectors
  // ================================================================================
  [Header("Inspectors")]
  [SerializeField] private Image image = null;
  [SerializeField] private Text message = null;
  [SerializeField] private Text message2 = null;
  /// <summary>
  /// Each SetInformation call replaces this callback, and OnClick_StratButton runs it.
  /// </summary>
  private System.Action callback = null;


  // ================================================================================
  // UnityEngine
  // ================================================================================
  void Start () {
	
	}

  public void SetInformation(string message, string image_name, System.Action callback) {

    // The object is activated before StartCoroutine, because Unity cannot start a coroutine on an
    // inactive object.
    this.gameObject.SetActive(true);
    this.message.text = message;
    this.callback = callback;

    StartCoroutine(SetImage(image_name));
  }
  public void SetInformation(string message, string message2, string image_name, System.Action callback) {

    this.gameObject.SetActive(true);
    this.message.text = message;
    this.message2.text = message2;
    this.callback = callback;

    StartCoroutine(SetImage(image_name));
  }
  private IEnumerator SetImage(string image_name) {


    string path = URL.GetContinueImagePath(image_name);

    // Every path through the body ends in break, so the download is tried once. On an error, a
    // null texture or a red-question-mark texture, the image is left as it was.
    while (true) {

      using (WWW www = new WWW(path)) {

        yield return www;

        if (www.error != null) {
          break;
        }

        if (www.texture == null) {
          break;
        }

        if (www.texture.IsRedQuestionMark()) {
          break;
        }

        // The sprite covers the whole texture, with its pivot at the centre and 100 pixels per
        // unit.
        var sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100);

        image.enabled = true;
        image.sprite = sprite;

        break;
      }
    }

    // The busy flag is cleared whether or not the image loaded.
    util.MonoSingleton<GameManager>.instance.isChangeSceneBusy = false;
  }

  public void OnClick_StratButton() {

    util.MonoSingleton<AudioManager>.instance.PlayYes();

    if(callback != null) {

      callback();
    }
  }
}
