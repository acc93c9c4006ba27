/*
 * Gacha shop screen. Start takes the summon series list and, for each series inside its period,
 * creates a GachaCell and a matching indicator in two scroll views, numbering indicators in
 * creation order. A gacha button click first checks gold (RG) funds and offers purchase when they
 * are short; otherwise it posts a summon request. The callback validates the response, writes it
 * to the local database, fills GameManager with the obtained characters and door values, and only
 * then loads the GachaResult scene.
 */
using System;
using System.Collections.Generic;
using Dialog;
using UnityEngine;
using UnityEngine.UI;
using util;

/// <summary>
/// ガチャ画面シーンクラス
/// </summary>
public class GachaScene : MonoBehaviour {
    /// <summary>
    /// Inspector
    /// </summary>
    [Header("Inspector")]
    [SerializeField]
    private ScrollRect scrollView;
    [SerializeField]
    private ScrollRect indicatorScrollView;
    [SerializeField]
    private Indicator[] indicatorArray;
    /// <summary>
    /// Inspector Prefabs
    /// </summary>
    [Header("Prefab")]
    [SerializeField]
    private GachaCell gachaCell;

    /// <summary>
    /// サーバーから取得したガチャ情報
    /// </summary>
    private List<Gacha> gachalist;

    /// <summary>
    /// 常時ガチャの開始日時
    /// </summary>
    private static readonly DateTime DEFAULT_START = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// 常時ガチャの終了日時
    /// </summary>
    private static readonly DateTime DEFAULT_END = new DateTime(2099, 12, 31, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Awake() {
        // Menu setup runs in Awake so it is done before any Start.
        GameManager.instance.InitMenuScene();
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Start() {
        AudioManager.instance.PlayBGM("gachashop", 0.95f);
        this.gachalist = GachaShopDatabase.GetSummonSeries();

        int index = 0;

        for (int i = 0; i < this.gachalist.Count; i++) {
            Gacha g = this.gachalist[i];

            // Out-of-period series get neither a cell nor an indicator and do not use up an index.
            if (GameManager.instance.IsInPeriod(g.start_date, g.end_date)) {
                var gcell = Instantiate(this.gachaCell);
                gcell.name = this.gachaCell.name + g.mst_summon_series_id;
                gcell.transform.SetParent(this.scrollView.content, false);
                gcell.SetInformation(g);


                // indicatorArray is indexed by the GachaIndicatorType value, so its Inspector
                // order must follow that enum.
                var indicator = Instantiate(this.indicatorArray[this.GetIndicatorType(g)]);
                indicator.name = "Indicator" + g.mst_summon_series_id;
                indicator.transform.SetParent(this.indicatorScrollView.content, false);
                // Only the first visible series starts with its indicator on.
                if (index == 0) {
                    indicator.isOn = true;
                }

                indicator.index = index;

                index++;
            }
        }

        MenuManager.instance.UpdateGachashopCount();
    }

    /// <summary>
    /// インジケーターの種類を取得
    /// </summary>
    /// <param name="g">ガチャ情報</param>
    /// <returns>インジケーターの種類</returns>
    private int GetIndicatorType(Gacha g) {
        def.GachaIndicatorType type;
        // Any series whose dates differ from the default window counts as Limit; this test comes
        // first, so a limited ticket gacha still gets the Limit indicator.
        if (g.start_date.CompareTo(DEFAULT_START) != 0 || g.end_date.CompareTo(DEFAULT_END) != 0) {
            type = def.GachaIndicatorType.Limit;
        } else if (g.pay_type == def.GachaPayType.Ticket) {
            type = def.GachaIndicatorType.Ticket;
        } else if (g.pay_type == def.GachaPayType.AdventurePoint) {
            type = def.GachaIndicatorType.AdventurePoint;
        } else {
            // Everything else, Free included, gets the RG indicator.
            type = def.GachaIndicatorType.RG;
        }

        return (int)type;
    }

    /// <summary>
    /// サブシーンへ遷移
    /// </summary>
    /// <param name="sceneName">サブシーン名</param>
    public void ChangeSubScene(string sceneName) {
        GameManager.instance.ChangeSubScene(sceneName);
    }

    /// <summary>
    /// 戻るボタン(汎用メソッド)
    /// </summary>
    /// <param name="sceneName">サブシーン名</param>
    public void OnClick_ReturnButton(string sceneName)
    {
        AudioManager.instance.PlayReturn();
        this.ChangeSubScene(sceneName);
    }

    /// <summary>
    /// ガチャボタンを押したとき
    /// </summary>
    /// <param name="cell">ガチャセル</param>
    public void OnClick_GachaButton(GachaCell cell) {
        if (cell.gacha.pay_type == def.GachaPayType.RG) {
            common.Player p = PlayerDatabase.GetPlayerData();
            // Paid and free gold are added together, e.g. a cost of 300 with 100 paid and 150 free
            // (250) opens the purchase question, whose confirm action is ChangePurchaseScene.
            if (cell.gacha.use_point > p.charge_rg + p.free_rg) {
                AudioManager.instance.PlayYes();
                AnalyticsHelper.GoldLack();
                DialogManager.instance.modalDialog.Question(
                    "<color=#e7bd2c>金貨</color>が不足しています" + "\n\n" + "購入しますか？",
                    "金貨不足",
                    this.ChangePurchaseScene);
                return;
            }
        }

        AudioManager.instance.PlayYes();

        send.send_GachaDoSummon param = new send.send_GachaDoSummon();
        param.mst_summon_series_id = cell.gacha.mst_summon_series_id;

        // The series ID is stored in GameManager before the request is sent.
        GameManager.instance.mstSummonSeriesID = cell.gacha.mst_summon_series_id;

        AnalyticsHelper.Gacha(cell.gacha.mst_summon_series_id, cell.gacha.pay_type);

        // The wait dialog shown here is closed first thing in GachaDoSummonCallback.
        DialogManager.instance.waitDialog.Connecting();
        HttpManager.instance.Post<send.send_GachaDoSummon>(URL.GACHA_DO_SUMMON, param, this.GachaDoSummonCallback);
    }

    /// <summary>
    /// ガチャ実行のサーバー通信コールバック
    /// </summary>
    /// <param name="json">json文字列</param>
    private void GachaDoSummonCallback(string json) {
        DialogManager.instance.waitDialog.Close();

        Debug.Log(json);

        if (!ResponseHelper.CheckResponse<response.response_GachaDoSummon>(json, out response.response_GachaDoSummon r, DialogManager.instance.modalDialog, false, true)) {
            return;
        }

        // A failure to write the response locally shows a write error and stops before any scene
        // change.
        if (!GachaShopDatabase.Gacha(r)) {
            DialogManager.instance.modalDialog.ErrorMessage(ErrorType.WriteError, true);
            return;
        }

        // Earlier results are cleared, then characters are appended in the order of the response's
        // add list, which the result scene reads by index.
        GameManager.instance.gachaGetCharacters.Clear();
        trn.trn_CharacterStack[] characterStacks = r.trn_character_stack.add;
        for (int i = 0; i < characterStacks.Length; i++) {
            GameManager.instance.gachaGetCharacters.Add(CharacterDatabase.GetCharacterJoinMst(characterStacks[i].ID));
        }

        // The door values are copied into a new array sized to the response.
        GameManager.instance.gachaFusuma = new int[r.door.Length];
        r.door.CopyTo(GameManager.instance.gachaFusuma, 0);

        // The scene changes last, once both result lists are filled.
        GameManager.instance.ChangeScene("GachaResult");
    }

    /// <summary>
    /// 購入画面へ遷移
    /// </summary>
    private void ChangePurchaseScene() {
        AudioManager.instance.PlayYes();
        AnalyticsHelper.GoldLackPurchase("Gacha");
        this.ChangeSubScene("Purchase");
    }
}
