/*
 * Renders one row of the dungeon log list and opens its detail. SetInformation stores the entry,
 * picks a background sprite by log type and splits the title into two texts. A tap either gives
 * the entry to DetailLogPanel.Open and hides the list, or, for the End entry, unloads the Log
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

using common;
using mst;
using util;
using def;

public class LogButton : MonoBehaviour
{
    #region Variables
    [SerializeField]
    Sprite[] logBackground;
    [SerializeField]
    Text titleText;
    [SerializeField]
    Text detailText;

    [SerializeField]
    ScrollRect mainScrollView;
    [SerializeField]
    GameObject logHeader;

    [SerializeField]
    GameObject detailLogPanel;

    /// <summary>
    /// Kept so the tap handler can pass the same entry to DetailLogPanel.Open.
    /// </summary>
    local.local_dungeon_log_details localDungeonLogDetails;
    bool isLastLog;
    #endregion


    void Start()
    {
        // Resets scale and position once the row is live, whatever it was instantiated with.
        transform.localScale = Vector3.one;

        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// ログリストで使用する情報を取って来るメソッド
    /// </summary>
    /// <param name="ldld"></param>
    public void SetInformation(local.local_dungeon_log_details ldld)
    {
        // Only an End entry marks the row as last; isLastLog is never reset to false.
        if (ldld.detailType == (int)DungeonLogType.End)
        {
            this.isLastLog = true;
        }

        this.localDungeonLogDetails = ldld;

        Image image = GetComponent<Image>();

        //background設定
        int bgNum = (int)LogBGCategory.Etc;
        // Each log type maps to a LogBGCategory used as an index into logBackground; types not
        // listed keep Etc.
        switch ((DungeonLogType)ldld.detailType)
        {
            case DungeonLogType.Arrive:
                bgNum = (int)LogBGCategory.Arrive;
                break;
            case DungeonLogType.BattleSingle:
            case DungeonLogType.BattleMulti:
                bgNum = (int)LogBGCategory.Battle;
                break;
            case DungeonLogType.TreasureNotOpen:
            case DungeonLogType.TreasureTrap:
            case DungeonLogType.Treasure:
                bgNum = (int)LogBGCategory.Treasure;
                break;
            case DungeonLogType.Trap:
                bgNum = (int)LogBGCategory.Trap;
                break;
            case DungeonLogType.SomeEvent:
                bgNum = (int)LogBGCategory.Event;
                break;
            case DungeonLogType.Camp:
                bgNum = (int)LogBGCategory.Camp;
                break;
            case DungeonLogType.Return:
                bgNum = (int)LogBGCategory.Return;
                break;
            case DungeonLogType.Annihilation:
                bgNum = (int)LogBGCategory.Annihilation;
                break;
            case DungeonLogType.Inn:
                bgNum = (int)LogBGCategory.Inn;
                break;
            case DungeonLogType.Continue:
                bgNum = (int)LogBGCategory.Continue;
                break;
            case DungeonLogType.End:
                bgNum = (int)LogBGCategory.End;
                break;
            case DungeonLogType.Portable:
                bgNum = (int)LogBGCategory.Portable;
                break;
            default:
                break;
        }

        image.sprite = logBackground[bgNum];

        // The title must contain a newline: "Arrival\nFloor 1" puts "Arrival" in titleText and
        // "Floor 1" in detailText.
        string[] splitedTitle = ldld.title.Split('\n');

        titleText.text = splitedTitle[0];
        detailText.text = splitedTitle[1];
    }


    public void OnClick_LogButton()
    {
        //次へボタン(ログの最終ページ以外は)が押された時の処理を記載
        if (!isLastLog)
        {
            AudioManager.instance.PlayYes();
            mainScrollView.gameObject.SetActive(false);
            logHeader.SetActive(false);

            // The detail panel comes from the same GameObject referenced here, and Open makes it
            // visible after the list is hidden.
            detailLogPanel.GetComponent<DetailLogPanel>().Open(localDungeonLogDetails);
        }
        else
        {
            AudioManager.instance.PlayReturn();
            // The End row closes the whole Log scene instead of opening a detail.
            GameManager.instance.UnloadScene("Log");
        }
    }
}
