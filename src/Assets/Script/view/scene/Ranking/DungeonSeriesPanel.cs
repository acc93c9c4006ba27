/*
 * Lists the dungeon series that have rankings as buttons and hands the chosen series to
 * RankingListPanel. The list is built once, on the first SetGetTerm call, and an empty list shows
 * the no-entries text. A button press closes this panel and opens the ranking list for that series
 * id. The return button unloads the Ranking scene.
 */
using UnityEngine;
using UnityEngine.UI;
using util;
using mst;
using Dialog;
using response;
using System.Collections.Generic;

namespace Ranking
{
    /// <summary>
    /// ダンジョンの種類一覧パネルを管理する
    /// </summary>
    public class DungeonSeriesPanel : MonoBehaviour
    {
        /// <summary>
        /// サブタイトル
        /// </summary>
        [HeaderAttribute("Inspectors")]
        [SerializeField]
        private SubTitle subTitle;

        /// <summary>
        /// スクロールビュー
        /// </summary>
        [SerializeField]
        private ScrollRect scrollRect;

        /// <summary>
        /// 該当なしのテキスト
        /// </summary>
        [SerializeField]
        private GameObject notRequiredText;

        #region Panel

        /// <summary>
        /// ランキングリストパネルのクラス
        /// </summary>
        [HeaderAttribute("Panels")]
        [SerializeField]
        private RankingListPanel rankingListPanel;

        #endregion Panel

        #region Prefab

        /// <summary>
        /// ダンジョン種類のボタンのプレハブ
        /// </summary>
        [HeaderAttribute("Prefabs")]
        [SerializeField]
        private DungeonSeriesButton dungeonSeriesButton;

        #endregion Prefab

        /// <summary>
        /// ランキング集計期間
        /// </summary>
        private response_DungeonRankingGetTerm getTerm;

        /// <summary>
        /// 初期化完了
        /// </summary>
        private bool isInit;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Start()
        {
            // Start empties the scroll content, so SetGetTerm has to come after Start for its
            // buttons to stay.
            scrollRect.content.DestroyChildren();
            subTitle.SetInformation("◆ランキング　<size=24>地域を選択してください</size>");
        }

        /// <summary>
        /// ダンジョンリストを作成する
        /// </summary>
        private void CreateList()
        {
            // isInit makes repeated SetGetTerm calls keep the existing buttons instead of adding
            // duplicates.
            if (isInit)
            {
                return;
            }

            isInit = true;
            List<mst_DungeonSeries> list = DungeonDatabase.GetRankingDungeonSeriesList();
            for (int i = 0; i < list.Count; i++)
            {
                mst_DungeonSeries dungeonSeries = list[i];
                DungeonSeriesButton button = scrollRect.content.InstantiateChild<DungeonSeriesButton>(
                    dungeonSeriesButton.gameObject);
                button.SetInformation(dungeonSeries);
            }
            // With zero series the text is shown; otherwise it is hidden.
            notRequiredText.SetActive(list.Count == 0);
        }

        /// <summary>
        /// ダンジョンの種類ボタンが押された時の処理
        /// </summary>
        /// <param name="dsb">リストで押されたダンジョン種類ボタンのスクリプト</param>
        public void OnClick_DungeonSeriesButton(DungeonSeriesButton dsb)
        {
            MonoSingleton<AudioManager>.instance.PlayYes();
            // This panel closes before the list panel opens, so only one of the two is visible.
            Close();
            rankingListPanel.Open(dsb.mst_dungeon_series_id);
        }

        /// <summary>
        /// 戻るボタンが押された時の処理
        /// </summary>
        public void OnClick_ReturnButton()
        {
            MonoSingleton<AudioManager>.instance.PlayReturn();
            MonoSingleton<GameManager>.instance.UnloadScene("Ranking");
        }

        /// <summary>
        /// 開く
        /// </summary>
        public void Open()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// ランキング期間情報をセットする
        /// </summary>
        /// <param name="getTerm">ランキング期間</param>
        public void SetGetTerm(response_DungeonRankingGetTerm getTerm)
        {
            // The term is stored, but whether the list gets built depends only on isInit.
            this.getTerm = getTerm;
            CreateList();
        }
    }
}
