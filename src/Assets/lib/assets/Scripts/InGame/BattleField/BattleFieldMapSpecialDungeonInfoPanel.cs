/*
 * Lists the released dungeons of one special series as buttons and passes the chosen dungeon on to
 * the check panel. Open activates the panel, sets the subtitle and rebuilds the list. A dungeon
 * click closes this panel and opens checkdungeonPanel with the dungeon id and this panel's
 * GameObject. The return button closes this panel and reopens the series panel. The ticket count
 * is written once in Start.
 */
using def;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using util;

namespace BattleField
{
    public class BattleFieldMapSpecialDungeonInfoPanel : MonoBehaviour
    {
        [HeaderAttribute("Inspector")]
        [SerializeField]
        private SubTitle subTitle;
        [SerializeField]
        private Transform seriesButtonLayoutTransform;
        [SerializeField]
        private Text ticketText;
        [HeaderAttribute("Prefab")]
        [SerializeField]
        private BattleFieldSpecialDungeonInfoButton specialDungeonSeriesButton;
        [SerializeField]
        private Image starImage;

        [HeaderAttribute("Panel")]
        [SerializeField]
        private BattleFieldMapSpecialDungeonSeriesPanel dungeonSeriesPanel;
        [SerializeField]
        private BattleFieldMapCheckDungeonPanel checkdungeonPanel;

        #region Monobehavior functions
        //シーンが始まった時に呼ばれる
        void Start()
        {
            //持ち点
            ticketText.text = SupplyDatabase.GetTicketStack(1).Count.ToCommaFormat();
        }

        public void Open(int series_id, string series_name, int dungeon_type)
	    {
		    base.gameObject.SetActive(true);
		    subTitle.SetInformation("◆戦場選択　<size=24>戦場を選択してください</size>");
            CreateDungeon(series_id, dungeon_type);
        }
    
    	private void CreateDungeon(int seriesId, int dungeonType)
	    {
		    // Old buttons are destroyed first, so reopening with another series leaves none of the
		    // previous list behind.
		    ExtensionTransform.DestroyChildren(seriesButtonLayoutTransform);

            List<int> dungeonReleaseIdList = DungeonDatabase.getDungeonReleaseIdList();
            List<common.Dungeon> dungeons = DungeonDatabase.GetDungeons(seriesId);
			for ( int i = 0; i < dungeons.Count; i++ )
			{
                // Dungeons in the series that are not in the released id list get no button.
                if (!dungeonReleaseIdList.Contains(dungeons[i].id))
                {
                    continue;
                }
				BattleFieldSpecialDungeonInfoButton button = BattleFieldSpecialDungeonInfoButton.Instantiate(this.specialDungeonSeriesButton);
				// Appending the id gives each clone a distinct name; a prefab named Foo and id
				// 2003 give Foo(Clone)2003.
				button.name += dungeons[i].id;
				// false keeps the prefab's local position, rotation and scale under the layout
				// transform instead of keeping its world values.
				button.transform.SetParent(seriesButtonLayoutTransform, false);
				button.SetInformation(dungeons[i]);
			}
		}

        /// <summary>
        /// ダンジョンボタンの押下処理
        /// </summary>
        /// <param name="btn">Button.</param>
        public void OnClick_DungeonButton(BattleFieldSpecialDungeonInfoButton btn)
        {
            MonoSingleton<AudioManager>.instance.PlayYes();

            Close();
            this.checkdungeonPanel.Open(btn.dungeon_id, this.gameObject);
        }
	
    	public void Open()
    	{
	    	gameObject.SetActive(true);
	    }

    	public void Close()
    	{
    		gameObject.SetActive(false);
    	}
    
        /// <summary>
        /// 戻るボタンの押下処理
        /// </summary>
        public void OnClick_ReturnBUtton()
    	{
            MonoSingleton<AudioManager>.instance.PlayReturn();

            Close();
    		dungeonSeriesPanel.Open();
    	}
    	#endregion
    }
}
