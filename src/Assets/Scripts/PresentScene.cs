/*
 * Shows the player's gift and message inbox as a paged list fetched from the server, and lets the
 * player filter, open and receive items. Start builds one tab toggle per tabName entry and
 * requests page 1. GetMessageListCallback appends cells for each page, and NextMessageList
 * requests further pages until an empty page marks the end. Opening a cell fetches its detail by
 * message_id. Receiving one gift or all pending gifts posts to the receive endpoint. On success
 * the side menu is refreshed, and after the confirmation dialog the list is cleared and reloaded
 * from page 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PresentScene : MonoBehaviour {
    [Header("Inspector")]
    [SerializeField] private SubTitle subTitle;
    [SerializeField] private string[] tabName;
    [SerializeField] private GameObject tabLayout;
    [SerializeField] private ScrollRect scrollView;
    [SerializeField] private Present.PresentCellButton cellButton;
    [SerializeField] private Present.PresentDetailPanel detailPanel;
    [SerializeField] private Button bulkButton;
    [SerializeField] private Text countText;

    [Header("Prefab")]
    [SerializeField] private TabToggle tabToggle;

    /// <summary>
    /// Set when a page comes back empty. It blocks further page loads until ConfirmMessageCallback
    /// clears it.
    /// </summary>
    private bool isPresentListEnd;
    /// <summary>
    /// Page number sent with list requests, starting at 1. Detail requests send page 0 with a
    /// message_id instead.
    /// </summary>
    private int page = 1;

    /// <summary>
    /// The cell chosen in Onclick_PresentBox. The detail callback and OnClick_YesButton read it
    /// later, so a cell must be opened first.
    /// </summary>
    private Present.PresentCellButton presentCellButton;
    private def.PresentFilter currentFilter;
    /// <summary>
    /// Message ids gathered by OnClick_BulkButton and sent only after the player confirms.
    /// </summary>
    private List<string> presentList = new List<string>();

    /// <summary>
    /// Counts gifts not yet received plus messages not yet read across all loaded pages. It is
    /// reset only when page 1 arrives.
    /// </summary>
    private int notReceivedCount;
    private bool isNewMessageOpen;

    private void Start() {
        util.MonoSingleton<GameManager>.instance.InitMenuScene();
        subTitle.SetInformation("◆贈物　<size=24>受け取る贈物を選択してください</size>");

        // Each toggle gets its array index, and SelectTab casts that index to def.PresentFilter,
        // so the tabName order must follow that enum.
        for(int i = 0; i < tabName.Length; i++) {
            TabToggle toggle = Instantiate(tabToggle);
            toggle.name = tabToggle.name + i;
            toggle.SetInformation(i, tabName[i]);
            toggle.transform.SetParent(tabLayout.transform, false);

            EventTrigger et = toggle.GetComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.Select;
            entry.callback.AddListener((eventData) => { SelectTab(eventData); });
            et.triggers.Add(entry);
        }

        LoadPresentList();
    }

    private void SelectTab(BaseEventData eventData) {
        util.MonoSingleton<AudioManager>.instance.PlaySelect();
        // The toggle is taken from the event's selected object, so the trigger must sit on the
        // TabToggle's own GameObject.
        TabToggle toggle = eventData.selectedObject.GetComponent<TabToggle>();
        currentFilter = (def.PresentFilter)toggle.index;
        FilteringList(currentFilter);
    }

    private void FilteringList(def.PresentFilter filter) {
        // All reactivates every cell. Any other filter hides received gifts and read messages and
        // leaves other cells as they are.
        if(filter == def.PresentFilter.All) {
            for(int i = 0; i < scrollView.content.childCount; i++) {
                scrollView.content.GetChild(i).gameObject.SetActive(true);
            }
        } else {
            for(int i = 0; i < scrollView.content.childCount; i++) {
                var cell = scrollView.content.GetChild(i).GetComponent<Present.PresentCellButton>();

                if(cell.box.isType == def.PresentType.Present) {
                    if(cell.box.IsStatus == def.PresentStatus.Received) {
                        cell.gameObject.SetActive(false);
                    }
                } else {
                    if(cell.box.IsStatus == def.PresentStatus.AlreadyRead) {
                        cell.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void OnClick_ReturnButton() {
        util.MonoSingleton<AudioManager>.instance.PlayReturn();
        ChangeSubScene("MyPage");
    }

    public void ChangeSubScene(string sceneName) {
        util.MonoSingleton<GameManager>.instance.ChangeSubScene(sceneName);
    }

    public void LoadPresentList() {
        if(isPresentListEnd) return;

        // リスト読み込み
        if(!util.MonoSingleton<GameManager>.instance.isChangeSceneBusy) {
            util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
        }
        var param = new send.send_GetMessage(page, 0);
        util.MonoSingleton<HttpManager>.instance.Post(URL.GET_MESSAGE, param, GetMessageListCallback);
    }

    private void GetMessageListCallback(string json) {
        if(!util.MonoSingleton<GameManager>.instance.isChangeSceneBusy) {
            util.MonoSingleton<DialogManager>.instance.waitDialog.Close();
        }
        response.response_GetMessage response;
        // The scene-change busy flag is cleared on both the failure path and the success path.
        if(!util.ResponseHelper.CheckResponse(json, out response, util.MonoSingleton<DialogManager>.instance.modalDialog)) {
            util.MonoSingleton<GameManager>.instance.isChangeSceneBusy = false;
            return;
        }

        // リストの終端対策
        if(response.message_list.item.Length == 0) {
            isPresentListEnd = true;
        }

        // フィルタリング実施
        List<response.MessageBox> handledList = new List<response.MessageBox>();
        List<response.MessageBox> sortedList = new List<response.MessageBox>();
        foreach(var item in response.message_list.item) {
            if(item.isType == def.PresentType.Present) {
                if(item.IsStatus != def.PresentStatus.Received) {
                    sortedList.Add(item);
                } else {
                    handledList.Add(item);
                }
            } else {
                if(item.IsStatus != def.PresentStatus.AlreadyRead) {
                    sortedList.Add(item);
                } else {
                    handledList.Add(item);
                }
            }
        }
        sortedList.AddRange(handledList);

        // The total restarts only on page 1, so later pages add to it. receivingCount covers only
        // this page's unreceived gifts.
        if(page == 1) notReceivedCount = 0;
        int receivingCount = 0;
        for(int i = 0; i < sortedList.Count; i++) {
            Present.PresentCellButton button = Instantiate(cellButton);
            button.transform.SetParent(scrollView.content, false);
            button.SetInformation(sortedList[i]);
            if(sortedList[i].isType == def.PresentType.Present && sortedList[i].IsStatus != def.PresentStatus.Received) {
                notReceivedCount++;
                receivingCount++;
            } else if(sortedList[i].isType == def.PresentType.Message && sortedList[i].IsStatus != def.PresentStatus.AlreadyRead) {
                notReceivedCount++;
            }
        }
        // Example: page 1 with 2 pending gifts enables the button; page 2 with none keeps it
        // enabled through the page > 1 term; a reloaded page 1 with none disables it.
        bulkButton.interactable = receivingCount > 0 || (page > 1 && bulkButton.interactable);

        UpdateCountText();

        // フェードインさせて読み込み終了
        util.MonoSingleton<GameManager>.instance.isChangeSceneBusy = false;
    }

    private void UpdateCountText() {
        // The count turns red from 90 upward (89 white, 90 red) and is shown against a fixed 100.
        string color = notReceivedCount < 90 ? "#FFFFFF" : "#FF0000";
        countText.text = string.Format("<color={1}>{0}</color>/100", notReceivedCount, color);
    }

    #region 使っていない
    private static int CompareReceived(response.MessageBox a, response.MessageBox b) {
        if(a.IsStatus != def.PresentStatus.Received && b.IsStatus == def.PresentStatus.Received) {
            return -1;
        }
        DateTime aDate = DateTime.Parse(a.regist_date);
        DateTime bDate = DateTime.Parse(b.regist_date);
        return DateTime.Compare(aDate, bDate);
    }
    #endregion

    public void NextMessageList(BaseEventData eventData) {
        if(isPresentListEnd) return;
        page++;
        LoadPresentList();
    }

    /// <summary>
    /// Records whether the cell was unread when clicked, so the detail callback can decide whether
    /// closing the message should lower the count.
    /// </summary>
    public void Onclick_PresentBox(Present.PresentCellButton pcb) {
        presentCellButton = pcb;
        util.MonoSingleton<AudioManager>.instance.PlayYes();
        util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
        isNewMessageOpen = pcb.box.IsStatus == def.PresentStatus.NotRead;
        // Page 0 with this message_id asks for one message's detail instead of a list page.
        var param = new send.send_GetMessage(0, pcb.box.message_id);
        util.MonoSingleton<HttpManager>.instance.Post(URL.GET_MESSAGE, param, GetMessageDetailCallback);
    }

    private void GetMessageDetailCallback(string json) {
        util.MonoSingleton<DialogManager>.instance.waitDialog.Close();

        response.response_GetMessage response;
        if(!util.ResponseHelper.CheckResponse(json, out response, util.MonoSingleton<DialogManager>.instance.modalDialog)) return;

        // 詳細情報の表示を開始させる
        if(presentCellButton.box.isType == def.PresentType.Present) {
            detailPanel.Present(presentCellButton.box, response.message_detail);
        } else {
            // 新規メッセージの場合は閉じたあとにコールバックが必要
            if(isNewMessageOpen) {
                detailPanel.Message(presentCellButton.box, response.message_detail, OnCloseMessage);
            } else {
                detailPanel.Message(presentCellButton.box, response.message_detail);
            }
        }

        // 該当ボタンの見た目を変更する。
        presentCellButton.UpdateInformation(response.message_detail.view_flg);

    }


    /// <summary>
    /// Runs when a newly opened message is closed. It takes one item off the unhandled count,
    /// floored at 0, and redraws the counter.
    /// </summary>
    private void OnCloseMessage() {
        notReceivedCount--;
        if(notReceivedCount < 0) {
            notReceivedCount = 0;
        }
        UpdateCountText();
    }

    // 受け取るボタンを選択した場合
    public void OnClick_YesButton() {
        util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
        // Receives only the selected cell's gift, sent as a list with one id.
        var list = new string[] { presentCellButton.box.message_id.ToString() };
        var param = new send.send_PresentReceive(list);
        util.MonoSingleton<HttpManager>.instance.Post(URL.PRESENT_RECEIVE, param, PresentReceiveCallback);
    }

    private void PresentReceiveCallback(string json) {
        util.MonoSingleton<DialogManager>.instance.waitDialog.Close();
        Debug.Log(json);
        response.response_PresentReceive response;
        if(!util.ResponseHelper.CheckResponse(json, out response, util.MonoSingleton<DialogManager>.instance.modalDialog)) return;

        // result_flg 0 shows an error and returns, leaving the list and local data unchanged.
        if(response.message_item_get_result.result_flg == 0) {
            util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage("贈物を受け取れませんでした");
            return;
        }

        // When RewardDatabase.Reward returns false, a write error dialog is shown and the side
        // menu and list are not refreshed.
        if(!RewardDatabase.Reward(response.message_item_get_result)) {
            util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true);
            return;
        }

        // サイドメニューの更新
        util.MonoSingleton<MenuManager>.instance.UpdateUserData();
        util.MonoSingleton<MenuManager>.instance.UpdateGachashopCount();

        // メッセージの表示
        string message = "贈物を受け取りました";
        // The obtained-item text is added after a blank line, only when the server sends it.
        if(response.message_item_get_result.item_string != null) {
            message += "\n\n" + response.message_item_get_result.item_string;
        }
        util.MonoSingleton<DialogManager>.instance.modalDialog.Message(message, string.Empty, ConfirmMessageCallback);
    }

    // 再度読み込み
    public void ConfirmMessageCallback(int n) {
        // Resets paging and destroys every cell before reloading page 1, so notReceivedCount
        // restarts and newly received gifts move into the handled group.
        page = 1;
        isPresentListEnd = false;
        scrollView.content.DestroyChildren();
        LoadPresentList();
    }

    // 選択した項目にまとめて受け取れるものがあるかどうか
    public void OnClick_BulkButton() {
        util.MonoSingleton<AudioManager>.instance.PlayYes();
        presentList.Clear();
        // Only loaded cells are scanned, so gifts on pages not yet fetched are left out. Cells
        // hidden by a filter are still included because every child is visited.
        foreach(Transform t in scrollView.content) {
            Present.PresentCellButton pcb = t.GetComponent<Present.PresentCellButton>();
            if(pcb.box.isType != def.PresentType.Present) continue;
            if(pcb.box.IsStatus == def.PresentStatus.Received) continue;
            presentList.Add(pcb.box.message_id.ToString());
        }
        util.MonoSingleton<DialogManager>.instance.modalDialog.Question("贈物を一括で受け取りますか？", string.Empty, ConfirmBulkPresentCallback);
    }

    /// <summary>
    /// Bulk receiving uses the same PresentReceiveCallback as single receiving, so both follow the
    /// same refresh-and-reload path.
    /// </summary>
    private void ConfirmBulkPresentCallback() {
        util.MonoSingleton<AudioManager>.instance.PlayYes();
        util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
        var param = new send.send_PresentReceive(presentList.ToArray());
        util.MonoSingleton<HttpManager>.instance.Post(URL.PRESENT_RECEIVE, param, PresentReceiveCallback);
    }
}
