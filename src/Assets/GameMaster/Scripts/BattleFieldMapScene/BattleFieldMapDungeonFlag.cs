/*
 * Sets up one dungeon marker on the battlefield map. SetInformation fills in the name and level,
 * then either greys the marker out as locked or shows contribution progress and a waving flag
 * driven by the dungeon's clear status. The dungeon panel reads dungeon_id back when the marker is
 * clicked and toggles the hint arrow through SetAllow.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using mst;
using def;
using util;

namespace BattleField
{
  public class BattleFieldMapDungeonFlag : MonoBehaviour
  {
    [Header("Inspector")]
    [SerializeField]
    private Button button;

    [SerializeField]
    private BattleFieldDungeonLevel dungeonLevel;

    [SerializeField]
    private Text dungeonNameText;

    [SerializeField]
    private Slider koukenGauge;

    [SerializeField]
    private Image level;

    [SerializeField]
    private GameObject flag;

    [SerializeField]
    private FlagAnimation flagAnimation;

    [SerializeField]
    private GameObject rankingBadge;

    [SerializeField]
    private GameObject allow;

    public int dungeon_id;

    public void SetInformation(common.Dungeon dungeon, bool isLock = false)
    {
      dungeon_id = dungeon.id;
      dungeonNameText.text = dungeon.name;
      dungeonLevel.SetInformation(dungeon.level);
      // Locked markers cannot be clicked.
      button.interactable = !isLock;

      if (isLock)
      {
        Color c = GameSystem.COLOR_GREY_DOWN;
        dungeonNameText.color = c;
        level.color = c;

        flag.SetActive(false);
        rankingBadge.SetActive(false);
      }
      else
      {
        common.KoukenPointBase data = GameManager.instance.koukenPointBase;
        koukenGauge.value = data.GetDungeonPercent(dungeon.id);

        DungeonClearStatus status = data.GetDungeonClearStatus(dungeon.id);
        // Passes the clear status as an int, plus a random value between 0.05 and 0.15 drawn
        // separately for each marker.
        flagAnimation.SetInfomation((int)status, Random.Range(0.05f, 0.15f));
        AnimationStart();

        rankingBadge.SetActive(dungeon.ranking_flg.ToBool());
      }
    }

    public void OnEnable()
    {
      // Restarts the flag whenever the marker is reactivated, for example when its panel reopens.
      AnimationStart();
    }

    //旗を降らす
    public void AnimationStart()
    {
      flagAnimation.AnimationStart();
    }

    //旗を降ろす
    public void AnimationEnd()
    {
      flagAnimation.AnimationEnd();
    }

    public void SetAllow(bool isShow)
    {
      allow.SetActive(isShow);
    }
  }
}
