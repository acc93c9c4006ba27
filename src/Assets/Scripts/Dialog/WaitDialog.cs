/*
 * Shows one of three waiting overlays. Connecting starts the flag animation and its text at once
 * on a dimmed background. Loading dims the background but waits 1.5 seconds before showing the
 * animation and text. Blocking shows only a transparent background. Close hides the overlay and
 * cancels any pending Loading delay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dialog {
  public class WaitDialog : MonoBehaviour {

    [Header("Inspector")]
    [SerializeField] private FlagAnimation flagAnimation = null;

    [SerializeField] private GameObject connectingText = null;
    [SerializeField] private GameObject loadingText = null;

    [SerializeField] private Image bg = null;

    // Use this for initialization
    void Start () {
      
      this.gameObject.transform.localScale = Vector3.one;
      this.gameObject.transform.localPosition = Vector3.zero;
    }
	
    private void SetBackgroundAlpha(bool isClear) {

      if (isClear) {
        bg.color = Color.clear;
      }else{
        // Half-transparent black dims what lies behind the overlay.
        bg.color = new Color(0f, 0f, 0f, 0.5f);
      }
    }

    public void Connecting() {

      this.gameObject.SetActive(true);

      // With int arguments, Random.Range excludes the maximum, so this picks 0, 1 or 2.
      flagAnimation.SetInfomation(Random.Range(0, 3), 0.1f);
      flagAnimation.AnimationStart();

      connectingText.SetActive(true);
      loadingText.SetActive(false);

      SetBackgroundAlpha(false);
    }
    public void Loading() {

      this.gameObject.SetActive(true);

      flagAnimation.SetDisplay(false);

      SetBackgroundAlpha(false);

      connectingText.SetActive(false);
      loadingText.SetActive(false);

      // Cancelling first makes repeated calls restart the 1.5-second delay instead of queueing
      // several.
      CancelInvoke("WaitLoading");
      Invoke("WaitLoading", 1.5f);
    }
    private void WaitLoading() {

      flagAnimation.SetInfomation(Random.Range(0, 3), 0.1f);
      flagAnimation.AnimationStart();

      loadingText.SetActive(true);
    }

    public void Blocking() {

      this.gameObject.SetActive(true);

      flagAnimation.SetDisplay(false);

      connectingText.SetActive(false);
      loadingText.SetActive(false);

      SetBackgroundAlpha(true);
    }

    public void Close() {

      // Cancelling stops a pending WaitLoading from showing text after the overlay has closed.
      CancelInvoke("WaitLoading");

      this.gameObject.SetActive(false);
    }
  }

}
