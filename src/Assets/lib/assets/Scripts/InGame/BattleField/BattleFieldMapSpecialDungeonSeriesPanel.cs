/*
 * Builds the special-dungeon series list once in Start and moves between it, the dungeon list of a
 * series and the normal map. Start writes the ticket count and stores the time-limited dungeon
 * start time on GameManager. It then reads the remaining seconds back, asks DungeonDatabase for
 * the released series for that value, and creates one button per series in sorted order. A series
 * click opens specialDungeonInfoPanel with the button's id, name and type, then closes this panel.
 * Return closes it, reactivates the map and calls normalDungeonPanel.Open(1).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using util;

namespace BattleField
{
    public class BattleFieldMapSpecialDungeonSeriesPanel : MonoBehaviour
    {
        [HeaderAttribute("Inspector")]
        [SerializeField]
        private SubTitle subTitle;
        [SerializeField]
        private Transform seriesButtonLayoutTransform;
        [SerializeField]
        private BattleFieldMapSpecialDungeonInfoPanel specialDungeonInfoPanel;
        [SerializeField]
        private Text ticketText;
        [SerializeField]
        private BattleFieldMapZoom mapZoom;
        [SerializeField]
        private BattleFieldMapNormalDungeonPanel normalDungeonPanel;

        [HeaderAttribute("Prefab")]
        [SerializeField]
        private BattleFieldSpecialDungeonSeriesButton specialDungeonSeriesButton;

        #region Monobehavior functions
        //シーンが始まった時に呼ばれる
        void Start()
        {
            //持ち点
            ticketText.text = SupplyDatabase.GetTicketStack(1).Count.ToCommaFormat();


            //特設作成
            //サーバー時間を取得して「特設ダンジョン系のタイマー開始」
            GameManager.instance.SetTimelimitDungeonStartDateTime(PlayerDatabase.GetTimelimitDungeonStartDatetime());
            // Read right after the start time is set on the line above, so it comes from the value
            // just stored.
            long secondsLeft = GameManager.instance.GetSecondsLeftTimelimitDungeonStartDateTime();
            List<common.Dungeon> dungeons = DungeonDatabase.getDungeonReleaseSeriesList(secondsLeft);
            // Sorting before any button is created fixes their order, because each one is parented
            // in list order.
            dungeons.Sort(common.Dungeon.compareSeriesDungeonType);
            for (int i = 0; i < dungeons.Count; i++)
            {
                BattleFieldSpecialDungeonSeriesButton button = BattleFieldSpecialDungeonSeriesButton.Instantiate(this.specialDungeonSeriesButton);
                button.name += dungeons[i].series_id;
                button.transform.SetParent(seriesButtonLayoutTransform, false);
                button.SetInformation(dungeons[i]);
                if (dungeons[i].dungeon_type == (int)DungeonType.TimeLimit)
                {
                    // Only time-limited series get the remaining-time data.
                    button.setSecondsLeftData();
                }
            }

        }

        /// <summary>
        /// ダンジョンボタンの押下処理
        /// </summary>
        /// <param name="btn">Button.</param>
        public void OnClick_DungeonButton(BattleFieldSpecialDungeonSeriesButton btn)
    	{
            MonoSingleton<AudioManager>.instance.PlayYes();

            this.specialDungeonInfoPanel.Open(btn.series_id, btn.series_name, btn.dungeon_type);

            this.Close();
    	}

        /// <summary>
        /// 戻るボタンの押下イベントリスナー
        /// </summary>
        public void OnClick_ReturnButton()
    	{
            MonoSingleton<AudioManager>.instance.PlayReturn();

            this.Close();
    	    this.mapZoom.gameObject.SetActive(true);
            // Open(1) shows the series buttons at once instead of waiting on a zoom-out.
            this.normalDungeonPanel.Open(1);
        }
	
    	public void Open()
    	{
	    	gameObject.SetActive(true);
	        subTitle.SetInformation("◆戦場選択　<size=24>地域を選択してください</size>");
	    }

    	public void Close()
    	{
    		gameObject.SetActive(false);
    	}
    	#endregion
    }
}
