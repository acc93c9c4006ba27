/*
 * Fills one quest list cell from a common.Quest. SetInformation stores the quest and picks the
 * frame, status and kind sprites by using the quest's icon, clear_flag and open_type as array
 * indexes; SetAllow toggles an overlay.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クエスト情報のセルボタン
/// </summary>
public class QuestCellButton : MonoBehaviour
{
    /// <summary>
    /// 情報
    /// </summary>
    public common.Quest quest { get; private set; }

    void Start()
    {
        // Resets the cell's scale to one on start, undoing whatever scale it picked up when it was
        // placed.
        gameObject.transform.localScale = Vector3.one;
    }

    [Header("Inspector")]
    [SerializeField]
    private Sprite[] frameSprite = default;
    [SerializeField]
    private Sprite[] kindSprite = default;
    [SerializeField]
    private Sprite[] statusSprite = default;

    [SerializeField]
    private Image kindIcon = default;

    [SerializeField]
    private Image statusIcon = default;

    [SerializeField]
    private Text titleText = default;

    [SerializeField]
    private GameObject allowQuestList = default;

    private Image backgrondImage = null;

    /// <summary>
    /// クエスト情報のセット
    /// </summary>
    /// <param name="q">クエスト情報</param>
    public void SetInformation(common.Quest q)
    {
        // クエスト情報登録
        quest = q;

        // クエスト名
        titleText.text = RichTextChanger.Change(q.title);

        // 背景画像の登録
        Image buttonImage = gameObject.GetComponent<Image>();
        if (q.icon < frameSprite.Length)
        {
            buttonImage.sprite = frameSprite[q.icon];
        }
        else
        {
            // An icon value at or past the array length falls back to frame 4, so frameSprite
            // needs at least five entries.
            buttonImage.sprite = frameSprite[4];
        }

        // 状態アイコンの登録
        if (q.clear_flag < statusSprite.Length)
        {
            statusIcon.gameObject.SetActive(true);
            statusIcon.sprite = statusSprite[q.clear_flag];
        }
        else
        {
            // A clear_flag with no matching sprite hides the status icon instead of falling back
            // to another sprite.
            statusIcon.gameObject.SetActive(false);
        }

        // 種別アイコンの登録
        if (q.open_type < kindSprite.Length)
        {
            kindIcon.sprite = kindSprite[q.open_type];
        }
        else
        {
            // An open_type past the end of the array falls back to the first kind sprite.
            kindIcon.sprite = kindSprite[0];
        }
    }

    /// <summary>
    /// 許可されていない際の表示処理
    /// </summary>
    /// <param name="isShow"></param>
    public void SetAllow(bool isShow)
    {
        // Passing true shows the overlay that marks the quest as not allowed.
        allowQuestList.SetActive(isShow);
    }


}
