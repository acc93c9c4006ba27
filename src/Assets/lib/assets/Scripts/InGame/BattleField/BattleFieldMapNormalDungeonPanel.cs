/*
 * Shows the region-selection layer of the battlefield map: series buttons, coloured area overlays,
 * the special, last-dungeon and ranking buttons, and the contribution-point total. Start locks
 * buttons of unreleased series, shows everything and fills the point display. Picking a series
 * stores its id and name, calls dungeonPanel.OpenReserve, hides the buttons and deactivates this
 * panel. BattleFieldMapZoom later calls CompleteZoomIn, which opens dungeonPanel with the stored
 * values. Open with status 1 reshows at once; any other status starts mapZoom.ZoomOut, whose
 * completion calls CompleteZoomOut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using def;
using util;

namespace BattleField
{
    public class BattleFieldMapNormalDungeonPanel : MonoBehaviour
    {
        //-------------------------------------------------
        enum SeriesStatus
        {
            None,
            Active,
            Clear25,
            Clear50,
            Clear75,
            Clear100,
        }
        /// <summary>
        /// Overlay colour for each series state. Every entry except None has the same alpha, and
        /// the colour runs from blue for Active to red for Clear100.
        /// </summary>
        readonly Dictionary<SeriesStatus, Color> seriesStatusDict = new Dictionary<SeriesStatus, Color>()
        {
            { SeriesStatus.None,     GameSystem.COLOR_TRANSPARENCY },
            { SeriesStatus.Active,   new Color(0.0f, 0.49019608f, 1.0f, 0.5019608f) },
            { SeriesStatus.Clear25,  new Color(0.09803922f, 0.039215688f, 1.0f, 0.5019608f) },
            { SeriesStatus.Clear50,  new Color(0.4745098f, 0, 1.0f, 0.5019608f) },
            { SeriesStatus.Clear75,  new Color(0.8901961f, 0, 1.0f, 0.5019608f) },
            { SeriesStatus.Clear100, new Color(1, 0, 0, 0.5019608f) }
        };
        //-------------------------------------------------

        #region SerializeField
        [HeaderAttribute("Inspectors")]
    	[SerializeField]
    	SubTitle subTitle;
    	[SerializeField]
    	BattleFieldMapDungeonPanel dungeonPanel;
    	[SerializeField]
        BattleFieldMapSpecialDungeonSeriesPanel specialDungeonSeriesPanel;
    	[SerializeField]
    	BattleFieldNormalDungeonSeriesButton[] dungeonSeriesButtons;
        [SerializeField]
        GameObject specialDungeonButton;
    	[SerializeField]
    	GameObject lastDungeonButton;
        [SerializeField]
        GameObject rankingButton;
        [SerializeField]
        Image specialDungeonImage;
        [SerializeField]
        BattleFieldMapZoom mapZoom;
    	[SerializeField]
    	Text koukenPoint;
    	[SerializeField]
    	Slider koukenGauge;
    	[SerializeField]
    	Image[] areas;
    	#endregion

    	#region private member
    	int series_id;
    	string series_name;
        List<int> dungeonReleaseSeriesIdList;
        /// <summary>
        /// Start scale for the pop-in tween. The tween grows x and y to 1 and leaves z at 1.
        /// </summary>
        readonly Vector3 MIN_SCALE = new Vector3(0.01f, 0.01f, 1.0f);
        #endregion

        #region monobehaviour functions

        void OnEnable()
    	{
    		subTitle.SetInformation("◆戦場選択　<size=24>地域を選択してください</size>");
    	}

    	void Start()
    	{
            //地域スペシャルイメージ 取得できない場合は既定のまま
            Sprite battlefieldTopSprite = AssetBundleKeeper.GetBattleFieldTop();
            if (battlefieldTopSprite != null)
            {
                this.specialDungeonImage.sprite = battlefieldTopSprite;
            }

    		// Only the series_id of each released entry is kept. The list is built once in Start
    		// and reused by every later ShowDungeonSeriesButton.
    		List<common.Dungeon> dungeons = DungeonDatabase.getDungeonReleaseNormalSeriesList();
    		dungeonReleaseSeriesIdList = new List<int>();
    		for	( int i = 0; i < dungeons.Count; i++ )
    		{
                common.Dungeon dungeon = dungeons[i];
    			dungeonReleaseSeriesIdList.Add(dungeon.series_id);
    		}

    		int length = dungeonSeriesButtons.Length;
    		for ( int i = 0; i < length; ++i)
    		{
    			BattleFieldNormalDungeonSeriesButton btn = dungeonSeriesButtons[i];

                // Buttons whose series is not released are given isLock true, but they are still
                // shown and animated.
                bool isLock = !dungeonReleaseSeriesIdList.Contains(btn.series_id);
                btn.SetInformation(isLock);

            }

    		ShowDungeonSeriesButton ();

    		SetKouken();
    	}

    	#endregion

    	#region private member functions

    	void ShowDungeonSeriesButton()
    	{
            this.lastDungeonButton.SetActive(true);

            this.specialDungeonButton.SetActive(true);

            this.rankingButton.SetActive(true);

            for ( int i = 0; i < dungeonSeriesButtons.Length; i++ )
			{
				GameObject go = dungeonSeriesButtons[i].gameObject;

				go.SetActive(true);
				// Stopping any running tween before resetting the scale keeps a repeated show from
				// stacking tweens on the same button.
				iTween.Stop(go);
                go.transform.localScale = MIN_SCALE;
                // Each button starts 0.03 s after the previous one, so the tenth (i = 9) starts at
                // 0.27 s. Every tween lasts 0.36 s with a spring ease.
                Hashtable param = iTween.Hash("x", 1f, "y", 1f, "delay", 0.03f * i, "time", 0.36f, "easetype", iTween.EaseType.spring);

				iTween.ScaleTo(go, param);
			}

			// areas is indexed in step with GameSystem.DUNGEON_SERIESES, so it needs at least that
			// many entries.
			for ( int i = 0; i < GameSystem.DUNGEON_SERIESES.Length; i++ )
			{
                SeriesStatus seriesStatus = SeriesStatus.None;
                bool skip = !dungeonReleaseSeriesIdList.Contains(GameSystem.DUNGEON_SERIESES[i]);
                if ( skip )
                {
                    // An unreleased series leaves its area untouched, so the area keeps whatever
                    // active state and colour it already had.
                    continue;
                }

				seriesStatus = SeriesStatus.Active;
				float clearPercent = GameManager.instance.koukenPointBase.GetSeriesPercent(GameSystem.DUNGEON_SERIESES[i]);
				
				// Bands are checked from the top: exactly 1.0 is Clear100, 0.8 is Clear75, 0.6 is
				// Clear50, 0.3 is Clear25, and anything under 0.25 stays Active. A value just
				// below 1.0 counts as Clear75 because the top band needs exact equality.
				if ( clearPercent == 1.0f )
                {
					seriesStatus = SeriesStatus.Clear100;
				}
				else if ( 0.75f <= clearPercent )
                {
					seriesStatus = SeriesStatus.Clear75;
				}
				else if ( 0.5f <= clearPercent )
                {
					seriesStatus = SeriesStatus.Clear50;
				}
				else if ( 0.25f <= clearPercent )
                {
					seriesStatus = SeriesStatus.Clear25;
				}

				areas[i].gameObject.SetActive(true);
				areas[i].color = seriesStatusDict[seriesStatus];

			}
		}

    	public void HideDungeonSeriesButton()
    	{
    		lastDungeonButton.SetActive(false);

            specialDungeonButton.SetActive(false);

            rankingButton.SetActive(false);

            for ( int i = 0; i < dungeonSeriesButtons.Length; i++ )
			{
				GameObject go = dungeonSeriesButtons[i].gameObject;
				// Tweens are stopped before each button is deactivated.
				iTween.Stop(go);
				go.SetActive(false);
			}

			for(int i = 0; i < GameSystem.DUNGEON_SERIESES.Length; i++)
			{
				areas[i].gameObject.SetActive(false);
			}
		}

    	void SetKouken()
    	{
            // KoukenPoint is shown comma-grouped with a points label, and TotalPercent goes
            // straight into the slider value.
            koukenPoint.text = ExtensionNumber.ToCommaFormat(GameManager.instance.koukenPointBase.KoukenPoint) + " ポイント";
            koukenGauge.value = GameManager.instance.koukenPointBase.TotalPercent;
        }

    	#endregion
    	#region action button callback

    	/// <summary>
    	/// リストされた通常系シリーズボタンのクリックイベントリスナー
    	/// </summary>
    	/// <param name="btn">Button.</param>
    	public void OnClick_NormalDungeonButton(BattleFieldNormalDungeonSeriesButton btn)
    	{
            MonoSingleton<AudioManager>.instance.PlayYes();
            series_id = btn.series_id;
    		series_name = btn.series_name;

    		// && binds tighter than ||. The hint step advances either at quest start on its
    		// dungeon-button search sub-step, or at quest retry on its own dungeon-button search
    		// sub-step.
    		if ( PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart &&	BeginnerHint.subProgress == (int)BeginnerHint.subProgress2.SearchDungeonButton ||
    			PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry && BeginnerHint.subProgress == (int)BeginnerHint.subProgress6.SearchDungeonButton )
    		{
    			BeginnerHint.subProgress++;
    		}
            
    		// CompleteZoomIn later opens dungeonPanel with the series_id and series_name stored
    		// above.
    		this.dungeonPanel.OpenReserve(this.series_id);

    		this.HideDungeonSeriesButton();

            this.Close();
    	}

        public void OnClick_SpecialDungeonButton()
        {
            MonoSingleton<AudioManager>.instance.PlayYes();

            // The map is deactivated here. The special series panel's return button reactivates it
            // and calls Open(1).
            this.mapZoom.gameObject.SetActive(false);
            this.specialDungeonSeriesPanel.Open();

            this.HideDungeonSeriesButton();

            this.Close();
        }

    	#endregion

    	#region call from external script

    	public void CompleteZoomIn()
    	{
    		dungeonPanel.Open(series_id, series_name);
    	}

        /// <summary>
        /// Runs when BattleFieldMapZoom finishes tweening back to its default scale and position.
        /// </summary>
        public void CompleteZoomOut()
    	{
            ShowDungeonSeriesButton();
            gameObject.SetActive(true);
        }

    	/// <summary>
    	/// When the map already has its default scale, ZoomOut returns without tweening, and
    	/// CompleteZoomOut is not called.
    	/// </summary>
    	public void Open(int status = 0)
    	{
    		if (status == 1)
    		{
                ShowDungeonSeriesButton();
                gameObject.SetActive(true);
            }
    		else
    		{
    			mapZoom.ZoomOut();
    		}
        }

    	public void Close()
    	{
    		gameObject.SetActive(false);
    	}
    	#endregion
    }
}
