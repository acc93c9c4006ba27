/*
 * Drives the practice top screen. It fetches the player's join count and any hosted room from the
 * server, enables the join button while joins remain, and enables the host button only when no
 * room exists. Start greys everything out through RefreshError and calls Connect. The response is
 * stored in createRoom, which Refresh, RefreshHost, the tweet handler and the TimeCountDown
 * coroutine all read. Hosting posts a create-room request with the first party leader and keeps
 * the earlier join counts in place of the new response's. A coroutine counts down to the room's
 * end time and re-enables the host side at zero.
 */
using common;
using def;
using send;
using response;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using util;

namespace Practice
{
    /// <summary>
    /// トップパネル
    /// </summary>
    public class TopPanel : MonoBehaviour
    {
		#region
		//========================================
		//　インスペクタ用変数
		[Header("Inspectors")]
		[SerializeField]
		SubTitle subTitle;
		[SerializeField]
		private Button guestButton;
		[SerializeField]
		private Text guestInfoText;
		[SerializeField]
		private Text remainingText;
		[SerializeField]
		private Button hostButton;
		[SerializeField]
		private Text hostInfoText;
		[SerializeField]
		private Text roomText;
		[SerializeField]
		private Text timeText;
		[SerializeField]
		private Button tweetButton;

		[Header("Panels")]
		[SerializeField]
		private SearchPanel searchPanel;

		[Header("Debug")]
		[SerializeField]
		private TextAsset jsonGetRoom;
		[SerializeField]
		private TextAsset jsonCreateRoom;
		//========================================
		#endregion

		/// <summary>
		/// 稽古参加残数
		/// </summary>
		response.response_PracticeCreateRoom createRoom;

		//
		// Use this for initialization
		//
		void Start()
        {
            subTitle.SetInformation("◆乱稽古　<size=24>参加か募集を選択してください</size>");
            // Every control starts disabled until a response arrives, so nothing that reads
            // createRoom can be pressed while it is still null.
            RefreshError();
			Connect();
        }



        /// <summary>
        /// 通信接続
        /// </summary>
        void Connect()
        {
            // シーン遷移中は処理しない
            if(MonoSingleton<GameManager>.instance.isChangeSceneBusy == false)
            {
				// The wait dialog is shown only when no scene change is in progress; the request
				// is posted either way.
				MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
			}

            MonoSingleton<HttpManager>.instance.Post(URL.PRACTICE_GET_TOP, new send.SendBase(), OnCompleteGetTop);
        }

        /// <summary>
        /// 通信終了
        /// </summary>
        /// <param name="json"></param>
        void OnCompleteGetTop(string json)
        {
            // シーン遷移中は処理しない
            if (MonoSingleton<GameManager>.instance.isChangeSceneBusy == false)
            {
				MonoSingleton<DialogManager>.instance.waitDialog.Close();
           }
			Debug.Log(json);

            // On failure the busy flag is cleared and the screen is reset to its disabled state.
            // createRoom keeps its previous value, which is null on the first call.
            if(ResponseHelper.CheckResponse(json, out response.response_PracticeCreateRoom response , MonoSingleton<DialogManager>.instance.modalDialog) == false)
            {
                MonoSingleton<GameManager>.instance.isChangeSceneBusy = false;

                RefreshError();
                return;
            }

            createRoom = response;

            Refresh();
            // The busy flag is cleared on success too, after the screen has been filled.
            MonoSingleton<GameManager>.instance.isChangeSceneBusy = false;
        }

        /// <summary>
        /// 最新化
        /// </summary>
        void Refresh()
        {
            // For example, rest 2 and max 5 show "2/5 回" and enable joining; rest 0 greys the join
            // side.
            var isValidGuest = createRoom.join_count.rest > 0;

            remainingText.text = string.Format("{0}/{1} 回", createRoom.join_count.rest, createRoom.join_count.max);
            guestButton.interactable = isValidGuest;
            guestInfoText.color = (isValidGuest) ? GameSystem.COLOR_NORMAL : GameSystem.COLOR_GREY_DOWN;

            // A room number above 0 means the player already hosts a room.
            RefreshHost(createRoom.room.no > 0);
        }

        /// <summary>
        /// 最新化
        /// </summary>
        /// <param name="isValid"></param>
        void RefreshHost(bool isValid)
        {
            // The host and tweet buttons are opposites: while a room exists, hosting is disabled
            // and tweeting is enabled.
            hostButton.interactable = !isValid;
            hostInfoText.color = (!isValid) ? GameSystem.COLOR_NORMAL : GameSystem.COLOR_GREY_DOWN;

            tweetButton.interactable = isValid;
            if (isValid)
            {
                roomText.text = createRoom.room.no.ToString();        

                // All coroutines are stopped before the new countdown starts, so only one
                // countdown writes timeText.
                StopAllCoroutines();
                StartCoroutine(TimeCountDown());
            }
            else
            {
                roomText.text = "――";
                timeText.text = "――";
            }
        }

        /// <summary>
        /// エラー時の最新化
        /// </summary>
        void RefreshError()
        {
            // Stopping the countdown keeps it from overwriting the placeholder text set below.
            StopAllCoroutines();

            // 参加側
            guestButton.interactable = false;
            guestInfoText.color = GameSystem.COLOR_GREY_DOWN;
            remainingText.text = "――";

            // 募集側
            hostButton.interactable = false;
            hostInfoText.color = GameSystem.COLOR_GREY_DOWN;
            roomText.text = "――";
            timeText.text = "――";
            tweetButton.interactable = false;
        }



        /// <summary>
        /// 開く
        /// </summary>
        public void Open(bool isRefresh = false)
        {
            gameObject.SetActive(true);
            // With isRefresh the data is fetched again from the server; otherwise the countdown
            // restarts from the stored createRoom.
            if (isRefresh)
            {
                Connect();
            }
            else
            {
                StopCoroutine(TimeCountDown());
                // Close deactivates the object, and Unity stops a GameObject's coroutines when it
                // is deactivated, so the countdown has to be started again on reopening.
                StartCoroutine(TimeCountDown());
            }
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void Close()
        {
            gameObject.SetActive(false);
        }
        #region
        //========================================
        //　インスペクタ用関数
        public void OnClick_GuestButton()
        {
            MonoSingleton<AudioManager>.instance.PlayYes();
            Close();

            searchPanel.Open();
        }

        public void OnClick_HostButton()
        {
            MonoSingleton<AudioManager>.instance.PlayYes();
            MonoSingleton<DialogManager>.instance.waitDialog.Connecting();

            // The first party's leader is sent with the create-room request.
            Character leader = PartyDatabase.GetFirstPartyLeader();
            MonoSingleton<HttpManager>.instance.Post(URL.PRACTICE_CREATE_ROOM, new send_PracticeCreateRoom(leader), OnCompleteCreateRoom);
        }

        void OnCompleteCreateRoom(string json)
        {
			Debug.Log(json);

            MonoSingleton<DialogManager>.instance.waitDialog.Close();
            // The wait dialog is closed before the check, so a failed response leaves only the
            // modal error.
            if (ResponseHelper.CheckResponse<response_PracticeCreateRoom>(json, out response_PracticeCreateRoom response , MonoSingleton<DialogManager>.instance.modalDialog) == false)
            {
                return;
            }

            AnalyticsHelper.Practice("host");

            // やや強引だが一時退避
            var joinRest = createRoom.join_count.rest;
            var joinMax = createRoom.join_count.max;
            // The join counts from the stored top response are copied back over the new response,
            // so the join side keeps its figures. This reads createRoom, so a top response must
            // have been stored first.
            createRoom = response;

            // 入り直し
            createRoom.join_count.rest = joinRest;
            createRoom.join_count.max = joinMax;
            Refresh();
            MonoSingleton<DialogManager>.instance.modalDialog.Message(string.Format("部屋番号 {0}", createRoom.room.no), "稽古部屋設置完了", null);
        }

        public void OnClick_TweetButton()
        {
            // Tweeting needs a room number above 0.
            if (createRoom.room.no <= 0)
            {
                return;
            }
            MonoSingleton<AudioManager>.instance.PlayYes();
            string text = string.Format("部屋番号【{0}】で乱稽古相手を募集中でござる！\n#sam_s\n#サムライスキーマ", createRoom.room.no);
            TwitterHelper.Share(text);
        }

        public void OnClick_ReturnButton()
        {
            MonoSingleton<AudioManager>.instance.PlayReturn();
            // 戻る
            MonoSingleton<GameManager>.instance.ChangeSubScene("Temple");
        }
        //========================================
        #endregion

        IEnumerator TimeCountDown()
        {
            // A room number of 0 ends the coroutine without writing the time.
            if(createRoom.room.no == 0)
            {
                yield break;
            }

            var endDateTime = createRoom.room.End_datetime;
            while (true)
            {
                var now = MonoSingleton<GameManager>.instance.GetCurrentDateTime();
                var span = endDateTime - now;

                // Remaining seconds are truncated to an int and clamped at 0. For example, 90.7
                // seconds left shows 00:01:30.
                int ts = (int)span.TotalSeconds;
                if(ts < 0)
                {
                    ts = 0;
                }

                timeText.text = TimeSpan.FromSeconds(ts).ToString();

                // At zero the host side is re-enabled and the tweet button disabled by
                // RefreshHost(false), and the loop ends.
                if(ts == 0)
                {
                    RefreshHost(false);
                    yield break;
                }

                yield return def.Time.WAIT_FOR_SECOND_0_5;
            }
        }
    }
}
