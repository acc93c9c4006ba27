/*
 * Drives the MyPage scene. Start hides the detail and break-up panels, sets up the time-limited
 * battlefield board and calls ReConnect. ReConnect rebuilds the party list, shows a random party
 * leader and posts a MyPage request whose reply sets the quest clear count and the banners. Party
 * buttons pass finished dungeons to ExecPartyReturn, which stores the result through
 * DungeonDatabase and opens the result view. Opening an additive scene hides the canvas, and
 * GameManager's OnSceneResume event shows it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyPage
{
    public class MyAnimationEvent : MonoBehaviour
    {
        [SerializeField] private MyPageResultAnimationPanel resultAnimationPanel;
        
        public void OnAnimationEnd()
        {
            this.resultAnimationPanel.AnimationEnd();
        }
    }
}

/// <summary>
/// マイページ（部隊一覧・部隊詳細・探索結果・お知らせバナー）
/// </summary>
public class MyPageScene : MonoBehaviour
{
    #region Inspectors

    [Header("Inspectors")]
    [SerializeField] private MyPage.MyPageBreakUpPanel breakUpPanel;            // 部隊解散パネル
    [SerializeField] private MyPage.MyPagePartyDetailPanel partyDetailPanel;    // 部隊詳細パネル
    [SerializeField] private MyPage.MyPagePartySelectPanel partySelectPanel;    // 部隊一覧パネル
    [SerializeField] private MyPageResultManager resultManager;                 // 探索結果の表示
    [SerializeField] private MyPage.BannerGroup bannerGroup;                    // お知らせバナー
    [SerializeField] private MyPage.MyPageBoard myPageBoard;                    // 掲示板（時限戦場の残り時間）
    [SerializeField] private common.Navigator navigator;                        // 部隊長
    [SerializeField] private Canvas canvas;                                     // 追加シーンを開いている間は隠す

    #endregion

    #region Implements MonoBehaviours

    private void OnEnable()
    {
        // The check lets the scene be enabled before GameManager exists; adding here and removing
        // in OnDisable keeps one handler per enable.
        if (util.MonoSingleton<GameManager>.instance)
        {
            util.MonoSingleton<GameManager>.instance.OnSceneResume += this.OnSceneResume;
        }
    }

    private void OnDisable()
    {
        if (util.MonoSingleton<GameManager>.instance)
        {
            util.MonoSingleton<GameManager>.instance.OnSceneResume -= this.OnSceneResume;
        }
    }

    private void Start()
    {
        util.MonoSingleton<GameManager>.instance.InitMenuScene();

        // 開始時は部隊一覧だけを表示する
        this.partyDetailPanel.gameObject.SetActive(false);
        this.breakUpPanel.gameObject.SetActive(false);

        // Needs only the locally stored start time, so it does not wait for the server reply.
        this.SetBoard();

        this.ReConnect();
    }

    #endregion

    #region MainRoutines

    /// <summary>
    /// 部隊一覧を作り直し、マイページ情報を取得し直す
    /// </summary>
    public void ReConnect()
    {
        this.partySelectPanel.RefreshParty();
        // false picks a random party's leader, falling back to the beginner guide.
        this.ChangeLeader(false);

        // マイページ情報取得
        util.MonoSingleton<HttpManager>.instance.Post(URL.MYPAGE_GET, new send.SendBase(), this.MypageGetCallback);
    }

    /// <summary>
    /// マイページ情報取得のjsonを受け取った後、お知らせを表示
    /// </summary>
    private void MypageGetCallback(string json)
    {
        response.response_MypageGet rsp;
        // On a failed check the dialog shows the error, and neither the quest count nor the
        // banners change.
        if (!util.ResponseHelper.CheckResponse<response.response_MypageGet>(json, out rsp, util.MonoSingleton<DialogManager>.instance.modalDialog))
        {
            return;
        }

        // クリアできるクエストの数
        util.MonoSingleton<MenuManager>.instance.SetQuestClearCount(rsp.can_clear_quest_count);

        // お知らせバナー
        if (rsp.mst_information != null)
        {
            this.bannerGroup.SetInformation(rsp.mst_information);
        }
    }

    /// <summary>
    /// 時限戦場に挑んでいる間は、終了までの時間を掲示板に出す
    /// </summary>
    private void SetBoard()
    {
        System.DateTime? startDatetime = PlayerDatabase.GetTimelimitDungeonStartDatetime();
        // Stored on GameManager first, because the seconds-left check below and the board's
        // countdown both read it from there.
        util.MonoSingleton<GameManager>.instance.SetTimelimitDungeonStartDateTime(startDatetime);

        if (startDatetime != null && util.MonoSingleton<GameManager>.instance.GetSecondsLeftTimelimitDungeonStartDateTime() > 0)
        {
            this.myPageBoard.SetInformation(Boardtype.TimelimitDungeon);
        }
        else
        {
            this.myPageBoard.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 表示する部隊長を切り替える
    /// </summary>
    /// <param name="isParty">true:選択中の部隊の部隊長 false:いずれかの部隊の部隊長</param>
    public void ChangeLeader(bool isParty)
    {
        mst.mst_Character leader;
        if (isParty)
        {
            // If the selected party has no leader, control falls through to the beginner guide,
            // not to a random leader.
            leader = NavigatorDatabase.GetPartyLeader(util.MonoSingleton<GameManager>.instance.selectPartyID);
            if (leader != null)
            {
                this.navigator.SetInformationByParty(leader);
                return;
            }
        }
        else
        {
            // The place is set only on this branch; SetInformationByParty runs without it.
            this.navigator.navigatorPlace = def.NavigatorPlace.MyPage;
            leader = NavigatorDatabase.GetRandomPartyLeader();
            if (leader != null)
            {
                this.navigator.SetInformation(leader);
                return;
            }
        }

        // 部隊長がいなければ初心者向けの案内役
        this.navigator.SetInformationByBeginner();
    }

    /// <summary>
    /// 帰還した部隊の探索結果を保存して、結果を表示する
    /// </summary>
    /// <param name="json">ダンジョン終了（即帰還）のjson</param>
    /// <param name="mst_dungeon_id">探索したダンジョン</param>
    public void ExecPartyReturn(string json, int mst_dungeon_id)
    {
        util.MonoSingleton<DialogManager>.instance.waitDialog.Close();

        response.response_DungeonFinish rsp;
        if (!util.ResponseHelper.CheckResponse<response.response_DungeonFinish>(json, out rsp, util.MonoSingleton<DialogManager>.instance.modalDialog))
        {
            // A rejected reply releases the party buttons' shared click lock, so another party can
            // be tapped.
            this.partySelectPanel.isClickLock = false;
            return;
        }

        // プレイヤー・部隊・功刻の更新
        if (!DungeonDatabase.DungeonFinish(rsp))
        {
            util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
            return;
        }

        // 志士・報酬・捕獲した志士の保存、古いログの削除
        response.dungeon_result dungeonResult = DungeonDatabase.InsertDungeonFinish(rsp);
        // A null result means the insert failed, and the result view is not opened.
        if (dungeonResult == null)
        {
            util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
            return;
        }

        if (rsp.IsSeasonChange)
        {
            // Only raised here; a reply without a season change does not clear an earlier true.
            util.MonoSingleton<GameManager>.instance.isSeasonChange = true;
        }

        this.resultManager.Open(dungeonResult, mst_dungeon_id);
    }

    /// <summary>
    /// 追加シーンを開く（開いている間はマイページを隠す）
    /// </summary>
    /// <param name="sceneName">シーン名</param>
    public void AdditiveSecne(string sceneName)
    {
        this.SetCanvas(false);
        util.MonoSingleton<GameManager>.instance.AdditiveSecne(sceneName);
    }

    /// <summary>
    /// マイページの表示・非表示
    /// </summary>
    public void SetCanvas(bool isEnabled)
    {
        this.canvas.enabled = isEnabled;
    }

    /// <summary>
    /// 追加シーンから戻ってきた
    /// </summary>
    /// <param name="prevScene">閉じたシーン</param>
    private void OnSceneResume(string prevScene)
    {
        // prevScene is not used; any scene that closes shows the canvas again.
        this.SetCanvas(true);
    }

    #endregion

    #region UI_Callbacks

    /// <summary>
    /// 出陣（戦場の選択へ）
    /// </summary>
    public void OnClick_SortieButton()
    {
        util.MonoSingleton<AudioManager>.instance.PlayYes();

        // 初心者ナビ：部隊詳細 → 戦場シリーズ
        if ((PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart
            || PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry)
            && BeginnerHint.subProgress == 2)
        {
            BeginnerHint.subProgress = (int)BeginnerHint.subProgress2.SearchDungeonButton;
        }

        util.MonoSingleton<GameManager>.instance.ChangeSubScene("BattleFieldMap");
    }

    #endregion
}
