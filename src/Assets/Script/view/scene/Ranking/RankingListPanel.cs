/*
 * Shows the ranking for one dungeon series. Open records the series, sets the subtitle and loads
 * the current ranking, and the current and last buttons reload it with another ranking type. Each
 * load clears the period, own row, empty texts and cells, then posts the series id and type.
 * OnCompleteGetInfo fills the rewards, period, own row and top rows, or handles the no-ranking and
 * tallying statuses. Leaving through the return button, or after an error or tallying dialog,
 * hands control back to RankingScene.
 */
using Dialog;
using response;
using send;
using UnityEngine;
using UnityEngine.UI;
using util;

namespace Ranking
{
    /// <summary>
    /// 選ばれたダンジョンの種類のランキングパネル
    /// </summary>
    public class RankingListPanel : MonoBehaviour
    {
        /// <summary>
        /// サブタイトル
        /// </summary>
        [HeaderAttribute("Inspectors")]
        [SerializeField]
        private SubTitle subTitle;

        /// <summary>
        /// 現在ボタン
        /// </summary>
        [SerializeField]
        private Button currentButton;

        /// <summary>
        /// 前回ボタン
        /// </summary>
        [SerializeField]
        private Button lastButton;

        /// <summary>
        /// 集計期間
        /// </summary>
        [SerializeField]
        private Text periodText;

        /// <summary>
        /// 報酬一覧ボタン
        /// </summary>
        [SerializeField]
        private Button rewardButton;

        /// <summary>
        /// 自身のリストボタン
        /// </summary>
        [SerializeField]
        private RankingCellButton myself;

        /// <summary>
        /// スクロールビュー
        /// </summary>
        [SerializeField]
        private ScrollRect scrollRect;

        /// <summary>
        /// 該当ランキングなしのテキスト
        /// </summary>
        [SerializeField]
        private GameObject notRequiredText;
        /// <summary>
        /// Shown for status 0, when there is no ranking at all. notRequiredText instead marks an
        /// empty top list within a ranking that exists.
        /// </summary>
        [SerializeField]
        private GameObject notRequiredText0;

        #region Panel

        /// <summary>
        /// Notified whenever this panel closes, by the return button or after a dialog.
        /// </summary>
        [HeaderAttribute("Panels")]
        /// <summary>
        /// ランキングシーンのクラス
        /// </summary>
        [SerializeField]
        private RankingScene rankingScene;

        /// <summary>
        /// 報酬一覧ダイアログのクラス
        /// </summary>
        [SerializeField]
        private RankingRewardsDialog rankingRewardsDialog;

        #endregion Panel

        #region Prefab

        /// <summary>
        /// リスト用セルボタンのプレハブ
        /// </summary>
        [HeaderAttribute("Prefabs")]
        [SerializeField]
        private RankingCellButton rankingCellButton;
        
        #endregion Prefab

        /// <summary>
        /// ダンジョンの種類のID
        /// </summary>
        private int mst_dungeon_series_id;

        /// <summary>
        /// ダンジョンの種類の名前
        /// </summary>
        private string dungeonSeriesName;

        /// <summary>
        /// ランキング報酬リスト
        /// </summary>
        private RankingReward[] rankingRewards;

        /// <summary>
        /// ランキングの種類
        /// </summary>
        private int rankingType = 1;

        private void Start()
        {
            
        }

        /// <summary>
        /// 開く
        /// </summary>
        /// <param name="mst_dungeon_series_id">ダンジョンの種類のID</param>
        public void Open(int mst_dungeon_series_id)
        {
            this.mst_dungeon_series_id = mst_dungeon_series_id;
            dungeonSeriesName = DungeonDatabase.GetDungeonSeriesName(mst_dungeon_series_id);
            subTitle.SetInformation(string.Format("◆ランキング―{0}", dungeonSeriesName));

            gameObject.SetActive(true);
            // Always starts on the current ranking, whichever mode was shown last time.
            ChangeCurrent(false);
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 通信開始
        /// </summary>
        private void Connect()
        {
            MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
            // rankingType comes from ChangeCurrent, so the request matches the enabled buttons.
            send_DungeonrankingGetInfo dg = new send_DungeonrankingGetInfo(rankingType, mst_dungeon_series_id);
            MonoSingleton<HttpManager>.instance.Post(URL.DUNGEON_RANKING_GET_INFO, dg, OnCompleteGetInfo);
        }

        /// <summary>
        /// 通信開始の...
        /// </summary>
        /// <param name="json">json情報</param>
        private void OnCompleteGetInfo(string json)
        {
            MonoSingleton<DialogManager>.instance.waitDialog.Close();
            Debug.Log(json);
            response_DungeonRankingGetInfo response;
            // OnCloseDialog is given as the dialog callback, so closing the error dialog also
            // leaves this panel.
            if (!ResponseHelper.CheckResponse<response_DungeonRankingGetInfo>(json, out response,
                MonoSingleton<DialogManager>.instance.modalDialog, false, true, OnCloseDialog))
            {
                return;
            }

            int status = response.status;//0:なし 1:前回15... 2:現在15集計
            // Status 0 disables the reward button and shows the no-ranking text, but keeps the
            // panel open.
            if (status == 0)
            {
                rewardButton.interactable = false;
                notRequiredText0.SetActive(true);
                return;
            }
            else if (status == 2)
            {
                // Status 2 shows the tallying message and leaves the panel when it is closed.
                // Other statuses fall through and fill the list.
                MonoSingleton<DialogManager>.instance.modalDialog.Message(
                    "現在ランキング集計中です", string.Empty, OnCloseDialog);
                return;
            }

            // Stored for OnClick_RewardButton, which passes them to the reward dialog.
            rankingRewards = response.reward;
            periodText.text = response.Period;
            rewardButton.interactable = true;

            RefreshMyself(response.my_ranking);
            RefreshTop(response.top_ranking);
        }

        /// <summary>
        /// ダイアログを閉じた時
        /// </summary>
        /// <param name="n"></param>
        private void OnCloseDialog(int n)
        {
            Close();
            rankingScene.OnClick_RankingListReturnButton();
        }

        /// <summary>
        /// 自身のランキングボタンのデータを更新する
        /// </summary>
        private void RefreshMyself(RankingInfo my_ranking)
        {
            // A null or empty name counts as not joined, so the row shows the local player with no
            // rank.
            if (string.IsNullOrEmpty(my_ranking.name))
            {
                myself.SetNotJoin();
            }
            else
            {
                myself.SetInformation(my_ranking, true);
            }
            myself.gameObject.SetActive(true);
        }

        /// <summary>
        /// 上位ランキング20人のボタンデータの更新する
        /// </summary>
        /// <param name="top_ranking"></param>
        private void RefreshTop(RankingInfo[] top_ranking)
        {
            // A null or empty array shows the no-entries text. ChangeCurrent has already cleared
            // the cells.
            if (top_ranking == null || top_ranking.Length == 0)
            {
                notRequiredText.SetActive(true);
                return;
            }

            notRequiredText.SetActive(false);

            for (int i = 0; i < top_ranking.Length; i++)
            {
                RankingInfo info = top_ranking[i];
                RankingCellButton button = scrollRect.content.InstantiateChild<RankingCellButton>(
                    rankingCellButton.gameObject);
                button.SetInformation(info);
            }
        }

        /// <summary>
        /// 現在か前回に替える
        /// </summary>
        /// <param name="isLast">前回か？</param>
        private void ChangeCurrent(bool isLast)
        {
            // rankingType is one more than isLast.ToInt() and is sent with the series id in
            // Connect. The button for the mode being shown is disabled, so it can't be pressed
            // again.
            rankingType = isLast.ToInt() + 1;
            currentButton.interactable = isLast;
            lastButton.interactable = !isLast;
            periodText.text = string.Empty;
            myself.gameObject.SetActive(false);
            notRequiredText.SetActive(false);
            notRequiredText0.SetActive(false);
            // Clearing before the request means a failed or status-0 response leaves no rows from
            // the previous mode.
            scrollRect.content.DestroyChildren();
            Connect();
        }

        /// <summary>
        /// 報酬一覧ボタンが押された時の処理
        /// </summary>
        public void OnClick_RewardButton()
        {
            MonoSingleton<AudioManager>.instance.PlayYes();
            // rankingRewards holds what the last filled response stored and stays null until one
            // has filled.
            rankingRewardsDialog.Open(dungeonSeriesName, rankingRewards);
        }

        /// <summary>
        /// 現在ボタンが押された時の処理
        /// </summary>
        public void OnClick_CurrentButton()
        {
            MonoSingleton<AudioManager>.instance.PlayYes();
            ChangeCurrent(false);
        }

        /// <summary>
        /// 前回ボタンが押された時の処理
        /// </summary>
        public void OnClick_LastButton()
        {
            MonoSingleton<AudioManager>.instance.PlayYes();
            ChangeCurrent(true);
        }

        /// <summary>
        /// 戻るボタンが押された時の処理
        /// </summary>
        public void OnClick_ReturnButton()
        {
            MonoSingleton<AudioManager>.instance.PlayReturn();
            Close();
            rankingScene.OnClick_RankingListReturnButton();
        }

        /// <summary>
        /// ランキング期間を取得する
        /// </summary>
        /// <param name="getTerm">ランキング期間取得</param>
        public void SetGetTerm(response_DungeonRankingGetTerm getTerm)
        {
        }
    }
}
