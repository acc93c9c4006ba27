/*
 * Shows one dungeon log entry full-screen, either as plain text or as a paged battle log with
 * enemy portraits. Open copies the entry's log id, number, type and monster list and activates the
 * object; OnEnable then picks the background and loads the text directly or starts the battle
 * path. The battle path requests portraits through an instantiated AssetBundleGetter, places the
 * returned sprites in OnCompleteCharaPort and only then renders a page with UpdateBattleLog.
 * OnClick_ReturnButton hides the panel and shows again the list that LogButton hid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using util;
using common;
using def;
using UnityEngine;
using UnityEngine.UI;

public class DetailLogPanel : MonoBehaviour
{

    /// <summary>
    /// The values double as indices into pageButton and as the int that page buttons pass to
    /// OnClick_BattleLogPage.
    /// </summary>
    enum MovePage : int
    {
        First = 0,
        Prev,
        Next,
        Last
    }

    [Header("Inspector")]
    [SerializeField]
    ScrollRect mainScrollView;
    [SerializeField]
    GameObject logHeader;
    [SerializeField]
    ScrollRect scrollView;
    [SerializeField]
    Text logText;
    [SerializeField]
    GameObject PageFrame;
    [SerializeField]
    Text pageText;
    [SerializeField]
    Button[] pageButton;
    [SerializeField]
    Image bg;
    [SerializeField]
    Image[] enemies;

    [Header("Sources")]
    [SerializeField]
    Sprite[] bgSources;

    [Header("Prefabs")]
    public AssetBundleGetter assetBundleGetter;

    public string log { get; private set; }

    /// <summary>
    /// Monster ids from the entry; a 0 is an empty slot and gets no portrait request.
    /// </summary>
    int[] monsters;

    int local_dungeon_log_id = 1;
    int logNumber = 1;
    DungeonLogType logType = DungeonLogType.Arrive;
    int image_name;

    Coroutine disp;

    int totalBattlePage;
    int currentBattlePage;

    /// <summary>
    /// One dictionary per battle page, read by currentBattlePage - 1. Keys are 1-based positions in
    /// requestEnemyData, and a value above -1 makes that portrait visible.
    /// </summary>
    List<Dictionary<int, int>> enemyDatas;

    //ダウンロードするリスト
    List<KeyValuePair<AssetBundleType, string>> requestEnemyData = new List<KeyValuePair<AssetBundleType, string>>();

    void OnEnable()
    {
        // image_name is 1-based and wraps over the available backgrounds: with 3 sprites,
        // image_name 5 gives (5 - 1) % 3 = 1.
        var bgIndex = (image_name - 1) % bgSources.Length;
        bg.sprite = bgSources[bgIndex];

        scrollView.verticalNormalizedPosition = 1f;

        if (logType == DungeonLogType.BattleMulti || logType == DungeonLogType.BattleSingle)
        {
            AudioManager.instance.PlayBGM("battle", 0.95f);

            //バトルログのページ数を取る
            totalBattlePage = DungeonDatabase.GetBattleLogTotalPageCount(local_dungeon_log_id, logNumber);
            // Every battle opens on page 1, even when the panel was last closed on a later page.
            currentBattlePage = 1;

            PageFrame.SetActive(true);

            // The log text and page buttons are not set here; UpdateBattleLog runs only after the
            // portraits arrive in OnCompleteCharaPort.
            InitCharaPort();
        }
        else
        {
            AudioManager.instance.PlayBGM("expedition", 0.95f);

            // Non-battle entries have a single page, so the page frame is hidden and the full text
            // is loaded at once.
            logText.text = DungeonDatabase.GetLogDetail(local_dungeon_log_id, logNumber, logText.fontSize);

            PageFrame.SetActive(false);
        }
    }

    void InitCharaPort()
    {
        this.enemyDatas = DungeonDatabase.GetBattleLogEnemies(local_dungeon_log_id, logNumber, monsters);

        // Cleared so a reopened panel does not keep the previous battle's requests, whose order
        // decides which portrait slot each sprite fills.
        requestEnemyData.Clear();

        for (int i = 0; i < monsters.Length; i++)
        {
            if (monsters[i] == 0)
            {
                continue;
            }

            var image_str = DungeonDatabase.GetMonsterImage(monsters[i]);

            if (string.IsNullOrEmpty(image_str))
            {
                continue;
            }

            // A "mons_" image string requests the part after the first underscore: "mons_7"
            // becomes key "7" under AssetBundleType.mons.
            if (image_str.IndexOf("mons_") == 0)
            {
                //怪鳥・不知火
                var type = AssetBundleType.mons; //怪鳥・不知火
                var mst_code = image_str.Split('_')[1];

                requestEnemyData.Add(new KeyValuePair<AssetBundleType, string>(type, mst_code));
            }
            else if (image_str.IndexOf("chara_") == 0)
            {
                //志士
                var type = AssetBundleType.chara_port; //志士
                // For "chara_" strings the third underscore part must parse as an int:
                // "chara_a_12" gives mst id 12. The request then uses that character's
                // asset_bundle_id, and unknown ids are skipped.
                var mst_character_id = int.Parse(image_str.Split('_')[2]);

                var mchara = CharacterDatabase.GetMstCharacterData(mst_character_id);
                if (mchara == null)
                {
                    continue;
                }

                requestEnemyData.Add(new KeyValuePair<AssetBundleType, string>(type, mchara.asset_bundle_id.ToString()));
            }
        }

        // The getter is parented under this panel and calls OnCompleteCharaPort with the loaded
        // objects keyed by the same pairs.
        Instantiate<AssetBundleGetter>(assetBundleGetter, this.transform).Setup(requestEnemyData, OnCompleteCharaPort);
    }

    void OnCompleteCharaPort(Dictionary<KeyValuePair<AssetBundleType, string>, UnityEngine.Object> dict)
    {
        for (int i = 0; i < requestEnemyData.Count; i++)
        {
            // Entries that failed to load, or that loaded as something other than a Sprite, leave
            // their slot without a sprite.
            if (!dict.ContainsKey(requestEnemyData[i]))
            {
                continue;
            }

            var sprite = dict[requestEnemyData[i]] as Sprite;

            if (sprite == null)
            {
                continue;
            }

            // With exactly two requests the sprites go to slots 3 and 4; otherwise request i fills
            // slot i. Any index beyond enemies is dropped.
            var index = requestEnemyData.Count == 2 ? i + 3 : i;
            if (index >= enemies.Length)
            {
                continue;
            }
            enemies[index].sprite = sprite;
        }

        UpdateBattleLog();
    }

    void UpdateBattleLog()
    {
        // The page text is fetched per page at the label's font size, and the view returns to the
        // top on every page change.
        logText.text = DungeonDatabase.GetBattleLogDetail(local_dungeon_log_id, logNumber, currentBattlePage, logText.fontSize);

        //pageTextを改ページにあわせて変更させる
        pageText.text = currentBattlePage + "/" + totalBattlePage;
        //スクロールバーを一番上に戻す
        scrollView.verticalNormalizedPosition = 1f;

        //改ページボタンを表示するか判定
        if (totalBattlePage == 1)
        {
            // With one page all four buttons stay enabled; the clamping in OnClick_BattleLogPage
            // keeps the page at 1 anyway.
            for (int i = 0; i < pageButton.Length; i++)
            {
                pageButton[i].interactable = true;
            }
        }
        else if (currentBattlePage == 1)
        {
            // The first-page test runs before the last-page test; a single page never reaches it
            // because of the branch above.
            pageButton[(int)MovePage.First].interactable = false;
            pageButton[(int)MovePage.Prev].interactable = false;
            pageButton[(int)MovePage.Next].interactable = true;
            pageButton[(int)MovePage.Last].interactable = true;
        }
        else if (currentBattlePage == totalBattlePage)
        {
            pageButton[(int)MovePage.First].interactable = true;
            pageButton[(int)MovePage.Prev].interactable = true;
            pageButton[(int)MovePage.Next].interactable = false;
            pageButton[(int)MovePage.Last].interactable = false;
        }
        else
        {
            for (int i = 0; i < pageButton.Length; i++)
            {
                pageButton[i].interactable = true;
            }
        }

        // The page's dictionary decides which of the placed portraits are shown on this page,
        // using the same slot mapping as OnCompleteCharaPort.
        var dict = enemyDatas[currentBattlePage - 1];
        for (int i = 0; i < requestEnemyData.Count; i++)
        {
            var index = requestEnemyData.Count == 2 ? i + 3 : i;
            enemies[index].enabled = dict[i + 1] > -1;
        }
    }

    public void OnClick_BattleLogPage(int n)
    {
        AudioManager.instance.PlaySelect();
        // Prev and Next clamp to the page range: with 3 pages, Next on page 3 goes to 4 and is set
        // back to 3.
        switch ((MovePage)n)
        {
            case MovePage.First:
                currentBattlePage = 1;
                break;
            case MovePage.Prev:
                currentBattlePage--;
                if (currentBattlePage <= 1)
                {
                    currentBattlePage = 1;
                }
                break;
            case MovePage.Next:
                currentBattlePage++;
                if (currentBattlePage >= totalBattlePage)
                {
                    currentBattlePage = totalBattlePage;
                }
                break;
            case MovePage.Last:
                currentBattlePage = totalBattlePage;
                break;
        }
        UpdateBattleLog();
    }

    IEnumerator DisplayLogText()
    {
        for (int i = 0; i < log.Length; i++)
        {
            if(log[i].ToString() != "<" )
            {
                logText.text += log[i].ToString();
            }
            else
            {
                string originalText = log.Substring(0, i);
                string richText = log.Substring(i);

                Match match = Regex.Match(richText, "<color=(?<color>.*?)>(?<text>.*?)</color>");
                if(match.Success )
                {
                    string matchText = match.Value;
                    string innerText = Regex.Replace(matchText, "<color=(?<color>.*?)>(?<text>.*?)</color>", "${text}");
                    string colorText = Regex.Replace(matchText, "<color=(?<color>.*?)>(?<text>.*?)</color>", "${color}");

                    for(int j = 0; j <= innerText.Length; j++)
                    {
                        logText.text = originalText + "<color=" + colorText + ">" + innerText.Substring(0, j) + "</color>";

                        scrollView.verticalNormalizedPosition = 0f;

                        yield return def.Time.WAIT_FOR_FPS_30;
                    }

                    i += matchText.Length - 1;
                }
                else
                {
                    logText.text += log[i].ToString();
                }
            }

            scrollView.verticalNormalizedPosition = 0f;

            yield return def.Time.WAIT_FOR_FPS_30;
        }
    }

    public void SetLog(string log)
    {
        this.log = log;
    }



    public void Open(local.local_dungeon_log_details localDungeonLogDetails)
    {
        // These fields are read by OnEnable, so they are set before the SetActive call below.
        local_dungeon_log_id = (int)localDungeonLogDetails.local_dungeon_log_id;
        logNumber = localDungeonLogDetails.logNo;
        logType = (DungeonLogType)localDungeonLogDetails.detailType;

        // Clears the previous entry's text before the panel becomes visible.
        logText.text = string.Empty;

        this.monsters = localDungeonLogDetails.Monsters;

        //dungeonログからimate_nameを手に入れる
        image_name = DungeonDatabase.GetBG(local_dungeon_log_id);

        // All portrait slots are emptied and hidden so portraits from an earlier battle do not
        // show while new ones load.
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].sprite = null;
            enemies[i].enabled = false;
        }

        // Activating the object runs OnEnable, which starts the loading for this entry.
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClick_LogView()
    {
    }

    public void OnClick_ReturnButton()
    {
        AudioManager.instance.PlayReturn();
        // Switches back to the expedition BGM, since a battle entry changed it to "battle".
        AudioManager.instance.PlayBGM("expedition", 0.95f);
        Close();
        mainScrollView.gameObject.SetActive(true);
        logHeader.SetActive(true);
    }
}
