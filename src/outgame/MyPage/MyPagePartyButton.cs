/*
 * One party button in the MyPage party list. SetInformation reloads the party's status from
 * PartyDatabase and sets the background, number and label sprites. For a party in a dungeon or
 * dead, it loads return and end times from the dungeon log, registers a local push and runs
 * updateTimeText, which switches the status to Return or Dead when a time is reached. A tap posts
 * a dungeon finish for returned or dead parties, or slides out to the detail panel for the rest.
 * Holding 0.9 seconds on a waiting, non-empty party opens the break-up panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MyPage
{
    public class MyPagePartyButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        #region Inspectors

        [Header("Inspectors")]
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private Button button;
        [SerializeField] private Image NumberImage;
        [SerializeField] private Image CharacterImage;
        [SerializeField] private Image LabelImage;
        [SerializeField] private Text TimeText;
        [SerializeField] private MyPageScene myPageScene;

        [SerializeField] private GameObject allow;

        [SerializeField] private Image bg;

        [SerializeField] private RectTransform anchor;

        [Header("Sprite")]
        [SerializeField] private Sprite[] Background;
        [SerializeField] private Sprite[] Label;
        [SerializeField] private Sprite[] NumberNormal;
        [SerializeField] private Sprite[] NumberSortie;

        [Header("Panel")]
        [SerializeField] private MyPagePartySelectPanel partySelectPanel;
        [SerializeField] private MyPagePartyDetailPanel partyDetailPanel;
        [SerializeField] private MyPageReturnAnimationPanel ReturnAnimationPanel;
        [SerializeField] private MyPageBreakUpPanel breakUpPanel;

        #endregion

        #region Properties

        private bool isSortieError = false;
        
        /// <summary>
        /// Seconds until returnEndDate, truncated and clamped at 0: 12.7 seconds ahead gives 12,
        /// and a past time gives 0. With no stored time it returns partyIndex + 10000000, for
        /// example 10000002 for index 2.
        /// </summary>
        public int ReturnEndDate
        {
            get
            {
                if (this.returnEndDate == null)
                {
                    return partyIndex + 10000000;
                }

                TimeSpan diff = this.returnEndDate.Value - GameManager.instance.GetCurrentDateTime();

                int diffSec = (int)diff.TotalSeconds;

                if (diffSec < 0)
                {
                    diffSec = 0;
                }

                return diffSec;
            }
        }

        /// <summary>
        /// Same rule as ReturnEndDate, applied to returnDdate.
        /// </summary>
        public int ReturnDdate
        {
            get
            {
                if (this.returnDdate == null)
                {
                    return partyIndex + 10000000;
                }

                TimeSpan diff = this.returnDdate.Value - GameManager.instance.GetCurrentDateTime();

                int diffSec = (int)diff.TotalSeconds;

                if (diffSec < 0)
                {
                    diffSec = 0;
                }

                return diffSec;
            }
        }

        /// <summary>
        /// Gives partyIndex (for example 1) for a returned party. Other statuses give the countdown
        /// in seconds, or partyIndex + 10000000 when no return time is loaded.
        /// </summary>
        public int SortReturn
        {
            get
            {
                if (this.partyStatus == common.Party.Status.Return) //帰還済みの場合更新されない帰還時間があるため
                {
                    return partyIndex;
                }
                else
                {
                    return this.ReturnDdate;
                }
            }
        }

        #endregion

        #region Fields

        public int partyID;

        public int partyIndex;

        /// <summary>
        /// End time from the dungeon log; when updateTimeText reaches it, the party is marked Dead.
        /// </summary>
        private DateTime? returnEndDate;

        /// <summary>
        /// Return time from the dungeon log; reaching it marks the party Return. Stays null until
        /// SetDungeonInfo loads a log.
        /// </summary>
        private DateTime? returnDdate;

        private int dungeonId;

        /// <summary>
        /// The countdown coroutine now running, or null.
        /// </summary>
        IEnumerator routine;

        private common.Party.Status partyStatus;

        #endregion

        #region MonoBehaviour Callback

        private void Start() {
        }

        #endregion

        #region Public Methods

        public void SetPosition(int i, float x, float y)
        {
            // Places the button 720 units right of x, then slides it in. Button i waits i * 0.04
            // s, so i = 3 starts after 0.12 s.
            this.rectTransform.localPosition = new Vector3(x + 720.0f, y, 0.0f);
            iTween.Stop(this.gameObject);

            Hashtable hash = iTween.Hash(
                "x", x,
                "islocal", true,
                "time", 0.36f,
                "delay", i * 0.04f,
                "easetype", iTween.EaseType.easeOutQuad,
                "oncomplete", "OnCompleteSlideIn");
            iTween.MoveTo(this.gameObject, hash);
        }

        private void OnCompleteSlideIn()
        {

        }

        public void SetInformation(common.Party party, bool isSortieError = false)
        {
            this.partyID = party.id;
            this.partyIndex = party.party_index;
            this.partyStatus = party.status;

            this.RefreshLeader();

            this.button.onClick.AddListener(() => {
                this.OnClick_PartyButton();
            });

            this.SetInformation(isSortieError);
        }

        public void SetInformation(bool isSortieError = false)
        {
            this.isSortieError = isSortieError;

            // Clearing the cached times makes SetDungeonInfo read the log again instead of
            // returning early.
            this.returnEndDate = null;
            this.returnDdate = null;
            this.routine = null;
            // Stops any running countdown before a new one may start.
            this.StopAllCoroutines();

            //- 外側で保持しているstatusはForkしてあるので、ダンジョン参加中は最新ステータスを利用してください -

            common.Party party_data = PartyDatabase.GetPartyData(partyID);
            this.partyStatus = party_data.status;

            this.ChangeBackgroundWithNumber();
            this.ChangeLabelImage(partyStatus);

            // Return hides the timer; Dungeon and Dead run the countdown; Wait and any other
            // status hide it.
            if (this.partyStatus == common.Party.Status.Return)
            {
                this.SetDungeonInfo();
                this.TimeText.gameObject.SetActive(false);
            }
            else if (this.partyStatus == common.Party.Status.Dungeon || this.partyStatus == common.Party.Status.Dead)
            {
                this.SetDungeonInfo();
                this.routine = this.updateTimeText();
                StartCoroutine(this.routine);
            }
            else
            {
                this.TimeText.gameObject.SetActive(false);
            }
        }

        public void RefreshLeader()
        {
            common.Character leader = PartyDatabase.GetPartyLeader(this.partyID);

            bool isLeaderExist = leader != null;

            this.CharacterImage.enabled = isLeaderExist;
            if (isLeaderExist)
            {
                this.CharacterImage.sprite = AssetBundleKeeper.GetCharaIcon(leader);
            }
        }

        private void ChangeBackgroundWithNumber()
        {
            // Dungeon uses Background 1. Otherwise a sortie error uses Background 2 with the
            // sortie number sprites, and the normal case uses Background 0. The number arrays need
            // one sprite per party index.
            if (partyStatus == common.Party.Status.Dungeon)
            {
                this.bg.sprite = this.Background[1];
                this.NumberImage.sprite = this.NumberNormal[this.partyIndex];
            }
            else
            {
                if (isSortieError)
                {
                    this.bg.sprite = this.Background[2];
                    this.NumberImage.sprite = this.NumberSortie[this.partyIndex];
                }
                else
                {
                    this.bg.sprite = this.Background[0];
                    this.NumberImage.sprite = this.NumberNormal[this.partyIndex];
                }
            }
        }

        private void ChangeLabelImage(common.Party.Status status)
        {
            // Wait and any unlisted status hide the label; the others pick Label 0, 1 or 2.
            this.LabelImage.enabled = true;
            switch (status)
            {
                case common.Party.Status.Dungeon:
                    this.LabelImage.sprite = this.Label[0];
                    break;

                case common.Party.Status.Return:
                    this.LabelImage.sprite = this.Label[1];
                    break;

                case common.Party.Status.Dead:
                    this.LabelImage.sprite = this.Label[2];
                    break;

                case common.Party.Status.Wait:
                default:
                    this.LabelImage.enabled = false;
                    break;
            }
        }

        private void SetDungeonInfo()
        {
            // Times are already loaded, so the text is only shown again.
            if (this.returnDdate != null)
            {
                this.TimeText.gameObject.SetActive(true);	// 事前に表示が前のものが残る現象の回避
                return;
            }

            //データベースからデータを引っ張る
            local.local_dungeon_logs ddate = DungeonDatabase.GetDatabaseEndDate(partyID);

            // With no log row the times stay null, so updateTimeText ends at once.
            if (ddate == null)
            {
                return;
            }

            //ローカルプッシュを登録する
            returnEndDate = ddate.EndDate;
            returnDdate = ddate.Ddate;
            dungeonId = ddate.mst_dungeon_id;

            // Only the earlier of EndDate and Ddate gets a push, and only while it is still in the
            // future. For example, an end in 5 minutes and a return in 20 minutes register the
            // defeat message at the end time.
            if (ddate.EndDate.CompareTo(ddate.Ddate) < 0)	// 帰還時刻が終了時刻より早い場合
            {
                // 終了時刻以前に登録が行われた場合しか登録しない
                if (ddate.EndDate.CompareTo(GameManager.instance.GetCurrentDateTime()) > 0)
                {
                    NotificationHelper.LocalPushRegister(this.partyIndex, def.defParty.GetPartyName(this.partyIndex) + "が全滅しました", ddate.EndDate);
                }
            }
            else                                        // 終了時刻が帰還時刻より早いか同じ場合
            {
                // 帰還時刻以前に登録が行われた場合しか登録しない
                if (ddate.Ddate.CompareTo(GameManager.instance.GetCurrentDateTime()) > 0)
                {
                    NotificationHelper.LocalPushRegister(this.partyIndex, def.defParty.GetPartyName(this.partyIndex) + "が帰還しました", ddate.Ddate);
                }
            }

            this.TimeText.gameObject.SetActive(true);
        }

        #endregion

        #region UI_Callbacks

        private void OnClick_PartyButton()
        {
            // The lock sits on the shared select panel, so one tap blocks every party button that
            // uses that panel.
            if (this.partySelectPanel.isClickLock)
            {
                return;
            }

            util.MonoSingleton<AudioManager>.instance.PlaySE("se_0006", 0.0f);
            this.partySelectPanel.isClickLock = true;
            // Later screens read the chosen party from here; LogScene, for one, loads its log by
            // selectPartyID.
            util.MonoSingleton<GameManager>.instance.selectPartyID = this.partyID;

            if (this.partyStatus == common.Party.Status.Return || this.partyStatus == common.Party.Status.Dead)
            {
                this.OnClick_ReturnAnimation();
            }
            else
            {
                this.OnClick_OpenPartyDetail();
            }
        }

        private void OnClick_ReturnAnimation()
        {
            // During the DungeonEntry or SecondStageEntry hint at sub-step 1, tapping the first
            // party advances the hint to 2 and hides the arrow.
            if (
                (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.DungeonEntry &&
                    BeginnerHint.subProgress == 1 && partyIndex == 0
                ) ||
                (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.SecondStageEntry &&
                    BeginnerHint.subProgress == 1 && partyIndex == 0
                )
            )
            {
                BeginnerHint.subProgress = 2;
                this.allow.SetActive(false);
            }

            util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();

            // The reply goes to MyPageScene.ExecPartyReturn together with the dungeonId that
            // SetDungeonInfo loaded.
            util.MonoSingleton<HttpManager>.instance.Post<send.send_DungeonFinish>(URL.DUNGEON_FINISH, new send.send_DungeonFinish(), this.DungeonFinishCallback);
        }

        //クリック挙動
        private void DungeonFinishCallback(string json)
        {
            this.myPageScene.ExecPartyReturn(json, this.dungeonId);
        }

        private void OnClick_OpenPartyDetail()
        {
            if (
                (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart &&
                BeginnerHint.subProgress == 1 && partyIndex == 0) ||
                (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry &&
                BeginnerHint.subProgress == 1 && partyIndex == 0)
            )
            {
                // Moves sub-step 1 to 2, the value that MyPageScene.OnClick_SortieButton checks.
                BeginnerHint.subProgress += 1;
                this.allow.SetActive(false);
            }

            // Slides the button down to y -540 over 0.28 s; the detail panel opens only when the
            // slide finishes.
            Hashtable hash = iTween.Hash(
                "y", -540,
                "islocal", true,
                "time", 0.28f,
                "easetype", iTween.EaseType.easeInQuad,
                "oncompletetarget", this.gameObject,
                "oncomplete", "OnCompleteButtonOut");
            iTween.MoveTo(this.gameObject, hash);

        }

        private void OnCompleteButtonOut()
        {
            this.partyDetailPanel.Open();
        }

        #endregion

        #region AnimationEvents

        public void AnimeButtonIn()
        {
            // Moves the button back up to y -40.
            Hashtable hash = iTween.Hash(
                "y", -40,
                "islocal", true,
                "time", 0.22f,
                "easetype", iTween.EaseType.easeOutQuad,
                "oncompletetarget", this.gameObject,
                "oncomplete", "OnCompleteButtonIn");
            iTween.MoveTo(this.gameObject, hash);
        }

        private void OnCompleteButtonIn()
        {

        }

        #endregion

        IEnumerator updateTimeText()
        {
            // With no return time loaded, there is nothing to count down.
            if (this.returnDdate == null)
            {
                yield break;
            }

            while (true)
            {
                if (this.returnDdate == null)
                {
                    yield return def.Time.WAIT_FOR_SECOND_0_5;
                }

				// Return is checked before end, so if both reach 0 on the same tick, the party
				// becomes Return.
				int rdd = ReturnDdate;
                // TimeSpan prints as hh:mm:ss, so 3725 seconds shows as 01:02:05.
                this.TimeText.text = TimeSpan.FromSeconds(rdd).ToString();

                if (rdd == 0)
                {
                    // Stores Return in the database, then ChangeReturnStatus redraws the sprites.
                    PartyDatabase.UpdateStatus(partyID, (int)common.Party.Status.Return);
                    this.partyStatus = common.Party.Status.Return;
                    this.TimeText.gameObject.SetActive(false);

					this.returnEndDate = null;
					this.returnDdate = null;

					ChangeReturnStatus();
					routine = null;

					yield break;
                }

				int red = ReturnEndDate;
				// Reached only while the return time is still ahead, so the end time came first.
				if (red == 0)						// 死亡
				{
                    PartyDatabase.UpdateStatus(partyID, (int)common.Party.Status.Dead);
                    this.partyStatus = common.Party.Status.Dead;
                    this.TimeText.gameObject.SetActive(false);

					this.returnEndDate = null;
					this.returnDdate = null;

					ChangeBackgroundWithNumber();
					ChangeLabelImage(partyStatus);
					routine = null;

					yield break;
				}
				
                yield return def.Time.WAIT_FOR_SECOND_0_5;
                continue;
            }
        }

        /// <summary>
        /// 強制的に帰った状態にする
        /// </summary>
        public void ChangeReturnStatus()
        {
            this.ChangeBackgroundWithNumber();
            this.ChangeLabelImage(common.Party.Status.Return);
        }

        public void SetAllow(bool isShow)
        {
            this.allow.SetActive(isShow);
        }

        #region IPointerDown

        private bool isPressed = false;

        public void OnPointerDown(PointerEventData eventData)
        {
            this.isPressed = true;
            // CheckButtonPress runs after 0.9 s unless OnPointerUp cancels it first.
            this.Invoke("CheckButtonPress", 0.9f);
        }

        private void CheckButtonPress()
        {
            if (!this.isPressed)
                return;

            this.isPressed = false;

            // Parties in Dungeon, Return or Dead status ignore the long press.
            if (this.partyStatus != common.Party.Status.Wait) //帰還中のチェック
            {
                return;
            }

            if (PartyDatabase.IsEmpty(this.partyID)) //パーティメンバーのチェック
            {
                return;
            }

            util.MonoSingleton<AudioManager>.instance.PlayYes();
            this.breakUpPanel.Open(this.partyID);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!this.isPressed)
                return;

            this.isPressed = false;
            // Cancels every pending Invoke on this component; here the only one is
            // CheckButtonPress.
            this.CancelInvoke();
        }

        #endregion
    }
}
