/*
 * Builds and shows the dungeon markers for one series on the battlefield map. OpenReserve shows
 * only the map image, with no markers and no return button. Open(series_id, series_name) rebuilds
 * a marker for every dungeon in the series, locks those not yet released, and pops them in with a
 * staggered spring. Clicking a marker hides this panel and the map zoom and opens the check panel
 * for that dungeon; the return button goes back to the series panel. The beginner hint's
 * sub-progress is read and advanced here in step with the check panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using mst;
using System.Linq;
using util;

namespace BattleField
{
  public class BattleFieldMapDungeonPanel : MonoBehaviour
  {
    [Header("Inspector")]
    [SerializeField]
    private SubTitle subTitle;

    [SerializeField]
    private Transform mapTransform;

    [SerializeField]
    private BattleFieldMap battleFieldMap;

    [SerializeField]
    private BattleFieldMapZoom mapZoom;

    [SerializeField]
    private GameObject returnButton;

    [Header("Prefab")]
    [SerializeField]
    private BattleFieldMapDungeonFlag dungeonFlag;

    [Header("Panel")]
    [SerializeField]
    private BattleFieldMapNormalDungeonPanel dungeonSeriesPanel;

    [SerializeField]
    private BattleFieldMapCheckDungeonPanel checkdungeonPanel;

    /// <summary>
    /// Markers built by CreateDungeon, in dungeon order; the hint code indexes them by position.
    /// </summary>
    List<BattleFieldMapDungeonFlag> dungeonFlags = new List<BattleFieldMapDungeonFlag>();


    private void OnEnable()
    {
      subTitle.SetInformation("◆戦場選択　<size=24>戦場を選択してください</size>");
      // Re-enables the zoom that OnClick_DungeonButton hides, so coming back from the check panel
      // restores it.
      mapZoom.gameObject.SetActive(true);
    }

    /// <summary>
    /// 先読みの時に表示するもの。seriesIdで参照元を識別する。
    /// </summary>
    public void OpenReserve(int series_id)
    {
      this.gameObject.SetActive(true);

      //戻るボタンを消す(アニメーションの都合上先に戻るボタンを消しておく)
      returnButton.SetActive(false);
      // Drops markers from an earlier series so that only the map image shows until Open rebuilds
      // them.
      mapTransform.DestroyChildren();

      dungeonFlags.Clear();

      battleFieldMap.SetInformation(series_id);
    }

    //開始
    public void Open(int series_id, string series_name)
    {
      this.gameObject.SetActive(true);

      //戻るボタンをだす
      returnButton.SetActive(true);

      //描画
      CreateDungeon(series_id);
    }

    //描画再開
    public void Open()
    {
      this.gameObject.SetActive(true);
    }

    //隠す
    public void Close()
    {
      this.gameObject.SetActive(false);
    }

    //ダンジョンボタンの作成
    private void CreateDungeon(int seriesId)
    {
      // Destroys the old marker objects and clears their references before rebuilding, so
      // reopening does not duplicate markers.
      mapTransform.DestroyChildren();

      dungeonFlags.Clear();

      //解放済みのリスト
      List<int> releaseIds = DungeonDatabase.getDungeonReleaseIdList();

      List<common.Dungeon> dungeons = DungeonDatabase.GetDungeons(seriesId);

      for (int elem = 0; elem < dungeons.Count; ++elem)
      {
        //旗の作成
        BattleFieldMapDungeonFlag flag = UnityEngine.GameObject.Instantiate(dungeonFlag);
        flag.name += dungeons[elem].id;
        flag.transform.SetParent(mapTransform, false);
        flag.transform.localPosition = new Vector3(dungeons[elem].pos_x, dungeons[elem].pos_y, 0);
        // A dungeon whose id is missing from the release list is shown locked.
        flag.SetInformation(dungeons[elem], !releaseIds.Contains(dungeons[elem].id));
        dungeonFlags.Add(flag);
      }

      ShowDungeonSeriesButton();
    }

    //ダンジョンボタンの表示
    private void ShowDungeonSeriesButton()
    {
      for (int i = 0; i < dungeonFlags.Count; i++)
      {
        dungeonFlags[i].gameObject.SetActive(true);
        // Each flag springs up from 1% scale, delayed by 0.03 s per index; the fifth flag (i = 4)
        // starts after 0.12 s.
        Hashtable h = iTween.Hash("x", 0.01f, "y", 0.01f, "delay", 0.03f * i, "time", 0.36f, "easetype", iTween.EaseType.spring);
        iTween.ScaleFrom(dungeonFlags[i].gameObject, h);
      }

      // At the dungeon-search hint step, the arrow goes on the first flag for the start hint and
      // on the second flag for the retry hint.
      if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart && BeginnerHint.subProgress == 4)
      {
        dungeonFlags[0].SetAllow(true);
      }
      else if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry && BeginnerHint.subProgress == 4)
      {
        dungeonFlags[1].SetAllow(true);
      }
    }

    public void HideDungeonSeriesButton()
    {
      for (int i = 0; i < dungeonFlags.Count; i++)
      {
        dungeonFlags[i].gameObject.SetActive(false);
      }
    }

    //ダンジョンボタン
    public void OnClick_DungeonButton(BattleFieldMapDungeonFlag btn)
    {
      util.MonoSingleton<AudioManager>.instance.PlayYes();

      if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart || PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry)
      {
        // Step 5 is what the check panel's Open tests before it shows its own arrow.
        BeginnerHint.subProgress = 5;
      }

      Close();
      mapZoom.gameObject.SetActive(false);
      // Passing this object lets the check panel's return button reactivate this panel, which runs
      // OnEnable again.
      checkdungeonPanel.Open(btn.dungeon_id, this.gameObject);
    }

    //戻るボタン
    public void OnClick_ReturnButton()
    {
      util.MonoSingleton<AudioManager>.instance.PlayReturn();

      // Sets the hint back to the search-button step and hides the arrow that
      // ShowDungeonSeriesButton showed.
      if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart)
      {
        BeginnerHint.subProgress = (int)BeginnerHint.subProgress2.SearchDungeonButton;
        dungeonFlags[0].SetAllow(false);
      }
      else if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry)
      {
        BeginnerHint.subProgress = (int)BeginnerHint.subProgress6.SearchDungeonButton;
        dungeonFlags[1].SetAllow(false);
      }

      Close();
      dungeonSeriesPanel.Open(0);
    }
  }
}
