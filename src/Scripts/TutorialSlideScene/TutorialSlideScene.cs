/*
 * Plays a tutorial slide show driven by a tab-separated script loaded from an asset bundle. Each
 * script line starts with a Command name. Next advances currentLine and runs that line: loading a
 * per-cut bundle, showing a sprite with a clickable area, waiting for a load, or leaving for the
 * Tutorial scene. Loads share the www, assetBundle, isLoading and retryURL fields, which
 * WaitCortoutin reads to pick up a finished preload or retry a failed one. Show saves the cut
 * number in PlayerPrefsHelper.TutorialStep, so a later visit resumes at that cut.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using util;

/// <summary>
/// チュートリアルスライドシーン.
/// </summary>
public class TutorialSlideScene : MonoBehaviour
{
    /// <summary>
    /// 命令.
    /// </summary>
    private enum Command
    {
        /// <summary>
        /// 読み込む.
        /// </summary>
        load,

        /// <summary>
        /// 先読みする.
        /// </summary>
        preload,

        /// <summary>
        /// 表示する.
        /// </summary>
        show,

        /// <summary>
        /// 待つ.
        /// </summary>
        wait,

        /// <summary>
        /// 終わり.
        /// </summary>
        end,
    }

    /// <summary>
    /// 使用画像.
    /// </summary>
    public Image image;

    /// <summary>
    /// 押せるボタン.
    /// </summary>
    public RectTransform button;

    /// <summary>
    /// 押せるアニメ.
    /// </summary>
    public GameObject allowAnime;

    /// <summary>
    /// CSVファイル.
    /// </summary>
    private string[] csv;

    /// <summary>
    /// 現在の行.
    /// </summary>
    private int currentLine = -1;

    /// <summary>
    /// チュートリアルページ数.
    /// </summary>
    private int tutorialPage = 0;

    /// <summary>
    /// 読んでるフラグ.
    /// </summary>
    private bool isLoading;

    /// <summary>
    /// WWW.
    /// </summary>
    private WWW www;

    /// <summary>
    /// アセットバンドル.
    /// </summary>
    private AssetBundle assetBundle;

    /// <summary>
    /// リトライURL.
    /// </summary>
    private string retryURL;

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Start()
    {
        image.gameObject.SetActive(false);
        button.gameObject.SetActive(false);

        StartCoroutine(InitLoad());
    }

    private void OnDisable()
    {
        if (assetBundle != null)
        {
            // Unloading with true also frees objects loaded from the bundle, including the
            // displayed sprite.
            assetBundle.Unload(true);
        }
    }

    private IEnumerator InitLoad()
    {
        using (WWW www = new WWW(URL.GetAssetBundlePath + "tutorial/tutorial_data.unity3d"))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);

                this.JumpToTitle();
                yield break;
            }

            AssetBundle ab = www.assetBundle;
            if (ab == null)
            {
                this.JumpToTitle();
                yield break;
            }

            TextAsset ta = ab.LoadAsset<TextAsset>("tutorial_data");

            if (ta == null)
            {
                this.JumpToTitle();
                yield break;
            }

            Debug.Log(ta.text);

            // Line endings are unified to LF first, so each array element is one script line.
            csv = ta.text.GetLineEndingToLF().Split('\n');

            ab.Unload(true);
        }

        // 途中から始めた人は途中から
        Debug.Log(PlayerPrefsHelper.TutorialStep);

        // A stored step of 0 or 1 starts from the first line. Any higher value resumes at the show
        // line for that cut.
        if (PlayerPrefsHelper.TutorialStep <= 1)
        {
            Next();
        }
        else
        {
            Resume();
        }
    }

    private void Resume()
    {
        for (int i = 0; i < this.csv.Length; i++)
        {
            string[] split = this.csv[i].Split('\t');

            string type = split[0];
            // Every line scanned before the match needs an integer second field, or int.Parse
            // throws.
            int cut = int.Parse(split[1]);

            if (type.Equals(Command.show.ToString()) && cut == PlayerPrefsHelper.TutorialStep)
            {
                // currentLine is set one line before the match because Load with true calls Next
                // once the bundle arrives, and Next then steps onto this show line.
                this.currentLine = i - 1;
                Load(cut.ToString(), true);
                break;
            }
        }
    }

    #region 読み込み、ボタン制御
    /// <summary>
    /// 次へ進む.
    /// </summary>
    private void Next()
    {
        currentLine = currentLine + 1;

        string[] split = csv[currentLine].Split('\t');

        // Enum.Parse is case-sensitive here, so the first field must spell a Command name exactly
        // as declared. Any other name throws ArgumentException.
        Command command = (Command)Enum.Parse(typeof(Command), split[0]);
        
        switch (command)
        {
            case Command.load:
                Load(split[1], true);
                break;

            case Command.preload:
                // A preload starts a download without keeping the bundle and moves straight to the
                // next line. A later wait line then picks up the result.
                Load(split[1], false);
                Next();
                break;

            case Command.show:
                Show(split);
                break;

            case Command.wait:
                StartCoroutine(WaitCortoutin());
                break;

            case Command.end:
                // 元のチュートリアル誘導の進捗度へ戻る
                BeginnerHint.subProgress = 0;
                // This is the same reset that OnClick_Skip performs.
                PlayerPrefsHelper.BeginnerHintProgress = 1;

                GameManager.instance.ChangeScene("Tutorial", false);

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 読み込み.
    /// </summary>
    /// <param name="cut">カットCSV内番号.</param>
    /// <param name="isDoneAction">終わった後の動作.</param>
    private void Load(string cut , bool isDoneAction)
    {
        // For example, cut 3 gives tutorial/cut3.unity3d under the asset bundle base path.
        string url = string.Format(URL.GetAssetBundlePath + "tutorial/cut{0}.unity3d", cut);

        StartCoroutine(LoadCoroutin(url, isDoneAction));
    }

    /// <summary>
    /// 読み込み.
    /// </summary>
    /// <param name="url">読み込みURL.</param>
    /// <param name="isDoneAction">終わった後の動作.</param>
    /// <returns>コルーチン.</returns>
    private IEnumerator LoadCoroutin(string url, bool isDoneAction)
    {
        isLoading = true;
        www = new WWW(url);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            retryURL = string.Empty;

            if (isDoneAction)
            {
                // Only a load command takes the bundle at once. A preload leaves it in www for
                // WaitCortoutin to pick up.
                assetBundle = www.assetBundle;
                this.Next();
            }

            isLoading = false;

            if (GameManager.instance.isChangeSceneBusy)
            {
                GameManager.instance.isChangeSceneBusy = false;
            }
        }
        else
        {
            www.Dispose();
            www = null;

            // The failed URL is kept so the next wait line tries it once more.
            retryURL = url;
            isLoading = false;

            if (GameManager.instance.isChangeSceneBusy)
            {
                this.JumpToTitle();
            }
        }
    }

    /// <summary>
    /// 待つ.
    /// </summary>
    /// <returns>コルーチン.</returns>
    private IEnumerator WaitCortoutin()
    {
        // With no retry pending, this waits for any running load. If www is still null afterwards,
        // there is no download to take, so the error dialog is shown.
        if (string.IsNullOrEmpty(retryURL))
        {
            // アセットバンドルの読み込みが終わるまで待機
            if (isLoading)
            {
                DialogManager.instance.waitDialog.Connecting();
            }

            while (isLoading)
            {
                yield return def.Time.WAIT_FOR_SECOND_0_5;
            }

            if (www == null)
            {
                this.JumpToTitle();
                yield break;
            }
        }
        else
        {
            // This is a single retry; a second failure shows the error dialog.
            www = new WWW(retryURL);

            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                retryURL = string.Empty;
                assetBundle = www.assetBundle;
                isLoading = false;
            }
            else
            {
                www.Dispose();
                www = null;
                this.JumpToTitle();

                yield break;
            }
        }

        // The bundle is taken from whichever www finished, and Next runs before the wait dialog
        // closes.
        assetBundle = www.assetBundle;
        this.Next();
        DialogManager.instance.waitDialog.Close();
    }

    /// <summary>
    /// 表示する.
    /// </summary>
    /// <param name="tabSplit">タブ区切りで分割した行.</param>
    private void Show(string[] tabSplit)
    {
        int cut = int.Parse(tabSplit[1]);
        int id = int.Parse(tabSplit[2]);
        // The fourth field holds x, y, width and height. For example, "100,-50,200,80" places the
        // button at (100, -50) with size 200 by 80.
        string[] param = tabSplit[3].Split(',');

        PlayerPrefsHelper.TutorialStep = cut;
        Debug.Log(PlayerPrefsHelper.TutorialStep);

        // Sprite names combine cut and id, so cut 3 with id 2 loads tutorial_cut3_2 from the
        // current bundle.
        image.sprite = assetBundle.LoadAsset<Sprite>(this.GetAssetBundleName(cut, id));
        button.localPosition = new Vector3(int.Parse(param[0]), int.Parse(param[1]), 0);
        button.sizeDelta = new Vector2(int.Parse(param[2]), int.Parse(param[3]));
        image.gameObject.SetActive(true);
        button.gameObject.SetActive(true);
        allowAnime.SetActive(true);
    }

    /// <summary>
    /// 次へボタンを押したとき.
    /// </summary>
    public void OnClick_Next()
    {
        AudioManager.instance.PlayYes();

        // Counts only the pages advanced during this visit; the count is sent to analytics.
        tutorialPage++;

        AnalyticsHelper.Tutorial(tutorialPage);

        allowAnime.SetActive(false);
        this.Next();
    }

    /// <summary>
    /// スキップボタン.
    /// </summary>
    public void OnClick_Skip()
    { 
        AudioManager.instance.PlayYes();

        // 元のチュートリアル誘導の進捗度へ戻る
        BeginnerHint.subProgress = 0;
        PlayerPrefsHelper.BeginnerHintProgress = 1;

        GameManager.instance.ChangeScene("Tutorial", false);
    }

    /// <summary>
    /// カット番号とIDからアセットの名前を取得.
    /// </summary>
    private string GetAssetBundleName(int cut, int id)
    {
        return string.Format("tutorial_cut{0}_{1}", cut, id);
    }

    private void JumpToTitle()
    {
        if (GameManager.instance.isChangeSceneBusy)
        {
            GameManager.instance.isChangeSceneBusy = false;
        }

        DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.ConnectError, true, null);
    }
    #endregion
}
