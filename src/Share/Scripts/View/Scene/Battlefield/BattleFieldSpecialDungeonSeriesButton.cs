/*
 * Fills a special-dungeon series button and, for time-limited series, runs a countdown.
 * SetInformation uses a banner sprite from AssetBundleKeeper when one exists and destroys both
 * text labels; otherwise it writes the type and name labels. The time area is destroyed for every
 * type except TimeLimit. setSecondsLeftData keeps its coroutine in routine so that OnEnable can
 * restart it after the object was disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using mst;
using def;

namespace BattleField
{
	/// <summary>
	/// １限定ダンジョンボタン処理.
	/// </summary>
	public class BattleFieldSpecialDungeonSeriesButton : MonoBehaviour
	{
		[Header ("Inspector")]
		[SerializeField] private Button button;
		[SerializeField] private Image image;
		[SerializeField] private Text typeText;
		[SerializeField] private Text nameText;
		[SerializeField] private GameObject timeBase;
		[SerializeField] private Text timeText;
		[SerializeField] private GameObject rankingBadge;

		public int series_id;
		public string series_name;
		public int dungeon_type;

		void Start ()
		{
		}

		private System.Collections.IEnumerator routine = null;

		void OnEnable()
		{
			// Coroutines stop when the object is disabled, so restarting the stored enumerator
			// resumes the countdown.
			if ( routine != null ) StartCoroutine ( routine );
		}

		public void SetInformation ( common.Dungeon dungeon )
		{
			series_id = dungeon.series_id;
			series_name = dungeon.series_name;
			dungeon_type = dungeon.dungeon_type;
			Sprite sprite = AssetBundleKeeper.GetBattleFieldList( series_id );
			if ( sprite != null )
			{
				image.sprite =  sprite;
				Destroy ( typeText );
				Destroy ( nameText );
			}
			else
			{
				// Any type other than TimeLimit or Event keeps this default label.
				string type = "曜日";
				if ( dungeon_type == (int)DungeonType.TimeLimit ) type = "時限";
				if ( dungeon_type == (int)DungeonType.Event ) type = "限定";
				typeText.text = type;
				nameText.text = series_name;
			}
			if ( dungeon_type != (int)DungeonType.TimeLimit ) Destroy ( timeBase );

			mst_DungeonSeries ds = DungeonDatabase.GetDungeonSeries( series_id );
			// The ranking badge follows the series master row, not the dungeon passed in.
			rankingBadge.SetActive( ds.ranking_aggregate_flg.ToBool() );
		}

		public void setSecondsLeftData()
		{
			routine = updateTimeText ();
			StartCoroutine( routine );
		}

		private IEnumerator updateTimeText ()
		{
			while( true )
			{
				long secondsLeft = GameManager.instance.GetSecondsLeftTimelimitDungeonStartDateTime();

				// When time runs out the texts are greyed, the button is disabled and the loop
				// ends. The null checks cover labels that were destroyed because a banner sprite
				// was used.
				if( secondsLeft <= 0 )
				{
					timeText.color = def.GameSystem.COLOR_GREY_DOWN;
					if ( typeText != null ) typeText.color = def.GameSystem.COLOR_GREY_DOWN;
					if ( nameText != null ) nameText.color = def.GameSystem.COLOR_GREY_DOWN;
					timeText.text = "本日は終了しました";
					button.interactable = false;
					yield break;
				}

				// TimeSpan formatting shows 3725 seconds as 01:02:05.
				timeText.text = "残り  " + System.TimeSpan.FromSeconds( secondsLeft ).ToString();

				yield return def.Time.WAIT_FOR_SECOND_0_5;
			}
		}

	} // class
} // namespace
