/*
 * Fills one special-dungeon button from a common.Dungeon. It stores the id, name and type, picks
 * the background sprite by type, and shows the ticket count and the ranking badge.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using mst;

namespace BattleField
{
	/// <summary>
	/// １限定ダンジョンボタン処理.
	/// </summary>
	public class BattleFieldSpecialDungeonInfoButton : MonoBehaviour
	{
		[Header ("Inspector")]
		[SerializeField] private Sprite [] DungeonSprite;
		[SerializeField] private Text nameText;
		[SerializeField] private Text countText;
		[SerializeField] private GameObject rankingBadge;

		public int dungeon_id;
		public string dungeon_name;
		public int dungeon_type;

		void Start ()
		{
		}

		void OnEnable()
		{
		}

		public void SetInformation ( common.Dungeon dungeon )
		{
			dungeon_id = dungeon.id;
			dungeon_name = dungeon.name;
			dungeon_type = dungeon.dungeon_type;
			// A type past the end of DungeonSprite keeps the Image's current sprite instead of
			// throwing.
			if ( DungeonSprite.Length > dungeon_type )
			{
                GetComponent<Image>().sprite = DungeonSprite[dungeon_type];
			}
			nameText.text = dungeon_name;
			countText.text = dungeon.sp_ticket_num.ToCommaFormat();
			rankingBadge.SetActive( dungeon.ranking_flg.ToBool() );
		}
	} // class
} // namespace
