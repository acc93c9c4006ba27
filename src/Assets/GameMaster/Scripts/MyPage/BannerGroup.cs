/*
 * Rotates information banners on the my page. SetInformation keeps the entries, dropping the
 * beginner-campaign entry unless the campaign still applies. ShowNext takes the next entry in a
 * loop, using a cached sprite or spawning a BannerLoader that calls OnLoadComplete. The first
 * banner is set directly. Later banners go to bannerNext and play a transition animation; its end
 * calls OnAnimationEnd, which moves the sprite to the main image and starts the wait before the
 * next banner. Rotation runs only with more than one entry, and the animation position is saved on
 * disable and restored on enable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using util;
using Dialog;
using def;

namespace MyPage
{
  public class BannerGroup : MonoBehaviour
  {
    private const string BEGINNER_CAMPAIGN = "beginner_campaign";

    [Header("Inspectors")]
    [SerializeField]
    private Image banner;

    [SerializeField]
    private Image bannerNext;

    [SerializeField]
    private Animation bannerAnimation;

    [SerializeField]
    private WebViewDialog webViewDialog;

    [SerializeField]
    private ClickCallback clickCallback;

    [SerializeField]
    private Text remainingText;


    [Header("Prefabs")]
    [SerializeField]
    private BannerLoader bannerLoader;

    private bool isInit;


    private List<response.mst_Information> mstInformations = new List<response.mst_Information>();

    private response.mst_Information currentMstInformation;

    /// <summary>
    /// Starts at -1 so the first ShowNext shows index 0; with three entries, it runs 0, 1, 2, 0.
    /// </summary>
    private int showIndex = -1;

    private Sprite currentSprite;

    /// <summary>
    /// Normalized animation time saved by OnDisable; 0 means no transition is to be resumed.
    /// </summary>
    private float resumeTime;

    private void Start()
    {
      clickCallback.SetCallback(OnClickBanner);

    }

    private void OnEnable()
    {
      // With one banner or none, there is nothing to rotate.
      if (mstInformations.Count <= 1) return;

      if (resumeTime > 0)
      {
        bannerAnimation["MyPageBanner"].normalizedTime = resumeTime;
        bannerAnimation.Play();
      }

      StopAllCoroutines();
      StartCoroutine(WaitCoroutin());
    }

    private void OnDisable()
    {
      resumeTime = bannerAnimation["MyPageBanner"].normalizedTime;
      StopAllCoroutines();
    }

    /// <summary>
    /// お知らせ情報、セット
    /// </summary>
    public void SetInformation(response.mst_Information[] mst_information)
    {

      mstInformations.Clear();

      for (int i = 0; i < mst_information.Length; ++i)
      {
        response.mst_Information d = mst_information[i];

        //初心者キャンペーンは対象かどうかをチェックする
        if (d.text.Equals(BEGINNER_CAMPAIGN))
        {
          if (IsBeginnerCampaignTarget())
          {
            mstInformations.Add(d);
          }
        }
        else
        {
          mstInformations.Add(d);
        }
      }

      if (mstInformations.Count == 0) return;

      ShowNext();
    }

    /// <summary>
    /// 次のお知らせバナー表示
    /// </summary> 
    private void ShowNext()
    {
      showIndex++;

      if (showIndex >= mstInformations.Count) showIndex = 0;

      currentMstInformation = mstInformations[showIndex];

      //初心者キャンペーンは対象かどうかをチェックする
      if (currentMstInformation.text.Equals(BEGINNER_CAMPAIGN) && !IsBeginnerCampaignTarget())
      {
        mstInformations.RemoveAt(showIndex);
        ShowNext();
        return;
      }

      string url = URL.GetBannerImagePath(currentMstInformation.banner);
      Sprite sprite = TextureKeeper.GetBanner(url);

      if (sprite != null)
      {
        SetBanner(sprite);
      }
      else
      {
        // On a cache miss, a loader child fetches the image and reports back through
        // OnLoadComplete.
        BannerLoader bl = this.transform.InstantiateChild<BannerLoader>(bannerLoader.gameObject);
        bl.Setup(url, OnLoadComplete);
      }


    }

    /// <summary>
    ///  新規ローディングコールバック
    /// </summary>
    private void OnLoadComplete(string url)
    {
      Sprite sprite = TextureKeeper.GetBanner(url);
      if (sprite != null)
      {
        SetBanner(sprite);
      }
      else
      {
        // A failed load hides the whole banner group.
        gameObject.SetActive(false);//失敗
      }

    }

    /// <summary>
    /// バナーを画面にセットする
    /// </summary>
    private void SetBanner(Sprite s)
    {
      this.currentSprite = s;
      // isInit is false only for the first banner, which is shown without animation.
      if (!isInit)
      {
        banner.sprite = s;
        banner.enabled = s != null;
        CheckBeginnerCampaign();
        if (this.gameObject.activeSelf && mstInformations.Count > 1)
        {
          StopAllCoroutines();
          StartCoroutine(WaitCoroutin());
        }
      }
      else
      {
        bannerNext.sprite = s;
        bannerNext.enabled = s != null;
        // The animation's end must call OnAnimationEnd, which copies currentSprite to the main
        // image.
        bannerAnimation.Play();
      }
      isInit = true;
    }

    /// <summary>
    /// アニメーション終了コールバック
    /// </summary>
    public void OnAnimationEnd()
    {
      resumeTime = 0;
      banner.sprite = currentSprite;
      banner.enabled = currentSprite != null;
      CheckBeginnerCampaign();
      if (this.gameObject.activeSelf && mstInformations.Count > 1)
      {
        StopAllCoroutines();
        StartCoroutine(WaitCoroutin());
      }
    }

    /// <summary>
    /// アニメーション処理終わったあと
    /// </summary>
    private IEnumerator WaitCoroutin()
    {
      // Waits for the two shared waits from def.Time in turn before advancing.
      yield return def.Time.WAIT_FOR_SECOND_1;
      yield return def.Time.WAIT_FOR_SECOND_2;
      ShowNext();
    }

    /// <summary>
    /// バナーをタップした時
    /// </summary>
    public void OnClickBanner()
    {
      // Taps during a transition are ignored, because currentMstInformation already belongs to the
      // incoming banner while the old one is still on screen.
      if (bannerAnimation.isPlaying) return;

      util.MonoSingleton<AudioManager>.instance.PlayYes();

      string url = URL.GetWebViewURL(currentMstInformation.url);
      webViewDialog.Open(url);

    }

    /// <summary>
    /// 初心者キャンペーンが対象がチェックする。 true:対象
    /// </summary>
    private bool IsBeginnerCampaignTarget()
    {
      DateTime endTime;
      // If parsing fails, endTime stays default(DateTime).
      DateTime.TryParse(GameManager.instance.beginner_campaign_end_time, out endTime);
      return GameManager.instance.IsInPeriod(default(DateTime), endTime);
    }

    /// <summary>
    /// 初心者キャンペーン専用の残り時間
    /// </summary>
    private void CheckBeginnerCampaign()
    {
      // The remaining-time text appears only on the campaign banner, and stays empty when the end
      // time cannot be parsed or has already passed.
      bool isActive = currentMstInformation.text.Equals(BEGINNER_CAMPAIGN);
      remainingText.gameObject.SetActive(isActive);
      if (isActive)
      {
        DateTime endTime;
        bool isSuccess = DateTime.TryParse(GameManager.instance.beginner_campaign_end_time, out endTime);
        string hhmm = string.Empty;
        if (isSuccess)
        {
          DateTime now = GameManager.instance.GetCurrentDateTime();
          if ((endTime - now).TotalSeconds > 0)
          {
            hhmm = string.Format("あと {0}", endTime.GetRemainingHHMM(now));
          }
        }
        remainingText.text = hhmm;
      }
    }
  }
}
