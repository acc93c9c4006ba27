/*
 * Drives one normal-dungeon series button on the battlefield map. SetInformation locks or unlocks
 * it and shows the medal only when the series percent is exactly 1. A click passes this button to
 * the dungeon panel and zooms the map. Enabling and disabling the button toggle a hint arrow for
 * series 1001 during two beginner-hint stages.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using mst;



namespace BattleField
{
	public class BattleFieldNormalDungeonSeriesButton : MonoBehaviour, IPointerClickHandler
	{
		[Header ("Inspector")]
		[SerializeField] private BattleFieldMapNormalDungeonPanel normalDungeonPanel;
		[SerializeField] private RectTransform rectTransform;
		[SerializeField] private BattleFieldMapZoom mapZoom;

		[SerializeField] private Button button;
		[SerializeField] private Image level;
		[SerializeField] private Text title;
		[SerializeField] private GameObject medalIcon;

		[SerializeField] private GameObject allow;

		public int num;
		public int series_id;
		public string series_name;

		void Start ()
		{
		}

		public void SetInformation ( bool isLock )
		{
			button.interactable = !isLock;

			if ( isLock )
			{
				// Locked buttons are greyed out but still run the medal check below.
				title.color = level.color = def.GameSystem.COLOR_GREY_DOWN;
			}

			float percent = GameManager.instance.koukenPointBase.GetSeriesPercent( series_id );
			medalIcon.SetActive( percent == 1.0f );
		}

		public void OnPointerClick ( PointerEventData eventData )
		{
			// IPointerClickHandler receives clicks even when the Button is not interactable, so
			// the lock is checked here.
			if( button.interactable == false )
			{
				return;
			}

			normalDungeonPanel.OnClick_NormalDungeonButton( this );

			// Series 2001 opens the panel without zooming the map.
			if( series_id != 2001 )
			{
				mapZoom.ZoomIn( series_id );
			}
		}

		public void SetAllow( bool isShow )
		{
			allow.SetActive(isShow);
		}

		void OnEnable()
		{
			// 剣武合戦は始めの2回を表示
			if( PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart && series_id == 1001 ||
				PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry && series_id == 1001 )
			{
				// The arrow is shown only while hint progress is QuestStart or QuestRetry and this
				// is series 1001.
				if( allow )
				{
					allow.SetActive(true);
				}
			}
		}

		void OnDisable()
		{
			// An arrow shown here or through SetAllow is cleared whenever the button is disabled.
			if( allow )
			{
				allow.SetActive(false);
			}
		}

	} // class
} // namespace
