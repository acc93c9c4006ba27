/*
 * Reveals the drawn characters one at a time behind door effects, then offers return and
 * draw-again buttons. Results come through GameManager's gachaGetCharacters, gachaFusuma and
 * mstSummonSeriesID, and gachaGetIndex counts characters already revealed. Start shows the first
 * character, EndCharacterGet runs after each reveal, and OnClick_NextGacha shows the next one or,
 * after the last of several, opens the summary panel. Drawing again posts a summon request, stores
 * the new results in GameManager and reloads this scene, so Start runs again on fresh data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GachaResultScene : MonoBehaviour
{
    [Header("Inspector")]
    [SerializeField] GachaResult.GachaResultFusuma[] Fusuma;//襖
    [SerializeField] Image characterImage;
    [SerializeField] Image characterCuntinImage;
    [SerializeField] GachaResult.GachaResultStatus status;
    [Header("Prefabs")]
    public AssetBundleGetter assetBundleGetter;

    /// <summary>
    /// With animationDebug set, Start fills GameManager from the debug fields below instead of a
    /// real draw, and the bottom background is left alone.
    /// </summary>
    [Header("Animation Debug")]
    [SerializeField] bool animationDebug = false;
    [SerializeField] def.Rarity rarityDebug = def.Rarity.GL;//ガチャの結果を決定
    [SerializeField] int[] characterDebug = new int[] { 9051 };//ガチャの結果を決定
    [SerializeField] int[] fusumaDebug = new int[] { 1, 1, 1, 1, 1, 1 };//襖の演出を決定
    int mst_character_id;
    [SerializeField] GameObject returnButton;
    [SerializeField] GameObject retryGachaButton;
    [SerializeField] GameObject nextGachaButton;

    [SerializeField] GachaResult.GachaResultCutIn gachaResultCutIn;
    [SerializeField] GetCharactersPanel getCharactersPanel;

    void Awake()
    {
        // The frame rate is raised for this scene and put back to 30 in OnDisable.
        Application.targetFrameRate = 60;
        if (!animationDebug)
            MenuManager.instance.ShowBottomBackground(false);
    }

    void OnDisable()
    {
        Application.targetFrameRate = 30;
        if (!animationDebug)
            MenuManager.instance.ShowBottomBackground(true);
    }

    void Start()
    {
        // EndCharacterGet and OnClick_NextGacha count reveals from this zero on every scene load.
        GameManager.instance.gachaGetIndex = 0;

        if (animationDebug)
        {
            GameManager.instance.gachaGetCharacters.Clear();
            for (int i = 0; i < characterDebug.Length; i++)
            {
                GameManager.instance.gachaGetCharacters.Add(CharacterDatabase.GetMasterCharacter(characterDebug[i]));
            }

            // At most six door values are copied; a debug array of eight keeps only the first six.
            int maxCount = 0;
            if (fusumaDebug.Length > 6) maxCount = 6;
            else maxCount = fusumaDebug.Length;
            GameManager.instance.gachaFusuma = new int[maxCount];
            for (int i = 0; i < maxCount; i++)
                GameManager.instance.gachaFusuma[i] = fusumaDebug[i];
            GameManager.instance.mstSummonSeriesID = 1;
        }

        AudioManager.instance.PlayBGM("gachaplay");

        // The list must hold at least one character; the first is revealed here and the rest
        // through OnClick_NextGacha.
        common.Character character = GameManager.instance.gachaGetCharacters[0];

        AssetBundleGetter spriteSetter = Instantiate(assetBundleGetter, this.transform);
        spriteSetter.Setup(def.AssetBundleType.chara_port, character.asset_bundle_id.ToString(), OnCompleteGetAB);

        // gachaFusuma must be non-empty and no longer than Fusuma, or this index is out of range.
        Fusuma[GameManager.instance.gachaFusuma.Length - 1].isEnd = true;

        for (int i = 0; i < GameManager.instance.gachaFusuma.Length; i++)
        {
            // Door values are 1-based, so value 1 becomes rarity 0; if there are more values than
            // doors, no door gets a rarity.
            if (GameManager.instance.gachaFusuma.Length <= Fusuma.Length)
                Fusuma[i].SetRarity(GameManager.instance.gachaFusuma[i] - 1);
        }

        status.SetInformation(character);
        Gacha g = GachaShopDatabase.GetSummonSeries(GameManager.instance.mstSummonSeriesID);
        status.SetRetry(CheckValue(g));
    }

    void OnCompleteGetAB(Object o)
    {
        if (o == null)
        {
            return;
        }
        characterImage.sprite = o as Sprite;
        characterCuntinImage.sprite = o as Sprite;
    }

    public void OnClick_RetryGachaButton()
    {
        Gacha g = GachaShopDatabase.GetSummonSeries(GameManager.instance.mstSummonSeriesID);
        // Only the RG pay type is checked here: cost 250 against 100 paid plus 100 free RG fails.
        // Other types get their check from CheckValue when the button is shown.
        if (g.pay_type == def.GachaPayType.RG)
        {
            common.Player p = PlayerDatabase.GetPlayerData();
            if (g.use_point > p.charge_rg + p.free_rg)
            {
                //金貨不足
                AudioManager.instance.PlayYes();
                util.AnalyticsHelper.GoldLack();
                // The dialog is given ChangePurchaseScene as its callback, which leads to the
                // Purchase scene.
                DialogManager.instance.modalDialog.Question("<color=#e7bd2c>金貨</color>が不足しています\n\n購入しますか？", "金貨不足", ChangePurchaseScene);
                return;
            }
        }
        AudioManager.instance.PlayYes();

        send.send_GachaDoSummon send = new send.send_GachaDoSummon();
        send.mst_summon_series_id = GameManager.instance.mstSummonSeriesID;
        util.AnalyticsHelper.Gacha(GameManager.instance.mstSummonSeriesID, g.pay_type);
        DialogManager.instance.waitDialog.Connecting();
        HttpManager.instance.Post(URL.GACHA_DO_SUMMON, send, GachaDoSummonCallback);
    }

    void GachaDoSummonCallback(string json)
    {
        DialogManager.instance.waitDialog.Close();
        Debug.Log(json);

        response.response_GachaDoSummon res;
        if (!util.ResponseHelper.CheckResponse<response.response_GachaDoSummon>(json, out res, DialogManager.instance.modalDialog)) return;

        // If GachaShopDatabase.Gacha rejects the response, a write error is shown and the scene is
        // not reloaded.
        if (!GachaShopDatabase.Gacha(res))
        {
            DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true);
            return;
        }
        // Old results are replaced by this draw's added characters, in response order.
        GameManager.instance.gachaGetCharacters.Clear();

        foreach (trn.trn_CharacterStack t in res.trn_character_stack.add)
        {
            GameManager.instance.gachaGetCharacters.Add(CharacterDatabase.GetCharacterJoinMst(t.ID));
        }

        GameManager.instance.gachaFusuma = new int[res.door.Length];
        res.door.CopyTo(GameManager.instance.gachaFusuma, 0);

        // Reloading reruns Start, which resets gachaGetIndex and shows the first new character.
        GameManager.instance.ChangeScene("GachaResult", true);
    }

    /// <summary>
    /// Allows another draw from what the player holds: adventure points or ticket count for those
    /// pay types, and a fixed 1 otherwise, while RG always passes because its balance is checked on
    /// click. A ticket draw costing 1 with 0 tickets returns false.
    /// </summary>
    bool CheckValue(Gacha g)
    {
        int value = 0;
        common.Player p = PlayerDatabase.GetPlayerData();
        switch (g.pay_type)
        {
            default:
                value = 1;
                break;
            case def.GachaPayType.AdventurePoint:
                value = p.adventure_point;
                break;
            case def.GachaPayType.Ticket:
                value = GachaShopDatabase.GetTicketCount(g.mst_ticket_id);
                break;
        }
        if (g.use_point > value && g.pay_type != def.GachaPayType.RG)
        {
            return false;
        }
        return true;
    }

    public void ChangeScene(string sceneName)
    {
        GameManager.instance.ChangeScene(sceneName);
    }

    void ChangePurchaseScene()
    {
        AudioManager.instance.PlayYes();
        util.AnalyticsHelper.GoldLackPurchase("GachaResult");
        ChangeScene("Purchase");
    }

    public void OnClick_ReturnButton(string sceneName)
    {
        AudioManager.instance.PlayReturn();
        GameManager.instance.ChangeScene(sceneName);
    }

    public void EndCharacterGet()
    {
        GameManager.instance.gachaGetIndex++;
        // A single draw skips the next button and summary panel and shows the end buttons at once.
        if (GameManager.instance.gachaGetCharacters.Count > 1)
        {
            nextGachaButton.SetActive(true);
        }
        else
        {
            WaitShowButton();
        }
    }

    public void OnClick_NextGacha()
    {
        nextGachaButton.SetActive(false);
        characterImage.gameObject.SetActive(false);
        status.gameObject.SetActive(false);
        gachaResultCutIn.DisableAllParticles();
        // Ends only for multi draws once all are revealed: with 10 characters, the tenth
        // EndCharacterGet leaves the index at 10.
        bool end = GameManager.instance.gachaGetCharacters.Count > 1 && GameManager.instance.gachaGetIndex == GameManager.instance.gachaGetCharacters.Count;
        if (end)
        {
            getCharactersPanel.Open();
            // The delay grows with the count, 2.5 seconds for ten characters.
            Invoke(nameof(WaitShowButton), GameManager.instance.gachaGetCharacters.Count * 0.25f);
        }
        else
        {
            // EndCharacterGet has already advanced the index, so it points at the next unrevealed
            // character.
            common.Character character = GameManager.instance.gachaGetCharacters[GameManager.instance.gachaGetIndex];
            status.SetInformation(character);

            AssetBundleGetter spriteSetter = Instantiate(assetBundleGetter, this.transform);
            spriteSetter.Setup(def.AssetBundleType.chara_port, character.asset_bundle_id.ToString(), OnCompleteGetABRenzoku);
        }
    }

    /// <summary>
    /// Used for the second and later characters; besides setting both sprites it switches the
    /// cut-in to its no-cut-in display.
    /// </summary>
    void OnCompleteGetABRenzoku(Object o)
    {
        if (o == null)
        {
            return;
        }

        characterImage.sprite = o as Sprite;
        characterCuntinImage.sprite = o as Sprite;
        gachaResultCutIn.NoCutin();
    }

    void WaitShowButton()
    {
        Gacha g = GachaShopDatabase.GetSummonSeries(GameManager.instance.mstSummonSeriesID);
        returnButton.SetActive(true);
        // The retry button shows only when CheckValue allows another draw.
        retryGachaButton.SetActive(CheckValue(g));
    }
}
