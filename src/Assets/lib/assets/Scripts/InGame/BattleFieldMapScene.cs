/*
 * Runs the battlefield map scene: Start initialises the menu scene and plays the battlefield BGM,
 * and the scene starts dungeons through the server. OnClick_DungeonStart shows a connecting
 * dialog, saves local party items unless it was called from the last-dungeon button, and posts the
 * start request. DungeonStartCallback validates the response, writes it to DungeonDatabase and
 * passes it to a new BattleFieldSQLWriter. When the writer completes, the dialog closes, the
 * beginner hint advances where it applies, and the sortie animation opens. Opening an additive
 * scene hides the canvas until GameManager raises OnSceneResume.
 */
using UnityEngine;
using BattleField;
using util;

public class BattleFieldMapScene : MonoBehaviour
{
	#region SerializeField
	[HeaderAttribute("Inspaectors")]
	[SerializeField]
	private BattleFieldMapCheckDungeonPanel battleFieldCheckDungeonPanel;
	[SerializeField]
	private SortieAnimationPanel sortieAnimationPanel;
	[SerializeField]
	private Canvas canvas;

	[HeaderAttribute("Prefabs")]
	[SerializeField]
	private BattleFieldSQLWriter battleFieldSQLWriter;

	#endregion

	#region Monobehaviour functions

	void Start()
	{	
		MonoSingleton<GameManager>.instance.InitMenuScene();
        MonoSingleton<AudioManager>.instance.PlayBGM("battlefield", 0.95f);
    }

    void OnEnable()
    {
        // The handler is registered only while this component is enabled; OnDisable removes it
        // from GameManager's event.
        MonoSingleton<GameManager>.instance.OnSceneResume += OnSceneResume;
    }

    void OnDisable()
    {
        MonoSingleton<GameManager>.instance.OnSceneResume -= OnSceneResume;
    }

    #endregion
    #region Action button callback

    /// <summary>
    /// ダンジョンBG開始ボタンの押下処理
    /// </summary>
    public void OnClick_DungeonStart(bool fromLastDungeonButton = false)
	{
		// APIと通信中なので、
		// 通信中インジケーターを表示しておく
		MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
		if ( !fromLastDungeonButton )
		{
			battleFieldCheckDungeonPanel.SaveLocalPartyItems();
		}

		send.send_DungeonStart send = new send.send_DungeonStart();
		HttpManager.instance.Post<send.send_DungeonStart>(URL.DUNGEON_START, send, DungeonStartCallback);
	}

	private void DungeonStartCallback(string json)
	{
        Debug.Log(json);
        response.response_DungeonStart dungeonStart;
        if (!util.ResponseHelper.CheckResponse<response.response_DungeonStart>(json, out dungeonStart, MonoSingleton<DialogManager>.instance.modalDialog))
        {
            // On a rejected response the wait dialog is closed here. CheckResponse is given the
            // modal dialog as well.
            MonoSingleton<DialogManager>.instance.waitDialog.Close();
            return;
        }
        
        if (!DungeonDatabase.DungeonStart(dungeonStart))
        {
            
            MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
            return;
        }
        
        // A writer is instantiated from the prefab for each start and is given OnCompleteSQLWrite
        // as its completion callback.
        BattleField.BattleFieldSQLWriter writer = BattleField.BattleFieldSQLWriter.Instantiate(battleFieldSQLWriter);

        writer.SetInformation(dungeonStart, OnCompleteSQLWrite);
    }

	private void OnCompleteSQLWrite()
	{
		MonoSingleton<DialogManager>.instance.waitDialog.Close();

		// Each tutorial branch needs its progress stage, its sub-step and its own dungeon id. On a
		// match, the stage goes up by one and the sub-step resets to 1.
		if ((PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart && BeginnerHint.subProgress == (int)BeginnerHint.subProgress2.DuringDungeonStart &&
			GameManager.instance.selectDungeonID == 1001) ||
			(PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry && BeginnerHint.subProgress == (int)BeginnerHint.subProgress6.DuringDungeonStart &&
			GameManager.instance.selectDungeonID == 1002))
		{
			PlayerPrefsHelper.BeginnerHintProgress = PlayerPrefsHelper.BeginnerHintProgress + 1;
			BeginnerHint.subProgress = 1;
		}
        
		sortieAnimationPanel.Open();

	}

	/// <summary>
	/// 追加型シーンを開始するボタン
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	public void OnClick_AdditiveSecne(string sceneName)
	{
        MonoSingleton<AudioManager>.instance.PlayYes();

        // The canvas stays disabled until OnSceneResume turns it back on.
        canvas.enabled = false;
        MonoSingleton<GameManager>.instance.AdditiveSecne(sceneName);
    }

	/// <summary>
	/// 戻るボタンの押下処理
	/// </summary>
	public void OnClick_ReturnButton()
	{
        MonoSingleton<AudioManager>.instance.PlayReturn();

		GameManager.instance.ChangeSubScene("MyPage");
	}
	#endregion

    private void OnSceneResume(string sceneName)
    {
        // Canvasを有効にする
        canvas.enabled = true;
    }
}
