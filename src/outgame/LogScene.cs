/*
 * Shows the expedition log for the party and log entry chosen on GameManager. Start plays the BGM,
 * sets the title and party icon, then SetInformation reads the log row and its detail rows from
 * DungeonDatabase, lights one rank marker and adds one LogButton per detail. When the newest log
 * (selectLogOrder 0) does not end with a DungeonLogType.End detail, Start asks whether to fetch it
 * again. On yes a retry request is posted, the latest local log is deleted, a BattleFieldSQLWriter
 * instance stores the reply, and OnCompleteSQLWrite clears and rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogScene : MonoBehaviour
{
    #region Inspectors

    [Header("Inspector")]
    [SerializeField] private ScrollRect scrollView;
    [SerializeField] private GameObject logButton;
    [SerializeField] private SubTitle subTitle;
    [SerializeField] private Image partyIndex;
    [SerializeField] private Text dungeonName;
    [SerializeField] private GameObject[] ranks;

    [Header("Prefabs")]
    [SerializeField] private BattleField.BattleFieldSQLWriter battleFieldSQLWriter;

    [Header("Sources")]
    [SerializeField] private Sprite[] partyIndexSprites;

    #endregion
	
    #region Fields
    /// <summary>
    /// Detail type of the last row added by SetInformation; Start reads it to tell whether the
    /// newest log is incomplete. It keeps its previous value (0 at first) when a log has no
    /// details.
    /// </summary>
    private int lastDetailType;
    #endregion
    
    #region Implements MonoBehaviours
    private void Start()
    {
        util.MonoSingleton<AudioManager>.instance.PlayBGM("expedition", 0.95f);
        common.Party party = PartyDatabase.GetPartyData(util.MonoSingleton<GameManager>.instance.selectPartyID);

        this.subTitle.SetInformation("◆出撃ログ　<size=24>" + def.defParty.GetPartyName(party.party_index) + "戦記</size>");
        this.partyIndex.sprite = partyIndexSprites[party.party_index];
            
        // Must run before the check below, because it sets lastDetailType.
        this.SetInformation();

        if (util.MonoSingleton<GameManager>.instance.selectLogOrder == 0 && this.lastDetailType != (int)DungeonLogType.End)
        {
            util.MonoSingleton<DialogManager>.instance.modalDialog.Question("ログの再取得を行います\n\n※この処理には時間がかかります\n\nよろしいですか？", "ログ取得エラー", this.QuestionYesCallback);
        }
    }
    #endregion

    #region MainRoutines
    private void SetInformation()
    {
        local.local_dungeon_logs log = DungeonDatabase.Get_local_dungeon_logs(util.MonoSingleton<GameManager>.instance.selectPartyID, util.MonoSingleton<GameManager>.instance.selectLogOrder);
        local.local_dungeon_log_details[] details = DungeonDatabase.Get_local_dungeon_log_details(log.id);

        this.dungeonName.text = DungeonDatabase.GetDungeonName(log.mst_dungeon_id);

        // Maps the result rank string to a ranks index: SSS 5, SS 4, S 3, A 2, B 1. Any other
        // string, null included, leaves 0, so ranks needs at least six entries.
        int rank = 0;
        switch (log.result_rank)
        {
            case "SSS":
                rank = 5;
                break;

            case "SS":
                rank = 4;
                break;

            case "S":
                rank = 3;
                break;

            case "A":
                rank = 2;
                break;

            case "B":
                rank = 1;
                break;
        }

        this.ranks[rank].SetActive(true);

        for (int i = 0; i < details.Length; i++)
        {
            LogButton btn = scrollView.content.InstantiateChild<LogButton>(this.logButton);
            btn.SetInformation(details[i]);
            // Overwritten on every pass, so after the loop it holds the type of the final detail
            // only.
            this.lastDetailType = details[i].detailType;
        }
    }
    
    private void QuestionYesCallback()
    {
        util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();

        // The connecting dialog stays open until DungeonStartCallback rejects the reply or the SQL
        // write completes.
        util.MonoSingleton<HttpManager>.instance.Post<send.send_DungeonRetry>(URL.DUNGEON_RETRY, new send.send_DungeonRetry(), this.DungeonStartCallback);
    }
    
    private void DungeonStartCallback(string json)
    {
        Debug.Log(json);

        response.response_DungeonStart response;
        if (!util.ResponseHelper.CheckResponse<response.response_DungeonStart>(json, out response, util.MonoSingleton<DialogManager>.instance.modalDialog))
        {
            util.MonoSingleton<DialogManager>.instance.waitDialog.Close();
            return;
        }

        // Removes the party's latest local log before the writer stores the fetched one.
        DungeonDatabase.DeleteLatestLog(GameManager.instance.selectPartyID);

        Instantiate<BattleField.BattleFieldSQLWriter>(this.battleFieldSQLWriter).SetInformation(response, this.OnCompleteSQLWrite);
    }

    private void OnCompleteSQLWrite()
    {
        util.MonoSingleton<DialogManager>.instance.waitDialog.Close();
        // Old buttons are removed first; otherwise SetInformation would append a second copy of
        // every entry.
        scrollView.content.DestroyChildren();
        SetInformation();
    }
    #endregion

    #region UI_Callbacks
    public void OnClick_ReturnButton()
    {
        util.MonoSingleton<AudioManager>.instance.PlayReturn();
        util.MonoSingleton<GameManager>.instance.UnloadScene("Log");
    }
    #endregion
}
