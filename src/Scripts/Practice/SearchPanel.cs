/*
 * Lists practice rooms and runs a practice match against a chosen one. Connect sends the room
 * number typed in the input field, OnCompleteGetRecruitRoom fills the scroll view with one cell
 * per room, and a cell click opens a detail dialog whose confirm posts the run with the first
 * party leader. OnCompleteRun writes the reward, records the outcome in fields and starts
 * PracticeDirectStage. When that stage ends it calls AnimationEnd, which shows the result; closing
 * the result either returns to the top panel, clears the search or searches again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using util;
using response;
using send;

namespace Practice
{
    public class SearchPanel : MonoBehaviour
    {
        /// <summary>
        /// Seconds after a search response before the search button can be pressed again.
        /// </summary>
        private const float SEARCH_TIME = 1.5f;

        #region SerializeField

        [Header("Inspectors")]
        [SerializeField] SubTitle subTitle;
        [SerializeField] InputField inputField;
        [SerializeField] ScrollRect scrollRect;
        [SerializeField] GameObject notRequiredText;
        [SerializeField] Button searchButton;
        [Header("Panels")]
        [SerializeField] TopPanel topPanel;
        [SerializeField] UserDetailDialog userDetailDialog;
        [SerializeField] PracticeDirectStage directStage;
        [Header("Prefabs")]
        [SerializeField] UserCellButton userCellButton;

        #endregion SerializeField

        /// <summary>
        /// Cells currently in the scroll view, kept so their click handlers can be removed before
        /// the cells are destroyed.
        /// </summary>
        List<UserCellButton> userCellButtons = new List<UserCellButton>();
        PracticeRoomDetail[] roomDetails;
        /// <summary>
        /// Room chosen by the last cell click; OnCloseUserDetail and the direct stage read it.
        /// </summary>
        PracticeRoomDetail practiceRoomDetail;

        private string room_no;
        private string user_name;
        private string item_string;
        /// <summary>
        /// Tells the top panel, on return, whether a match was run since Open.
        /// </summary>
        private bool isExec;
        private bool isVictory;
        private bool isJoinOver;
        /// <summary>
        /// True when the last search had an empty room number, so the list is fetched again after
        /// the result.
        /// </summary>
        private bool isReconnect;

        void Start()
        {
            subTitle.SetInformation("◆乱稽古　<size=24>乱稽古相手を選択してください</size>");
        }

        #region Button

        public void OnClick_SearchButton()
        {
            AudioManager.instance.PlayYes();
            Connect();
        }

        private void Connect()
        {
            // Old cells are removed before the request, because Refresh only appends and would
            // otherwise duplicate them.
            DestroyButtons();
            // Disabled until SEARCH_TIME after a successful response.
            searchButton.interactable = false;

            DialogManager.instance.waitDialog.Connecting();
            room_no = inputField.text;
            HttpManager.instance.Post(URL.PRACTICE_GET_RECRUIT_ROOM, new send_PracticeRecruitRoom(room_no), OnCompleteGetRecruitRoom);
        }

        private void OnCompleteGetRecruitRoom(string json)
        {
            Debug.Log(json);
            DialogManager.instance.waitDialog.Close();

            response_PracticeRecruitRoom rsp;
            if (ResponseHelper.CheckResponse(json, out rsp, DialogManager.instance.modalDialog) == false)
                return;

            roomDetails = rsp.room;
            Refresh();

            // CancelInvoke drops any pending re-enable so only one timer runs, and the button
            // becomes interactable 1.5 seconds after this response.
            if(!searchButton.interactable)
            {
                CancelInvoke();
                Invoke("ActiveSearchButton", SEARCH_TIME);
            }
        }

        private void ActiveSearchButton()
        {
            searchButton.interactable = true;
        }

        private void Refresh()
        {
            // Each room gets a new cell subscribed to OnUserCellClick; an empty array shows the
            // no-room text instead.
            for (int i = 0; i < roomDetails.Length; i++)
            {
                PracticeRoomDetail prd = roomDetails[i];
                UserCellButton ucb = scrollRect.content.InstantiateChild<UserCellButton>(userCellButton.gameObject, string.Empty);
                ucb.SetInformation(prd);
                ucb.OnUserCellClick += OnUserCellClick;
                userCellButtons.Add(ucb);
            }
            notRequiredText.SetActive(roomDetails.Length == 0);
        }

        private void OnUserCellClick(PracticeRoomDetail prd)
        {
            practiceRoomDetail = prd;
            AudioManager.instance.PlayYes();
            userDetailDialog.Open(prd, OnCloseUserDetail);
        }

        private void OnCloseUserDetail(int n)
        {
            // A button index of 0 cancels; any other index starts the match.
            if (n == 0)
                return;

            DialogManager.instance.waitDialog.Connecting();
            // The name is saved now because the result message is built from it later.
            user_name = practiceRoomDetail.name;
            common.Character c = PartyDatabase.GetFirstPartyLeader();
            HttpManager.instance.Post(URL.PRACTICE_RUN, new send_PracticeRecruitRoom(practiceRoomDetail.no, c), OnCompleteRun);
        }

        /// <summary>
        /// A failed reward write stops here, before analytics, the outcome fields and the direct
        /// stage.
        /// </summary>
        private void OnCompleteRun(string json)
        {
            Debug.Log(json);
            DialogManager.instance.waitDialog.Close();

            response_PracticeRun rsp;
            if (ResponseHelper.CheckResponse(json, out rsp, DialogManager.instance.modalDialog) == false)
                return;

            //【処理】報酬の書き込み
            if (!RewardDatabase.Reward(rsp.reward))
            {
                DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
                return;
            }
            
            AnalyticsHelper.Practice("guest");

            item_string = rsp.item_string;
            isExec = true;
            isVictory = rsp.victory == 1;
            // Zero remaining joins sends the user back to the top panel after the result dialog.
            isJoinOver = rsp.join_count.rest == 0;
            isReconnect = string.IsNullOrEmpty(room_no);

            directStage.Open(practiceRoomDetail, rsp);
        }

        /// <summary>
        /// Called by PracticeDirectStage once its animation ends; the message uses the fields set
        /// in OnCompleteRun.
        /// </summary>
        public void AnimationEnd()
        {
            string message = string.Format("{0}さんに乱稽古を挑み\n{1}\n\n報酬を受け取りました\n\n{2}", user_name, isVictory == true ? "勝利しました" : "敗北しました", item_string);
            DialogManager.instance.modalDialog.Message(message, "乱稽古完了", OnCloseReward);

            MenuManager.instance.UpdateUserData();
            MenuManager.instance.UpdateGachashopCount();
        }

        private void OnCloseReward(int button)
        {
            // Running out of joins takes priority over both the clear path and the search-again
            // path.
            if (isJoinOver == true)
            {
                Close();
                topPanel.Open(true);
                return;
            }

            // A search by room number is cleared; a general listing is fetched again to show the
            // current rooms.
            if (isReconnect == false)
            {
                inputField.text = string.Empty;
                DestroyButtons();
            }
            else
            {
                Connect();
            }
        }


        public void Open()
        {
            // Reset so that returning without a match passes false to the top panel.
            isExec = false;
            gameObject.SetActive(true);
            Connect();
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        public void OnClick_ResetButton()
        {
            AudioManager.instance.PlayNo();
            inputField.text = string.Empty;
        }

        public void OnClick_ReturnButton()
        {
            AudioManager.instance.PlayReturn();
            Close();
            topPanel.Open(isExec);
        }

        #endregion Button

        /// <summary>
        /// Handlers are detached before the list is cleared and the child objects are destroyed, so
        /// the removed cells no longer hold this panel's handler.
        /// </summary>
        private void DestroyButtons()
        {
            for (int i = 0; i < userCellButtons.Count; i++)
            {
                userCellButtons[i].OnUserCellClick -= OnUserCellClick;
            }

            userCellButtons.Clear();
            scrollRect.content.DestroyChildren();
        }
    }
}
