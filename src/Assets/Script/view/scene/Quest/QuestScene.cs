/*
 * Drives the quest list screen. It fetches quests from the server, rebuilds one cell per quest
 * with special and limited quests first, and counts accepted quests against the player's limit.
 * Tapping a cell either opens QuestDetailPanel or, for a cleared quest, requests its reward. The
 * panel's enter button calls back into OnClick_ExeQuestButton, which posts a start or destroy
 * request; those callbacks update questList, call Refresh and close the panel, and the reward
 * callback reloads the whole list after its message. Beginner hint progress is advanced or rolled
 * back along the way, and a navigator character pops out on shakes, driven by shakeStatus.
 */
using Dialog;
using send;
using response;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using util;
using common;

/// <summary>
/// クエストシーン
/// </summary>
public class QuestScene : MonoBehaviour
{
    #region Inspectors

    /// <summary>
    /// シーン名
    /// </summary>
    [HeaderAttribute("Inspector")]
    [SerializeField]
    private string sceneName;

    /// <summary>
    /// 案内人
    /// </summary>
    [SerializeField]
    private Navigator navigator;

    /// <summary>
    /// スクロールビュー
    /// </summary>
    [SerializeField]
    private ScrollRect scrollView;

    /// <summary>
    /// 受注数
    /// </summary>
    [SerializeField]
    private Text questCountText;

    /// <summary>
    /// デバイスを振る挙動を取得する
    /// </summary>
    [SerializeField]
    private DeviceShakeGetter deviceShakeGetter;

    #endregion Inspectors

    #region Prefab

    /// <summary>
    /// シーンタイトルのプレハブ
    /// </summary>
    [HeaderAttribute("Prefab")]
    [SerializeField]
    private SceneTitle sceneTitle;

    /// <summary>
    /// クエストボタンのプレハブ
    /// </summary>
    [SerializeField]
    private QuestCellButton questCellButtonPrefab;

    /// <summary>
    /// レビューのダイアログ
    /// </summary>
    [SerializeField]
    private ReviewDialog reviewDialog;

    /// <summary>
    ///  チェックインの行うウインドウ
    /// </summary>
    [SerializeField]
    private PhotoCanvas _photoCanvas;
   
   #endregion Prefab

    #region Panels

    /// <summary>
    /// 詳細画面のパネル
    /// </summary>
    [HeaderAttribute("Panel")]
    [SerializeField]
    private QuestDetailPanel detailPanel;

    #endregion Panels

    #region Gets And Sets

    /// <summary>
    /// クエスト一覧(合わせて40件上限)
    /// </summary>
    private List<common.Quest> questList;

    /// <summary>
    /// クエストオーダー数
    /// </summary>
    private int quest_order;

    /// <summary>
    /// クエスト最大数
    /// </summary>
    private int max_quest_order;

    /// <summary>
    /// 登録状況確認フラグ
    /// </summary>
    private int registerFlagCheck;

    /// <summary>
    /// 最初に表示されているクエストボタン
    /// </summary>
    private QuestCellButton firstQuestCellButton;

    /// <summary>
    /// 初期化が完了しているか
    /// </summary>
    private bool isInit;
    
    #endregion Gets And Sets

    /// <summary>
    /// フラグ管理用変数
    /// </summary>
    private int shakeStatus;

    #region MonoBehaviour functions

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        MonoSingleton<AudioManager>.instance.PlayBGM("quest", 0.95f);
        
        MonoSingleton<GameManager>.instance.InitMenuScene();
        sceneTitle.SetInformation(sceneName);
        deviceShakeGetter.SetCallback(OnShake);
        // Snapshot of the register flag at scene start. QuestInquireCallback opens the review
        // dialog only when the flag later differs from this and is nonzero.
        registerFlagCheck = PlayerPrefsHelper.RegisterFlag;
        // isInit is still false here, so the first load runs without the waiting dialog.
        QuestInquire(0);
    }

    #endregion MonoBehaviour functions

    #region Quest System

    /// <summary>
    /// クエスト受注数の表示を更新する
    /// </summary>
    private void UpdateQuestCount()
    {
        common.Player playerData = PlayerDatabase.GetPlayerData();
        // Caches the limit for the isMax check in OnClick_QuestCellButton, so Refresh must count
        // quest_order before this runs. Example: two quests in progress, one complete and a limit
        // of 3 show "受注数 3/3", and new quests are then blocked.
        max_quest_order = playerData.max_quest_order_number;
        questCountText.text = "受注数 " + quest_order + "/" + playerData.max_quest_order_number;
    }

    /// <summary>
    /// クエスト...
    /// </summary>
    private void QuestInquire(int n)
    {
        // The int parameter lets this method serve as the close callback of the reward message
        // dialog. The waiting dialog is skipped on the first load.
        if (isInit)
        {
            MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
        }

        SendBase send = new SendBase();
        MonoSingleton<HttpManager>.instance.Post(URL.QUEST_INQUIRE, send,
            QuestInquireCallback);
    }

    /// <summary>
    /// クエスト...のコールバック
    /// </summary>
    private void QuestInquireCallback(string json)
    {
        // Closes only the dialog that QuestInquire opened, which it does once isInit is true.
        if(isInit)
        { 
            MonoSingleton<DialogManager>.instance.waitDialog.Close();
        }
        response_QuestInquire response;
        if (!ResponseHelper.CheckResponse<response_QuestInquire>(json, out response,
            MonoSingleton<DialogManager>.instance.modalDialog))
        {
            // On a failed response the scene change busy flag is cleared and questList keeps its
            // old value.
            MonoSingleton<GameManager>.instance.isChangeSceneBusy = false;
            return;
        }
        questList = QuestDatabase.GetQuestList(response);

        Refresh();
        // The navigator is set up only on the first successful load, not on reloads after rewards.
        if (!isInit)
        {
            SetNavigator();
        }

        isInit = true;

        // Example: the flag was 0 at scene start and a reward for quest 10 or above set it to 1,
        // so the reload after that reward opens the review dialog. Copying the new value back
        // stops it from opening again.
        if (registerFlagCheck != PlayerPrefsHelper.RegisterFlag && PlayerPrefsHelper.RegisterFlag != 0)
        {
            registerFlagCheck = PlayerPrefsHelper.RegisterFlag;
            reviewDialog.Open(ReviewType.Quest);
        }
    }

    /// <summary>
    /// クエストボタンを更新する
    /// </summary>
    private void Refresh()
    {
        // Cells are destroyed before the null check, so a null list leaves the view empty with
        // quest_order 0.
        scrollView.content.DestroyChildren();

        quest_order = 0;
        if (questList == null)
        {
            return;
        }

        // Sorts questList in place, so the callbacks' index loops later walk the sorted order.
        QuestListSort(questList);

        int questClearCount = 0;

        for (int i = 0; i < questList.Count; i++)
        {
            common.Quest quest = questList[i];
            QuestCellButton button = Instantiate<QuestCellButton>(
                questCellButtonPrefab, scrollView.content);
            button.SetInformation(quest);
            // Any listed quest id above 2 sets beginner hint progress to 9. For ids 1 and 2 the
            // cell is kept as firstQuestCellButton; if both are present, the later one in list
            // order wins.
            if (quest.mst_quest_id > 2)
            {
                PlayerPrefsHelper.BeginnerHintProgress = 9;
            }
            else if (quest.mst_quest_id == 1)
            {
                // Quest 1 shows its arrow at hint progress 1 or 4, in each case only at sub step
                // 1.
                firstQuestCellButton = button;
                if (PlayerPrefsHelper.BeginnerHintProgress == 1
                    && BeginnerHint.subProgress == 1)
                {
                    button.SetAllow(true);
                }
                else if (PlayerPrefsHelper.BeginnerHintProgress == 4
                    && BeginnerHint.subProgress == 1)
                {
                    button.SetAllow(true);
                }
            }
            else if (quest.mst_quest_id == 2)
            {
                // Quest 2 mirrors this at progress 5 and 8.
                firstQuestCellButton = button;
                if (PlayerPrefsHelper.BeginnerHintProgress == 5
                    && BeginnerHint.subProgress == 1)
                {
                    button.SetAllow(true);
                }
                else if (PlayerPrefsHelper.BeginnerHintProgress == 8
                    && BeginnerHint.subProgress == 1)
                {
                    button.SetAllow(true);
                }
            }

            // Both Progress and Complete count toward quest_order. Only Complete adds to the clear
            // count passed to the menu.
            switch ((QuestStatus)quest.clear_flag)
            {
                case QuestStatus.Progress:
                    quest_order++;
                    break;
                case QuestStatus.Complete:
                    ++quest_order;
                    ++questClearCount;
                    break;
                default:
                    break;
            }
        }
        UpdateQuestCount();
        MonoSingleton<MenuManager>.instance.SetQuestClearCount(questClearCount);
    }

    /// <summary>
    /// 依頼リストの整理
    /// </summary>
    /// <param name="list"></param>
    private void QuestListSort(List<common.Quest> list)
    {
        // Moves quests with open_type 4 to the front and those with open_type 6 after them,
        // keeping their order within each group; the rest follow unchanged. Example: [A, B(6),
        // C(4), D, E(4)] becomes [C, E, B, A, D].
        List<common.Quest> insertSpecial = new List<common.Quest>();
        List<common.Quest> insertLimit = new List<common.Quest>();

        for (int i = 0; i < list.Count; i++)
        {
            common.Quest q = list[i];
            if (q.open_type == 4)
            {
                insertSpecial.Add(q);
            }
            else if (q.open_type == 6)
            {
                insertLimit.Add(q);
            }
        }

        list.RemoveAll(checkQuestTypeSpecialorLimit);

        // Inserting each item at its own index keeps each group's order. Specials are inserted
        // last, so they end up ahead of the limited quests.
        for (int i = 0; i < insertLimit.Count; i++)
        {
            list.Insert(i, insertLimit[i]);
        }

        for (int i = 0; i < insertSpecial.Count; i++)
        {
            list.Insert(i, insertSpecial[i]);
        }
    }

    /// <summary>
    /// 特別・期間限定の判定
    /// </summary>
    /// <param name="q"></param>
    /// <returns></returns>
    private bool checkQuestTypeSpecialorLimit(common.Quest q)
    {
        return q.open_type == 4
            || q.open_type == 6;
    }

    /// <summary>
    /// 案内人の設定
    /// </summary>
    private void SetNavigator()
    {
        // When the menu's quest-clear state is false, a 10% roll makes the navigator pop out by
        // itself after 1.5 seconds. shakeStatus 1 makes that pop use the far x position.
        if (!MonoSingleton<MenuManager>.instance.IsQuestClear
            && ProbabilityHelper.IsHit(0.1f))
        {
            shakeStatus = 1;
            navigator.transform.SetSiblingIndex(3);
            Invoke("AutoNaviOut", 1.5f);
        }
        navigator.SetInformation();
    }

    /// <summary>
    /// 自動で顔出し
    /// </summary>
    private void AutoNaviOut()
    {
        deviceShakeGetter.ShakeEmulate();
        OnShake();
    }

    /// <summary>
    /// クエストボタンが押された時の処理
    /// </summary>
    public void OnClick_QuestCellButton(QuestCellButton qcb)
    {
        MonoSingleton<AudioManager>.instance.PlayYes();
        QuestStatus status = (QuestStatus)qcb.quest.clear_flag;
        switch (status)
        {
            // None and Progress fall here and open the detail panel. The limit flag is passed so
            // the panel can block accepting a new quest.
            default:
                // At hint progress 1 or 5 with sub step 1, opening the panel moves to sub step 2
                // and hides the cell arrow. OnCloseDetailPanel undoes this if the panel closes
                // without accepting.
                if ((PlayerPrefsHelper.BeginnerHintProgress == 1
                    && BeginnerHint.subProgress == 1)
                    || (PlayerPrefsHelper.BeginnerHintProgress == 5
                    && BeginnerHint.subProgress == 1))
                {
                    BeginnerHint.subProgress++;
                    if (firstQuestCellButton != null)
                    {
                        firstQuestCellButton.SetAllow(false);
                    }
                }
                detailPanel.Open(qcb.quest, quest_order >= max_quest_order);
                break;
            case QuestStatus.Complete:

                // Progress 4 or 8 at sub step 1 moves to sub step 2, which QuestRewardCallback
                // then uses to advance the progress.
                if ((PlayerPrefsHelper.BeginnerHintProgress == 4
                    && BeginnerHint.subProgress == 1)
                    || (PlayerPrefsHelper.BeginnerHintProgress == 8
                    && BeginnerHint.subProgress == 1))
                {
                    BeginnerHint.subProgress = 2;
                    if (firstQuestCellButton != null)
                    {
                        firstQuestCellButton.SetAllow(false);
                    }
                }

                switch (qcb.quest.mst_quest_id)
                {
                    case 1:
                        AnalyticsHelper.Abandonment("action4_uijin");
                        break;

                    case 2:
                        AnalyticsHelper.Abandonment("action5_tuigeki");
                        break;

                    case 4:
                        AnalyticsHelper.Abandonment("action6_saranarutuigeki");
                        break;

                    default:break;
                }
                
                // For quest 8888 the photo canvas is loaded from Resources and shown, but only
                // when _photoCanvas is assigned. If the resource is missing, break leaves the
                // switch and no reward request is sent.
                if (qcb.quest.mst_quest_id == 8888)
                {
                    if (_photoCanvas!=null)
                    {
                        PlayerPrefsHelper.IsPhotoEnabled = true;
                        
                        var res = Resources.Load("PhotoCanvas") as GameObject;
                        if(res == null)
                            break;
                        
                        var obj = GameObject.Instantiate(res) as GameObject;
                        obj.gameObject.SetActive(true);
                        
                    }
                }
                
                // The waiting dialog stays up until QuestRewardCallback closes it.
                MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
                send_QuestReward send = new send_QuestReward();
                send.mst_quest_id = qcb.quest.mst_quest_id;
                MonoSingleton<HttpManager>.instance.Post(URL.QUEST_REWARD,
                    send, QuestRewardCallback);
                break;
        }
    }

    /// <summary>
    /// 受注または中断が押された時の処理
    /// </summary>
    public void OnClick_ExeQuestButton()
    {
        // Repeats the limit check on the scene's own counts. This path closes the panel and shows
        // the message at once, rather than after the close tween.
        if (detailPanel.quest.clear_flag == (int)QuestStatus.None && quest_order >= max_quest_order)
        {
            MonoSingleton<AudioManager>.instance.PlayNo();
            detailPanel.Close();
            MonoSingleton<DialogManager>.instance.modalDialog.Message(
                "一度に受けられる依頼を" + System.Environment.NewLine 
                + "超えているため受注できません", string.Empty);
            return;
        }
        // Only None and Progress post a request; Progress cancels the accepted quest.
        MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
        QuestStatus status = (QuestStatus)detailPanel.quest.clear_flag;
        switch (status)
        {
            case QuestStatus.None:
                MonoSingleton<AudioManager>.instance.PlayYes();
                send_QuestStart sqs = new send_QuestStart();
                sqs.mst_quest_id = detailPanel.quest.mst_quest_id;
                MonoSingleton<HttpManager>.instance.Post(URL.QUEST_START,
                    sqs, QuestStartCallback);
                break;
            case QuestStatus.Progress:
                MonoSingleton<AudioManager>.instance.PlayNo();
                send_QuestDestroy sqd = new send_QuestDestroy();
                sqd.mst_quest_id = detailPanel.quest.mst_quest_id;
                MonoSingleton<HttpManager>.instance.Post(URL.QUEST_DESTROY,
                    sqd, QuestDestroyCallback);
                break;
        }
    }

    /// <summary>
    /// クエスト受諾時のコールバック
    /// </summary>
    /// <param name="json">json情報</param>
    private void QuestStartCallback(string json)
    {
        MonoSingleton<DialogManager>.instance.waitDialog.Close();

        response_QuestStart response;
        if (!ResponseHelper.CheckResponse<response_QuestStart>(json,
            out response, MonoSingleton<DialogManager>.instance.modalDialog))
        {
            // Reset unlocks the panel's button so the press can be retried; the panel stays open.
            detailPanel.Reset();
            return;
        }

        // Only the first quest with the returned id is updated. Refresh then recounts quest_order
        // and rebuilds the cells.
        for (int i = 0; i < questList.Count; i++)
        {
            common.Quest quest = questList[i];
            if (quest.mst_quest_id == response.trn_quest.mst_quest_id)
            {
                quest.clear_flag = response.trn_quest.clear_flg;
                questList[i] = quest;
                break;
            }
        }

        Refresh();

        // Accepting at hint progress 1 or 5 with sub step 2 advances progress to 2 or 6, sets sub
        // step 0 and shows the MyPage arrow. Sub step 0 also keeps OnCloseDetailPanel from
        // restoring the cell arrow when the panel closes next.
        if ((PlayerPrefsHelper.BeginnerHintProgress == 1
            && BeginnerHint.subProgress == 2)
            || (PlayerPrefsHelper.BeginnerHintProgress == 5
            && BeginnerHint.subProgress == 2))
        {
            PlayerPrefsHelper.BeginnerHintProgress++;
            BeginnerHint.subProgress = 0;
            detailPanel.SetAllow(false);
            MonoSingleton<MenuManager>.instance.SetAllow("MyPage", true);
        }

        detailPanel.Close();
    }

    /// <summary>
    /// クエスト破棄時のコールバック
    /// </summary>
    /// <param name="json">json情報</param>
    private void QuestDestroyCallback(string json)
    {
        MonoSingleton<DialogManager>.instance.waitDialog.Close();

        response_QuestDestroy response;
        if (!ResponseHelper.CheckResponse<response_QuestDestroy>(json,
            out response, MonoSingleton<DialogManager>.instance.modalDialog))
        {
            detailPanel.Reset();
            return;
        }

        for (int i = 0; i < questList.Count; i++)
        {
            common.Quest quest = questList[i];
            if (quest.mst_quest_id == response.trn_quest.mst_quest_id)
            {
                quest.clear_flag = response.trn_quest.clear_flg;
                questList[i] = quest;
                break;
            }
        }

        Refresh();

        // Cancelling the hinted quest rolls progress back one step, restores sub step 1 and the
        // cell arrow, and hides the MyPage arrow. detailPanel.quest still holds the cancelled
        // quest here.
        if ((PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart
            && detailPanel.quest.mst_quest_id == 1)
            || (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry
            && detailPanel.quest.mst_quest_id == 2))
        {
            PlayerPrefsHelper.BeginnerHintProgress--;
            BeginnerHint.subProgress = 1;
            firstQuestCellButton.SetAllow(true);
            MonoSingleton<MenuManager>.instance.SetAllow("MyPage", false);
        }

        detailPanel.Close();
    }

    /// <summary>
    /// 報酬受取り時のコールバック
    /// </summary>
    /// <param name="json">json情報</param>
    private void QuestRewardCallback(string json)
    {
        MonoSingleton<DialogManager>.instance.waitDialog.Close();

        Debug.Log("quest reward" + System.Environment.NewLine + json);

        response_QuestReward response;
        if (!ResponseHelper.CheckResponse<response_QuestReward>(json,
            out response, MonoSingleton<DialogManager>.instance.modalDialog))
        {
            return;
        }

        MonoSingleton<AudioManager>.instance.PlaySE("se_0016");
        // If storing the reward fails, a write error dialog is shown, and the user data and list
        // are not refreshed.
        if (!QuestDatabase.Reward(response.reward))
        {
            MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(
                ErrorType.WriteError, true);
            return;
        }

        // ユーザー情報取得
        MonoSingleton<MenuManager>.instance.UpdateUserData();
        // ガチャ所持数情報取得
        MonoSingleton<MenuManager>.instance.UpdateGachashopCount();

        common.Quest q = new common.Quest();
        // Finds the cleared quest to get its reward text. If no id matches, q is left as the last
        // element scanned, or a new Quest when the list is empty.
        for (int i = 0; i < questList.Count; i++)
        {
            q = questList[i];
            if (q.mst_quest_id == response.trn_quest.mst_quest_id)
            {
                break;
            }
        }

        // Collecting at hint progress 4 or 8 with sub step 2 advances progress to 5 or 9 and sets
        // sub step 1 for the next step.
        if ((PlayerPrefsHelper.BeginnerHintProgress == 4
            && BeginnerHint.subProgress == 2)
            || (PlayerPrefsHelper.BeginnerHintProgress == 8
            && BeginnerHint.subProgress == 2))
        {
            PlayerPrefsHelper.BeginnerHintProgress++;
            BeginnerHint.subProgress = 1;
        }

        string message = RichTextChanger.Change(q.reward_text) + System.Environment.NewLine;
        message += "を受け取りました";
        // Collecting a quest with id 10 or above sets the register flag once, which opens the
        // review dialog after the reload.
        if (response.trn_quest.mst_quest_id >= 10)
        {
            if (PlayerPrefsHelper.RegisterFlag == 0)
            {
                PlayerPrefsHelper.RegisterFlag = 1;
            }
        }
        // Closing the message calls QuestInquire, which reloads the list from the server.
        MonoSingleton<DialogManager>.instance.modalDialog.Message(message, string.Empty,
            QuestInquire);
    }

    #endregion Quest System

    #region Shake

    /// <summary>
    /// 揺らされた時の処理
    /// </summary>
    private void OnShake()
    {
        // Any value above 1 means a tween is running, so the shake is ignored. From 0, a 30% roll
        // moves to x -848 and ends in state 1; otherwise the move is to -228 and ends back at 0.
        // From 1, the move is to -848 and ends at 0.
        if (shakeStatus > 1)
        {
            return;
        }

        float x = -228f;
        if (shakeStatus == 0)
        {
            if(ProbabilityHelper.IsHit(0.3f))
            {
                shakeStatus = 3;
                x = -848;
            }
            else 
            {
                shakeStatus = 2;
            }
        }
        else if (shakeStatus == 1)
        {
            shakeStatus = 2;
            x = -848;
        }
        else
        {
            shakeStatus = 2;
        }

        Hashtable hash = iTween.Hash("x", x,
            "islocal", true,
            "time", 0.28f,
            "easetype", iTween.EaseType.easeInQuad,
            "oncompletetarget", gameObject,
            "oncomplete", "OnCompleteNaviOut");
        iTween.MoveTo(navigator.charaPort.gameObject, hash);
    }

    /// <summary>
    /// 案内人が引っ込んだ時の処理
    /// </summary>
    private void OnCompleteNaviOut()
    {
        // State 2 moves the navigator to the first sibling index and state 3 to index 3, before it
        // slides back to x -128.
        if (shakeStatus == 2)
        {
            navigator.transform.SetSiblingIndex(0);
        }
        else
        {
            navigator.transform.SetSiblingIndex(3);
        }
        Hashtable hash = iTween.Hash("x", -128,
            "islocal", true,
            "time", 0.36f,
            "easetype", iTween.EaseType.easeOutQuad,
            "oncompletetarget", gameObject,
            "oncomplete", "OnCompleteNaviIn");
        iTween.MoveTo(navigator.charaPort.gameObject, hash);
    }

    /// <summary>
    /// 案内人が出て来た時の処理
    /// </summary>
    private void OnCompleteNaviIn()
    {
        if (shakeStatus == 2)
        {
            shakeStatus = 0;
        }
        else
        {
            shakeStatus = 1;
        }
    }

    #endregion Shake

    /// <summary>
    /// Called by QuestDetailPanel after its close tween. QuestStartCallback sets sub step 0 before
    /// closing, so this only fires when the panel closes without a successful accept; it returns
    /// the hint to sub step 1 and shows the cell arrow again.
    /// </summary>
    public void OnCloseDetailPanel()
    {
        if (firstQuestCellButton == null)
        {
            return;
        }
        if ((PlayerPrefsHelper.BeginnerHintProgress == 1
            && BeginnerHint.subProgress == 2)
            || (PlayerPrefsHelper.BeginnerHintProgress == 5
            && BeginnerHint.subProgress == 2))
        {
            BeginnerHint.subProgress = 1;
            firstQuestCellButton.SetAllow(true);
        }
    }
}
