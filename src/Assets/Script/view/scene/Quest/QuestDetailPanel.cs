/*
 * Shows one quest's title, description and reward in a popup frame that scales in on Open and out
 * on Close, and routes the enter button back to QuestScene. Open clears the click lock, picks the
 * status badge and button sprite from clear_flag, and decides whether accepting is blocked by the
 * order limit. Close only starts the shrink tween. When iTween finishes that tween it calls
 * OnCompleteClose by name, which hides the panel, notifies QuestScene.OnCloseDetailPanel and shows
 * any limit message. Start must run before Close, because it builds the close tween settings.
 */
using common;
using def;
using Dialog;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using util;

/// <summary>
/// クエストの詳細画面を管理する
/// </summary>
public class QuestDetailPanel : MonoBehaviour
{
    /// <summary>
    /// 受注中画像
    /// </summary>
    [HeaderAttribute("Inspector")]
    [SerializeField]
    private Image progressImg;

    /// <summary>
    /// クリア済み画像
    /// </summary>
    [SerializeField]
    private GameObject completeImg;

    /// <summary>
    /// 受注するボタン
    /// </summary>
    [SerializeField]
    private Button enterButton;

    /// <summary>
    /// [受注する]
    /// </summary>
    [SerializeField]
    private Sprite selectSprite;

    /// <summary>
    /// [受注中止]
    /// </summary>
    [SerializeField]
    private Sprite cancelSprite;

    /// <summary>
    /// [OK]
    /// </summary>
    [SerializeField]
    private Sprite understandSprite;

    /// <summary>
    /// クエストのタイトル
    /// </summary>
    [SerializeField]
    private Text titleText;

    /// <summary>
    /// クエストの説明
    /// </summary>
    [SerializeField]
    private Text contentText;

    /// <summary>
    /// クエストの報酬
    /// </summary>
    [SerializeField]
    private Text rewardText;

    /// <summary>
    /// 飾り枠
    /// </summary>
    [SerializeField]
    private GameObject frame;

    /// <summary>
    /// 允許看板
    /// </summary>
    [SerializeField]
    private GameObject allowQuestOrder;

    /// <summary>
    /// クエストシーン
    /// </summary>
    [SerializeField]
    private QuestScene questScene;

    /// <summary>
    /// True when the quest being shown is not yet accepted and the order limit is reached. The
    /// enter button then only closes the panel, and the limit message is shown once closing
    /// finishes.
    /// </summary>
    private bool isMaxError = false;
    /// <summary>
    /// Ignores further button presses until Open or Reset clears it. QuestScene calls Reset when a
    /// start or destroy request fails.
    /// </summary>
    private bool isClickLock = false;
    /// <summary>
    /// Copy of the shared close tween settings, with this object's completion callback added.
    /// </summary>
    private Hashtable closeAnimeHash = null;

    /// <summary>
    /// クエスト情報
    /// </summary>
    public common.Quest quest
    {
        get;
        private set;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // Cloned so that adding the callback keys does not change GameSystem.CLOSE_ANIME_HASH
        // itself.
        closeAnimeHash = GameSystem.CLOSE_ANIME_HASH.Clone() as Hashtable;
        closeAnimeHash.Add("oncompletetarget", gameObject);
        // iTween sends this method name to oncompletetarget when the shrink ends, so it must match
        // OnCompleteClose.
        closeAnimeHash.Add("oncomplete", "OnCompleteClose");
    }

    /// <summary>
    /// 開く
    /// </summary>
    public void Open(common.Quest q, bool isMax)
    {
        isClickLock = false;
        quest = q;
        // Example: isMax true with clear_flag None gives true. With Progress it stays false, so an
        // accepted quest can still be cancelled at the limit.
        isMaxError = isMax && quest.clear_flag == (int)QuestStatus.None;
        titleText.text = RichTextChanger.Change(q.title, false, 0);
        contentText.text = RichTextChanger.Change(q.description, false, 0);
        rewardText.text = RichTextChanger.Change(q.reward_text, false, 0);

        var selectButton = enterButton.GetComponent<Image>();
        // Progress shows the in-progress badge and the cancel sprite, and Complete shows the
        // cleared badge and the OK sprite. Any other value gets no badge and the accept sprite.
        switch ((QuestStatus)q.clear_flag)
        {
            case QuestStatus.Progress:
                progressImg.gameObject.SetActive(true);
                completeImg.gameObject.SetActive(false);
                selectButton.sprite = cancelSprite;
                break;
            case QuestStatus.Complete:
                progressImg.gameObject.SetActive(false);
                completeImg.gameObject.SetActive(true);
                selectButton.sprite = understandSprite;
                break;
            default:
                progressImg.gameObject.SetActive(false);
                completeImg.gameObject.SetActive(false);
                selectButton.sprite = selectSprite;
                break;
        }

        gameObject.SetActive(true);

        // The order sign appears only while the beginner hint is at sub step 2: for quest 1 at
        // progress 1, or for quest 2 at progress 5.
        if ((PlayerPrefsHelper.BeginnerHintProgress == 1
            && BeginnerHint.subProgress == 2 && q.mst_quest_id == 1)
            || (PlayerPrefsHelper.BeginnerHintProgress == 5
            && BeginnerHint.subProgress == 2 && q.mst_quest_id == 2))
            {
            allowQuestOrder.SetActive(true);
        }

        // Starting from zero scale makes every open play the same grow animation. Stopping first
        // cancels a close still running, whose callback would otherwise hide the reopened panel.
        frame.transform.localScale = new Vector3(0f, 0f, 0f);
        iTween.Stop(frame);
        iTween.ScaleTo(frame, GameSystem.OPEN_ANIME_HASH);
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close()
    {
        iTween.Stop(frame);
        iTween.ScaleTo(frame, closeAnimeHash);
    }

    /// <summary>
    /// 閉じる完了後コールバック
    /// </summary>
    private void OnCompleteClose()
    {
        // Hiding happens here rather than in Close, so the panel stays visible for the whole
        // shrink.
        allowQuestOrder.SetActive(false);
        gameObject.SetActive(false);
        questScene.OnCloseDetailPanel();

        // The return button clears this flag first, so the message appears only after the enter
        // button was pressed on a blocked quest.
        if (isMaxError)
        {
            MonoSingleton<DialogManager>.instance.modalDialog.Message("一度に受けられる依頼を" + System.Environment.NewLine + "超えているため受注できません", string.Empty);
        }
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
        isClickLock = false;
    }

    /// <summary>
    /// 受注ボタンが押されたから処理
    /// </summary>
    public void OnClick_ExeQuestButton()
    {
        if (isClickLock)
        {
            return;
        }
        // The lock is set before branching, so a second press during the close tween or a pending
        // request is ignored.
        isClickLock = true;

        // A blocked quest sends no request. The message follows from OnCompleteClose after the
        // shrink.
        if (isMaxError)
        {
            MonoSingleton<AudioManager>.instance.PlayNo();
            Close();
        }
        else
        {
            questScene.OnClick_ExeQuestButton();
        }
    }

    /// <summary>
    /// 戻るボタンが押されたから処理
    /// </summary>
    public void OnClick_ReturnButton()
    {
        if (isClickLock)
        {
            return;
        }
        // Cleared so that backing out of a blocked quest closes without the limit message.
        isMaxError = false;
        isClickLock = true;
        MonoSingleton<AudioManager>.instance.PlayReturn();
        Close();
    }

    /// <summary>
    /// 允許看板のオンオフを行う
    /// </summary>
    /// <param name="isShow">表示状態</param>
    public void SetAllow(bool isShow)
    {
        allowQuestOrder.SetActive(false);
    }
}
