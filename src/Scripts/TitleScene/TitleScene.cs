/*
 * Runs the title screen. On Start it plays the title music, shows the version and asks the server
 * for access URLs, retrying through the error dialog until the request succeeds. The start button
 * either opens the terms panel for a device without a login ID or posts a login. LoginCallback
 * stores the session cookies, token, master-data keys and player data, then starts CheckCaches.
 * CheckCaches and the chain of OnComplete methods scan the asset bundle cache and reload a fixed
 * list of cached bundles one after another, each step passing the next as its callback.
 * FinishOnMemory ends the chain by choosing the Start, TutorialSlide or Loading scene.
 */
using response;
using send;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using util;

/// <summary>
/// タイトルシーン.
/// </summary>
public class TitleScene : MonoBehaviour
{
    /// <summary>
    /// Number of asset bundle cache checks CheckCaches makes before it yields a frame.
    /// </summary>
    private const int ACTION_PER_FRAME = 50;

    [SerializeField]
    private AudioClip title;

    #region Inspector
    [Header("Inspector")]
    [SerializeField]
    private Text versionText;

    [SerializeField]
    private GameObject changeOverButton;
    #endregion Inspector

    #region Panel
    [Header("Panel")]
    [SerializeField]
    private TitleChangeOverNoticePanel changeOverNoticePanel;
    [SerializeField]
    private TitlePlayerSystemPanel playerSystemPanel;
    [SerializeField]
    private TitleCheckTermsPanel checkTermsPanel;

    [SerializeField]
    private Dialog.WebViewDialog webViewDialog;
    #endregion Panel

    #region Prefabs
    [Header("Prefabs")]
    [SerializeField]
    private AssetBundleLoader assetBundleLoader;
    #endregion Prefabs

    /// <summary>
    /// Set by CheckCaches when any bundle listed in the master is not in the cache. FinishOnMemory
    /// then sends the player to the Loading scene.
    /// </summary>
    private bool isLoadAssetBundle;

    /// <summary>
    /// Set by the test key combination on the start button. Nothing here clears it, so once set it
    /// makes FinishOnMemory open TutorialSlide instead of Start.
    /// </summary>
    private bool isTutorial;

    /// <summary>
    /// 起動.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 30;
        Input.multiTouchEnabled = false;

        GameManager.instance.InitMenuScene();
    }

    #region Start
    /// <summary>
    /// 開始.
    /// </summary>
    void Start()
    {
        AudioManager.instance.DisposeWWW();
        AudioManager.instance.PlayBGM(title);

        MenuManager.instance.HideBar();

        GameManager.instance.isSeasonChange = false;

        versionText.text = "Ver." + Device.ApplicationVersion;

        NavigatorDatabase.Clear();

        // デバッグビルド以外ならデバッグログを出しません
        if (Debug.isDebugBuild)
        { 
            Debug.Log("Debug Mode");          
        }
        else
        {
            // Plain Debug.Log messages are filtered out, so the log calls in this class print only
            // in debug builds.
            Debug.logger.filterLogType = LogType.Assert;
        }

        ConnectAccessUrlGet();
    }

    /// <summary>
    /// 接続先URL取得
    /// </summary>
    private void ConnectAccessUrlGet()
    {
        DialogManager.instance.waitDialog.Connecting();

        // 送信データ作成
        SendBase sendData = new SendBase();

        // The reply arrives in AccessUrlGetcallback, and the wait dialog opened above stays up
        // until then.
        HttpManager.instance.Post<SendBase>(URL.ACCESSURL_GET, sendData, AccessUrlGetcallback);
    }

    private void AccessUrlGetcallback(string json)
    {
        DialogManager.instance.waitDialog.Close();

        // レスポンスチェック
        response_AccessUrlGet res;
        // OnErrorDialog is handed to the error dialog and repeats the request, so the title keeps
        // asking until the server answers.
        if (!ResponseHelper.CheckResponse(json, out res, DialogManager.instance.modalDialog, false, true, OnErrorDialog))
        {
            return;
        }

        URL.SetUrl(res.access_url);

        // The change-over button is shown only when the server reports the feature as enabled.
        GameManager.IsEnabledChangeOver = res.access_url.is_enabled_changeover;
        changeOverButton.SetActive(GameManager.IsEnabledChangeOver);

        // 初回起動
        if (string.IsNullOrEmpty(Device.LoginId))
        {
            // An empty login ID marks a device that has never logged in, and that case is sent to
            // analytics as the first step.
            AnalyticsHelper.Abandonment("action1_init");
        }
    }

    private void OnErrorDialog(int button)
    {
        // The button index is ignored, so any answer to the dialog re-sends the access URL
        // request.
        ConnectAccessUrlGet();
    }

    /// <summary>
    /// はじめからボタンがクリックされたとき.
    /// </summary>
    public void OnClick_StartButton() {

        AudioManager.instance.PlaySE("se_0003", 0.0f);

        // テスト用チュートリアル選択フラグ
        if (Input.GetKey(KeyCode.LeftShift) ||
            Input.GetKey(KeyCode.RightShift) &&
            (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
        { 
            isTutorial = true;
        }

        // ログインの識別IDが未設定ならば注意書き表示
        if (string.IsNullOrEmpty(Device.LoginId))
        {
            // A device without a login ID has not registered yet, so it sees the terms panel,
            // whose yes button leads to TutorialSlide.
            checkTermsPanel.Open();
        }
        else
        {
            DialogManager.instance.waitDialog.Connecting();

            // 送信データ作成
            SendBase sendData = new SendBase();

            // LoginCallback handles the reply, and the wait dialog stays open until it does.
            HttpManager.instance.Post<SendBase>( URL.PLAYER_LOGIN , sendData , LoginCallback );
        }
    }

    /// <summary>
    /// 注意書きパネルで「はい」の時.
    /// </summary>
    public void OnClick_TermsYes()
    {
        AudioManager.instance.PlayYes();

        GameManager.instance.ChangeScene("TutorialSlide", false);
    }
    #endregion Start

    #region Login
    private void LoginCallback(string json)
    {
        Debug.Log(json);

        // レスポンスチェック
        response_PlayerLogin res;

        // On a failed check only the wait dialog is closed. Unlike the access URL request, no
        // retry callback is given.
        if(!ResponseHelper.CheckResponse( json , out res , DialogManager.instance.modalDialog , false , true , null ))
        {
            DialogManager.instance.waitDialog.Close();
            return;
        }

        Device.SetCookie("PHPSESSID", res.session_data.session_id);
        Device.SetCookie("ValidateUniqId", res.session_data.ValidateUniqId );

        Device.Token = res.login_result.token;

        // 複数端末に切り替わっているかもしれないので最新バージョンは渡す
        GameManager.instance.mstList.Clear();
        GameManager.instance.latestVersion = res.login_result.mst_version;
        foreach(string key in res.login_result.mst_key)
        {
            GameManager.instance.mstList.Add(key);
        }

        // 取得したデータをローカルストレージへ書き込む
        if (!PlayerDatabase.Login( res.login_result ))
        {
            DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, false, null);
            return;
        }

        // タイムリミットの「分」を取得
        GameManager.instance.SetTimelimit_dungeon_minutes(int.Parse(res.login_result.timelimit_dungeon_minutes));

        // 前回ログイン日時からの経過を取得
        DateTime tmpDatetime = DateTime.Parse(res.login_result.current_datetime);
        // This span is taken before the bonus block may overwrite LastLoginDatetime, so it runs
        // from the previously stored login to the server's current time. A gap of a day and a half
        // gives returnDays 1.5. DateTime.Parse throws if the stored value cannot be parsed as a
        // date.
        TimeSpan tmpSpan = tmpDatetime - DateTime.Parse( PlayerPrefsHelper.LastLoginDatetime );

        // 連続ログインボーナス
        if (res.login_result.continue_login_bonus != null)
        {
            if (res.login_result.continue_login_bonus.next != null)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("その日はじめてのログイン");
                }

                // The stored bonus JSON, day count and LastLoginDatetime change only when the
                // day's bonus has a reward.
                if (res.login_result.continue_login_bonus.HasReward)
                {
                    PlayerPrefsHelper.IsContinuationBonus = true;
                    PlayerPrefsHelper.ContinuationBonusJSON = json;
                    PlayerPrefsHelper.TotalContinueDays = res.login_result.continue_login_bonus.today.continue_days;
                    PlayerPrefsHelper.LastLoginDatetime = res.login_result.current_datetime;
                }
            }
        }

        GameManager.instance.returnDays = tmpSpan.TotalDays;        // 日数差を取得
        // This reads TotalContinueDays after any update above. It reflects today's count when a
        // reward was given, and the previously stored count otherwise.
        GameManager.instance.NavigatorWordsType = PlayerPrefsHelper.TotalContinueDays;

        CommonFunction.CheckBeginnerLocalNotification();

        // サーバから受け取ったフラグを保持
        GameManager.instance.kishin_disabled_flg = res.login_result.kishin_disabled_flg;
        GameManager.instance.beginner_campaign_end_time = res.login_result.beginner_campaign_end_time;

        StartCoroutine(CheckCaches());
    }
    #endregion Login

    #region 読み込みより前にキャッシュを確認して少し処理を軽くする
    /// <summary>
    /// キャッシュの確認.
    /// </summary>
    private IEnumerator CheckCaches()
    {
        // Cache expiry is given in seconds: 60·60·24·14 = 1,209,600, or 14 days. Debug builds use
        // 259,200, or 3 days.
        Caching.expirationDelay = 60 * 60 * 24 * 14;

        if (Debug.isDebugBuild)
        {
            Caching.expirationDelay = 60 * 60 * 24 * 3;
        }

        float keepTime = Time.time;
        this.isLoadAssetBundle = false;

        // The scan runs only when the login returned no master keys. With keys, FinishOnMemory
        // goes to Loading regardless of the cache.
        if (GameManager.instance.mstList.Count == 0)
        {
            // Caching queries wait until the cache reports ready, polling with
            // def.Time.WAIT_FOR_SECOND_0_5 between checks.
            while (!Caching.ready)
            {
                yield return def.Time.WAIT_FOR_SECOND_0_5;
            }

            if (Debug.isDebugBuild)
            {
                Debug.Log("Caching.ready: " + string.Format("{0:f2}", Time.time - keepTime) + " 秒");
            }

            keepTime = Time.time;
            mst.mst_AssetBundle[] mstAssetBundles = AssetBundleDatabase.GetMaster();
            for (int i = 0; i < mstAssetBundles.Length; i++)
            {
                mst.mst_AssetBundle mab = mstAssetBundles[i];
                string url = URL.GetAssetBundlePath + mab.name + ".unity3d";
                // A missing version only raises isLoadAssetBundle. A cached version is marked as
                // used, which refreshes its timestamp so it is not expired.
                if (!Caching.IsVersionCached(url, mab.Hash))
                {
                    this.isLoadAssetBundle = true;
                }
                else
                {
                    Caching.MarkAsUsed(url, mab.Hash);
                }

                // The loop yields after indexes 49, 99, 149 and so on, so 50 bundles are checked
                // per frame. For example, 120 bundles take three frames.
                if (i % ACTION_PER_FRAME == (ACTION_PER_FRAME - 1))
                {
                    yield return null;
                }
            }

            if (Debug.isDebugBuild)
            {
                Debug.Log("AssetBundle総チェック: " + string.Format("{0:f2}", Time.time - keepTime) + " 秒, " + this.isLoadAssetBundle);
            }

            // Each step of the chain below looks up one fixed bundle. If the bundle is absent from
            // the master or not cached, the step skips to the next one. Otherwise it loads the
            // bundle through a fresh AssetBundleLoader child, whose completion calls the next
            // step.
            StartCharaIcon();
        }
        else
        {
            FinishOnMemory();
        }
    }

    private void StartCharaIcon()
    {
        mst.mst_AssetBundle mstAssetBundle = AssetBundleDatabase.GetMstAssetBundle("chara/icon/chara_icon");
        if (mstAssetBundle == null)
        {
            OnCompleteCharaIcon();
            return;
        }
        string url = URL.GetAssetBundlePath + mstAssetBundle.name + ".unity3d";
        // An uncached bundle is skipped here rather than loaded.
        if (!Caching.IsVersionCached(url, mstAssetBundle.Hash))
        {
            OnCompleteCharaIcon();
            return;
        }

        AssetBundleLoader loader = ExtensionTransform.InstantiateChild<AssetBundleLoader>(this.transform, this.assetBundleLoader.gameObject);
        loader.Setup(mstAssetBundle, OnCompleteCharaIcon);
    }

    /// <summary>
    /// The message parameter has a default, so each step can be called directly as well as passed
    /// as a loader callback. The chain runs in this order: character icons, icons, supply,
    /// battlefield top, battlefield list.
    /// </summary>
    private void OnCompleteCharaIcon(string message = "")
    {
        mst.mst_AssetBundle mstAssetBundle = AssetBundleDatabase.GetMstAssetBundle("icon/icon");
        if (mstAssetBundle == null)
        {
            OnCompleteIcon();
            return;
        }

        string url = URL.GetAssetBundlePath + mstAssetBundle.name + ".unity3d";
        if (!Caching.IsVersionCached(url, mstAssetBundle.Hash))
        {
            OnCompleteIcon();
            return;
        }

        AssetBundleLoader loader = ExtensionTransform.InstantiateChild<AssetBundleLoader>(this.transform, this.assetBundleLoader.gameObject);
        loader.Setup(mstAssetBundle, OnCompleteIcon);
    }

    private void OnCompleteIcon(string message = "")
    {
        mst.mst_AssetBundle mstAssetBundle = AssetBundleDatabase.GetMstAssetBundle("supply/supply");
        if (mstAssetBundle == null)
        {
            OnCompleteSupplyIcon();
            return;
        }

        string url = URL.GetAssetBundlePath + mstAssetBundle.name + ".unity3d";
        if (!Caching.IsVersionCached(url, mstAssetBundle.Hash))
        {
            OnCompleteSupplyIcon();
            return;
        }

        AssetBundleLoader loader = ExtensionTransform.InstantiateChild<AssetBundleLoader>(this.transform, this.assetBundleLoader.gameObject);
        loader.Setup(mstAssetBundle, OnCompleteSupplyIcon);
    }

    private void OnCompleteSupplyIcon(string message = "")
    {
        mst.mst_AssetBundle mstAssetBundle = AssetBundleDatabase.GetMstAssetBundle("battlefield/top/battlefield_top");
        if (mstAssetBundle == null)
        {
            OnCompleteBattleFieldTop();
            return;
        }

        string url = URL.GetAssetBundlePath + mstAssetBundle.name + ".unity3d";
        if (!Caching.IsVersionCached(url, mstAssetBundle.Hash))
        {
            OnCompleteBattleFieldTop();
            return;
        }

        AssetBundleLoader loader = ExtensionTransform.InstantiateChild<AssetBundleLoader>(this.transform, this.assetBundleLoader.gameObject);
        loader.Setup(mstAssetBundle, OnCompleteBattleFieldTop);
    }

    private void OnCompleteBattleFieldTop(string message = "")
    {
        mst.mst_AssetBundle mstAssetBundle = AssetBundleDatabase.GetMstAssetBundle("battlefield/list/battlefield_list");
        if (mstAssetBundle == null)
        {
            OnCompleteBattleFieldList();
            return;
        }

        string url = URL.GetAssetBundlePath + mstAssetBundle.name + ".unity3d";
        if (!Caching.IsVersionCached(url, mstAssetBundle.Hash))
        {
            OnCompleteBattleFieldList();
            return;
        }

        AssetBundleLoader loader = ExtensionTransform.InstantiateChild<AssetBundleLoader>(this.transform, this.assetBundleLoader.gameObject);
        loader.Setup(mstAssetBundle, OnCompleteBattleFieldList);
    }

    private void OnCompleteBattleFieldList(string message = "")
    {
        FinishOnMemory();
    }

    private void FinishOnMemory()
    {
        DialogManager.instance.waitDialog.Close();

        // マスタデータが更新されているかもしれない
        // 起動時に前回予定してたアセットバンドルのダウンロードがまだの場合もタイトルへ
        // PlayerSyncデータベースが更新されている場合も、メモリ上のデータとディスク上のデータにズレを確認する
        if (GameManager.instance.mstList.Count == 0 && !isLoadAssetBundle && !PlayerPrefsHelper.IsPlayerDataSync)
        {
            Debug.Log("not mst update");

            // チュートリアル選択中ならチュートリアルから開始
            if (isTutorial)
            { 
                GameManager.instance.ChangeScene("TutorialSlide", false);
            }
            else
            {
                GameManager.instance.ChangeScene("Start", false);
            }
        }
        else
        {
            Debug.Log("exist mst or assetbundle update or DataSync");
            GameManager.instance.ChangeScene("Loading", false);
        }
    }
    #endregion 読み込みより前にキャッシュを確認して少し処理を軽くする

    #region その他ボタン類
    /// <summary>
    /// ChangeOverボタンがクリックされたとき.
    /// </summary>
    public void OnClick_ChangeOverButton()
    {
        AudioManager.instance.PlayYes();

        changeOverNoticePanel.Open();
    }

    /// <summary>
    /// プレイヤー制度ボタンがクリックされたとき.
    /// </summary>
    public void OnClick_PlayerSystemButton()
    {
        AudioManager.instance.PlayYes();

        playerSystemPanel.Open();
    }

    /// <summary>
    /// お問い合わせボタンがクリックされたとき.
    /// </summary>
    public void OnClick_ContactButton()
    {
        AudioManager.instance.PlayYes();

        // The contact page opens inside the app's web view dialog. The site button below instead
        // hands its URL to the system browser through Application.OpenURL.
        webViewDialog.Open(URL.SUPPORT);
    }

    /// <summary>
    /// 公式サイトボタンがクリックされたとき.
    /// </summary>
    public void OnClick_SiteButton()
    {
        AudioManager.instance.PlayYes();

        Application.OpenURL(URL.siteUrl);
    }
    #endregion その他ボタン類
}
