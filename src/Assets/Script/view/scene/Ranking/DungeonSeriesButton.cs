/*
 * Holds one dungeon series' id and shows its name on a list button; DungeonSeriesPanel reads the
 * id when the button is pressed.
 */
using mst;
using UnityEngine;
using UnityEngine.UI;
using response;

namespace Ranking
{
    /// <summary>
    /// ダンジョン種類ボタン
    /// </summary>
    public class DungeonSeriesButton : MonoBehaviour
    {
        /// <summary>
        /// 説明文章
        /// </summary>
        [HeaderAttribute("Inspectors")]
        [SerializeField]
        private Text text;

        /// <summary>
        /// ダンジョンの種類ID
        /// </summary>
        public int mst_dungeon_series_id
        {
            get;
            private set;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        void Start()
        {

        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="dungeonSeries">ダンジョンの種類</param>
        public void SetInformation(mst_DungeonSeries dungeonSeries)
        {
            // The id is kept for OnClick_DungeonSeriesButton, which passes it to
            // RankingListPanel.Open.
            mst_dungeon_series_id = dungeonSeries.id;
            text.text = dungeonSeries.name;
        }
    }
}
