/*
 * One entry in the gacha list. SetInformation stores the gacha, shows its payment icon and cost,
 * and for ticket-paid gachas shows how many draws the held tickets allow. It greys out and
 * disables the button when CheckValue finds the player cannot pay, then loads the banner sprite
 * from an asset bundle into the cell's image.
 */
using common;
using def;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャセルクラス
/// </summary>
public class GachaCell : MonoBehaviour {
    /// <summary>
    /// プロパティ
    /// </summary>
    public Gacha gacha { get; private set; }

    /// <summary>
    /// Inspector
    /// </summary>
    [Header("Inspector")]
    [SerializeField]
    private Image payIcon;
    /// <summary>
    /// Indexed by the integer value of the pay type, used for every pay type except tickets.
    /// </summary>
    [SerializeField]
    private Sprite[] paySprite;
    [SerializeField]
    private Text valueText;
    [SerializeField]
    private Button gachaButton;
    [SerializeField]
    private GameObject drawFukidashi;
    [SerializeField]
    private Text drawCount;
    [SerializeField]
    private Image image;
    /// <summary>
    /// Inspector Prefabs
    /// </summary>
    [Header("Prefabs")]
    [SerializeField]
    private AssetBundleGetter assetBundleGetter;

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Start() {
        // Forces unit scale regardless of how the instance was created or parented.
        this.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// ガチャカテゴリーの情報設定
    /// </summary>
    /// <param name="g">ガチャクラス</param>
    public void SetInformation(Gacha g) {
        this.gacha = g;

        Ticket t = null;

        if (g.pay_type == GachaPayType.Ticket) {
            t = SupplyDatabase.GetStack(SupplyType.ticket, g.mst_ticket_id) as Ticket;
            payIcon.sprite = AssetBundleKeeper.GetSupplyIcon(t);
            // Float division then floor gives whole draws, e.g. 250 tickets at 100 per draw gives
            // 2.
            int drawableCount = Mathf.FloorToInt((float)t.Count / g.use_point);
            drawFukidashi.SetActive(drawableCount > 0);
            // The bubble shows at most "99" even when more draws are possible.
            drawCount.text = drawableCount > 99 ? "99" : drawableCount.ToString();
            valueText.text = "×" + g.use_point + "   <size=24>" + "所持 " + t.Count.ToCommaFormat() + "</size>";
        } else {
            payIcon.sprite = this.paySprite[(int)g.pay_type];
            drawFukidashi.SetActive(false);
            valueText.text = "×" + g.use_point;
        }

        // A failed check only ever greys the cell; nothing here restores the normal colours or
        // re-enables the button.
        if (!this.CheckValue(g)) {
            this.payIcon.color = Color.gray;
            this.valueText.color = Color.gray;
            this.gachaButton.interactable = false;
        }

        // The getter is created as a child of the cell and hands the loaded object to
        // OnCompleteGetAssetBundle.
        AssetBundleGetter abg = Instantiate(this.assetBundleGetter, this.transform);
        abg.Setup(AssetBundleType.gacha, g.mst_summon_series_id.ToString(), this.OnCompleteGetAssetBundle);
    }

    /// <summary>
    /// AssetBundle取得コールバック
    /// </summary>
    /// <param name="o">AssetBundleから取り出したオブジェクト</param>
    private void OnCompleteGetAssetBundle(Object o) {
        if (o == null) {
            return;
        }

        // The `as` cast leaves the sprite null when the loaded object is not a Sprite.
        this.image.sprite = o as Sprite;
    }

    /// <summary>
    /// 値のチェック
    /// </summary>
    /// <remarks>
    /// 足りなければfalse
    /// </remarks>
    /// <param name="g">ガチャクラス</param>
    /// <returns>チェック結果</returns>
    private bool CheckValue(Gacha g) {
        int value = 0;
        Player p = PlayerDatabase.GetPlayerData();
        switch (g.pay_type) {
            case GachaPayType.AdventurePoint:
                value = p.adventure_point;
                break;
            case GachaPayType.Ticket:
                value = GachaShopDatabase.GetTicketCount(g.mst_ticket_id);
                break;
            // Free gachas and any pay type not listed count as a balance of 1.
            case GachaPayType.Free:
            default:
                value = 1;
                break;
        }

        // RG-paid gachas always pass here; their balance is checked when the button is clicked in
        // GachaScene. E.g. an adventure-point cost of 300 with 250 held returns false.
        if (g.use_point > value && g.pay_type != GachaPayType.RG) {
            return false;
        }

        return true;
    }
}
