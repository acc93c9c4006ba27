/*
 * Keeps one persistent GameManager that drives scene changes and holds values that screens read
 * and write across loads. ChangeScene and ChangeSubScene both go through StartChangeScene, which
 * keeps at most one change coroutine running. That coroutine fades the screen through MenuManager
 * and loads the scene in Single mode. For scenes in SELF_LOADING_SCENES it then waits up to five
 * seconds for isChangeSceneBusy to turn false before fading back. Additive scenes are loaded and
 * unloaded apart from this, and an unload raises OnSceneResume with the closed scene's name. The
 * time helpers fix the clock at UTC+9 and derive the time-limited dungeon's remaining seconds from
 * a start time and a minute count set through the setters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム全体を管理するクラス.
/// シーン遷移(メニューバーの下のサブシーン、追加シーン)と、シーン間で共有する状態を持つ.
/// </summary>
public class GameManager : util.MonoSingleton<GameManager>
{
    /// <summary>
    /// 遷移先のシーンが読み込み終了を知らせてくるまで待つ最大時間(秒)
    /// </summary>
    private const float CHANGE_SCENE_WAIT_SECONDS = 5f;

    /// <summary>
    /// 読み込みが終わると自分で isChangeSceneBusy を下ろすシーン
    /// (通信やナビの画像を読み込み終えてから表示する)
    /// </summary>
    private static readonly string[] SELF_LOADING_SCENES = {
        "Start", "ContinuationBonus", "TutorialSlide", "Quest", "Present", "Practice", "Shop", "Temple", "GachaShop"
    };

    #region シーン遷移の状態

    /// <summary>
    /// シーン遷移中(遷移先のシーンが読み込み終わるとfalseにする)
    /// </summary>
    public bool isChangeSceneBusy;

    /// <summary>
    /// 現在のサブシーン名(メニューバーの下のシーン)
    /// </summary>
    public string currentSubScene { get; private set; }

    /// <summary>
    /// 追加シーンを閉じて元のシーンへ戻ってきたときに閉じたシーン名で呼ばれる
    /// </summary>
    public event Action<string> OnSceneResume;

    // 実行中のシーン遷移と遷移先
    private IEnumerator changeSceneRoutine;
    /// <summary>
    /// Set together with changeSceneRoutine in StartChangeScene and cleared together with it at the
    /// very end of ChangeSceneCoroutine; StartChangeScene compares a new request against this name
    /// to drop repeats.
    /// </summary>
    private string changingSceneName;

    #endregion

    #region 起動時に受け取るデータ

    /// <summary>
    /// 引き継ぎ機能が有効か(アクセスURL取得で受け取る)
    /// </summary>
    public static bool IsEnabledChangeOver;

    /// <summary>
    /// 更新が必要か確認するマスタテーブル名
    /// </summary>
    public List<string> mstList = new List<string>();

    /// <summary>
    /// 最新のマスタバージョン
    /// </summary>
    public string latestVersion = string.Empty;

    /// <summary>
    /// 前回ログインからの経過日数
    /// </summary>
    public double returnDays;

    /// <summary>
    /// ナビのセリフの種類(連続ログイン日数)
    /// </summary>
    public int NavigatorWordsType;

    /// <summary>
    /// 寄進施設を封印するフラグ(1:封印)
    /// </summary>
    public int kishin_disabled_flg;

    /// <summary>
    /// 初心者キャンペーンの終了時刻(なければnull)
    /// </summary>
    public string beginner_campaign_end_time;

    /// <summary>
    /// シーズンが切り替わったか
    /// </summary>
    public bool isSeasonChange;

    /// <summary>
    /// 初心者か
    /// </summary>
    public bool isBeginner;

    /// <summary>
    /// 剣豪ポイント
    /// </summary>
    public common.KoukenPointBase koukenPointBase = new common.KoukenPointBase();

    #endregion

    #region 画面間で受け渡す選択状態

    /// <summary>選択中のパーティ(trn_party.id)</summary>
    public long selectPartyID;

    /// <summary>選択中のパーティメンバーの位置</summary>
    public int selectPartyMemberIndex;

    /// <summary>ベースキャラ(trn_character_stack.id)</summary>
    public long selectBaseCharacter;

    /// <summary>キャラ一覧で選んだキャラ(-1:選ばずに戻った 0:外す)</summary>
    public long selectMaterialCharacter = -1;

    /// <summary>ステータス画面に表示するキャラ</summary>
    public long selectStatusCharacter;

    /// <summary>選択中のダンジョン</summary>
    public int selectDungeonID;

    /// <summary>表示するログ(0:最新)</summary>
    public int selectLogOrder;

    /// <summary>ランキングを表示するダンジョンシリーズ(0:シリーズ選択から)</summary>
    public int rankingDungeonSeries;

    /// <summary>ステータス画面でキャラのロック状態を変えたか</summary>
    public bool isChangeLockChara;

    /// <summary>装備品のロック状態を変えたか</summary>
    public bool isChangeLockItemStatus;

    /// <summary>戦闘に失敗したか</summary>
    public bool isBattleFailed;

    #endregion

    #region ガチャ

    /// <summary>引いたガチャ(mst_summon_series.id)</summary>
    public int mstSummonSeriesID;

    /// <summary>ガチャで獲得したキャラ</summary>
    public List<common.Character> gachaGetCharacters = new List<common.Character>();

    /// <summary>表示中の獲得キャラ</summary>
    public int gachaGetIndex;

    /// <summary>ふすまのレアリティ</summary>
    public int[] gachaFusuma = new int[0];

    #endregion

    #region 時限戦場

    // 時限戦場の制限時間(分)
    private int timelimit_dungeon_minutes;

    // 時限戦場を開始した時刻(開始していなければnull)
    private DateTime? timelimitDungeonStartDateTime;

    #endregion

    // -----------------------------------------------
    private void Awake()
    {
        // Only the instance the singleton base reports survives, so a second GameManager, for
        // example one placed in a later-loaded scene, removes itself.
        if( this != GameManager.instance )
        {
            // Destroy(this) removes only this component; the duplicate's GameObject and its other
            // components stay in the scene.
            Destroy( this );
            return;
        }

        // Keeps the surviving object, with its fields and running coroutines, through the
        // Single-mode loads in ChangeSceneCoroutine. Without it those loads would unload this
        // object and stop the very coroutine doing the loading.
        DontDestroyOnLoad( this.gameObject );
    }

    #region シーン遷移

    /// <summary>
    /// メニューバーを表示する(メニューの無いシーンから来たときも用意する)
    /// </summary>
    public void InitMenuScene()
    {
        // ChangeSceneCoroutine hides the bar for full scene changes, and this is what shows it
        // again and refreshes the user data it displays.
        MenuManager menu = MenuManager.instance;
        menu.ShowBar();
        menu.UpdateUserData();
    }

    /// <summary>
    /// シーンを切り替える(メニューバーも隠す)
    /// </summary>
    /// <param name="sceneName">シーン名</param>
    /// <param name="isForce">true:同じシーンへ遷移中でも切り替え直す</param>
    public void ChangeScene( string sceneName, bool isForce = false )
    {
        // isSubScene false makes the coroutine hide the menu bar before loading.
        StartChangeScene( sceneName, false, isForce );
    }

    /// <summary>
    /// メニューバーの下のシーンを切り替える
    /// </summary>
    /// <param name="sceneName">シーン名</param>
    public void ChangeSubScene( string sceneName )
    {
        // isSubScene true leaves the bar showing. isForce false means a repeated request for the
        // scene that is already loading is ignored.
        StartChangeScene( sceneName, true, false );
    }

    /// <summary>
    /// 今のシーンの上にシーンを追加する
    /// </summary>
    /// <param name="sceneName">シーン名</param>
    public void AdditiveSecne( string sceneName )
    {
        // Loads on top with no fade and does not set isChangeSceneBusy. It also bypasses the
        // single change coroutine, so it neither cancels a running ChangeScene nor waits for one.
        SceneManager.LoadSceneAsync( sceneName, LoadSceneMode.Additive );
    }

    /// <summary>
    /// 追加したシーンを閉じる。閉じ終わると下のシーンへ OnSceneResume で知らせる
    /// </summary>
    /// <param name="sceneName">シーン名</param>
    public void UnloadScene( string sceneName )
    {
        // Runs on this persistent object, so the unload completes and OnSceneResume fires even if
        // the object that asked belongs to the scene being closed.
        StartCoroutine( UnloadSceneCoroutine( sceneName ) );
    }

    private void StartChangeScene( string sceneName, bool isSubScene, bool isForce )
    {
        // A running change is either kept or replaced. Tapping Shop twice while Shop loads ignores
        // the second tap. Tapping Quest while Shop loads stops the Shop coroutine and starts
        // Quest.
        if( changeSceneRoutine != null )
        {
            // 同じシーンへの遷移中(ボタンの連打)は無視する
            if( sceneName == changingSceneName && !isForce )
            {
                return;
            }

            // 別のシーンへの遷移は新しい方を優先する
            StopCoroutine( changeSceneRoutine );
        }

        changingSceneName = sceneName;
        // The IEnumerator itself is kept so that a later StopCoroutine can target exactly this
        // run.
        changeSceneRoutine = ChangeSceneCoroutine( sceneName, isSubScene );
        StartCoroutine( changeSceneRoutine );
    }

    private IEnumerator ChangeSceneCoroutine( string sceneName, bool isSubScene )
    {
        // The wait below ends as soon as this turns false, so a listed scene releases the
        // transition by clearing it.
        isChangeSceneBusy = true;

        // 画面を隠してから切り替える
        yield return StartCoroutine( MenuManager.instance.FadeIn() );

        // Full changes hide the bar. Sub-scene changes keep it, since the new scene sits under it.
        if( !isSubScene )
        {
            MenuManager.instance.HideBar();
        }

        // Recorded before the load starts, so it already names the target while loading, for full
        // and sub-scene changes alike.
        currentSubScene = sceneName;

        // Single mode closes every loaded scene, additive ones included, and only objects kept by
        // DontDestroyOnLoad remain.
        AsyncOperation operation = SceneManager.LoadSceneAsync( sceneName, LoadSceneMode.Single );
        yield return operation;

        // 新しいシーンのStartを待つ
        yield return null;

        // 読み込みを自分で終えるシーンはその通知を待つ
        if( Array.IndexOf( SELF_LOADING_SCENES, sceneName ) >= 0 )
        {
            // Waits until the flag clears or five seconds pass, whichever comes first. For
            // example, if the load ends at Time.time 12.0 the limit is 17.0, and a scene that
            // never clears the flag is shown anyway at 17.0.
            float limit = Time.time + CHANGE_SCENE_WAIT_SECONDS;
            while( isChangeSceneBusy && Time.time < limit )
            {
                yield return null;
            }
        }

        // Cleared here in every case, so a timeout or a scene not on the list still ends the busy
        // state.
        isChangeSceneBusy = false;

        // The fade-out runs after busy is cleared, so code that waits on the flag may act while
        // the screen is still fading.
        yield return StartCoroutine( MenuManager.instance.FadeOut() );

        // Cleared only after the fade, so a request for the same scene during the fade-out still
        // counts as a repeat and is ignored.
        changeSceneRoutine = null;
        changingSceneName = null;
    }

    private IEnumerator UnloadSceneCoroutine( string sceneName )
    {
        AsyncOperation operation = SceneManager.UnloadSceneAsync( sceneName );
        // UnloadSceneAsync gives null when Unity cannot start the unload. The check then skips the
        // wait, and OnSceneResume still fires.
        if( operation != null )
        {
            yield return operation;
        }

        // Listeners get the closed scene's name, so each can tell whether the overlay that closed
        // is one it opened.
        if( OnSceneResume != null )
        {
            OnSceneResume( sceneName );
        }
    }

    #endregion

    #region 日時

    /// <summary>
    /// 現在日時（日本時間：端末のタイムゾーンによらず UTC+9）
    /// </summary>
    public DateTime GetCurrentDateTime()
    {
        // Adds nine hours to UTC instead of using the device zone, so every device sees the same
        // wall time. The result keeps Kind Utc, but DateTime comparisons ignore Kind.
        return DateTime.UtcNow.AddHours(9);
    }

    /// <summary>
    /// 現在が期間内か
    /// </summary>
    public bool IsInPeriod( DateTime start, DateTime end )
    {
        DateTime now = GetCurrentDateTime();
        // Both ends are inclusive. With start 10:00 and end 12:00, this is still true at exactly
        // 12:00:00.
        return ( start <= now && now <= end );
    }

    /// <summary>
    /// 時限戦場の制限時間(分)を設定する
    /// </summary>
    public void SetTimelimit_dungeon_minutes( int minutes )
    {
        timelimit_dungeon_minutes = minutes;
    }

    /// <summary>
    /// 時限戦場を開始した時刻を設定する
    /// </summary>
    /// <param name="startDateTime">開始時刻(開始していなければnull)</param>
    public void SetTimelimitDungeonStartDateTime( DateTime? startDateTime )
    {
        timelimitDungeonStartDateTime = startDateTime;
    }

    /// <summary>
    /// 時限戦場の残り秒数(開始していなければ制限時間まるごと、終わっていれば0以下)
    /// </summary>
    public long GetSecondsLeftTimelimitDungeonStartDateTime()
    {
        if( timelimitDungeonStartDateTime == null )
        {
            // Not started yet, so the whole limit is returned; 30 minutes gives 1800.
            return (long)timelimit_dungeon_minutes * 60;
        }

        DateTime end = timelimitDungeonStartDateTime.Value.AddMinutes( timelimit_dungeon_minutes );
        // Floor rounds toward minus infinity. With a 10:00 start and 30 minutes, 10:29:59.5 gives
        // 0.5, which becomes 0, and 10:30:00.5 gives -0.5, which becomes -1.
        return (long)Math.Floor( ( end - GetCurrentDateTime() ).TotalSeconds );
    }

    #endregion
}
