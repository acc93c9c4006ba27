/*
 * Confirmation panel shown before a sortie. Open loads the chosen dungeon and party, then fills in
 * the name, description, difficulty stars, ticket cost, contribution points and the saved item
 * selections, and activates itself. updatePriceText totals the item prices, checks the player's
 * silver and gold, and works out the estimated clear time from the second item button's reduction.
 * The result is kept in sortieError, which OnClick_SortieButton turns into a dungeon start, an
 * error dialog or a purchase dialog. SaveLocalPartyItems stores the per-party item counts that
 * Open restores.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using util;
using System.Linq;
using mst;
using local;
using def;

namespace BattleField
{
  public class BattleFieldMapCheckDungeonPanel : MonoBehaviour
  {
    [Header("Inspector")]
    [SerializeField]
    private SubTitle subTitle;

    [SerializeField]
    private Text dungeonName;

    [SerializeField]
    private Text dungeonDescription;

    [SerializeField]
    private Sprite[] unitNumberSprite;

    [SerializeField]
    private Image unitNumberImage;

    [SerializeField]
    private Transform difficultyTransform;

    [SerializeField]
    private Image starImage;

    [SerializeField]
    private Sprite[] starSprite;

    [SerializeField]
    private Text timeText;

    [SerializeField]
    private Text ticketText;

    [SerializeField]
    private Text silverText;

    [SerializeField]
    private Text goldText;

    [SerializeField]
    private Button sortieButton;

    [SerializeField]
    private Text koukenPoint;

    [SerializeField]
    private Slider koukenGauge;

    [SerializeField]
    private GameObject allow;

    [SerializeField]
    private GameObject backGround;

    [SerializeField]
    private GameObject rankingBadge;


    [Header("Panel")]
    [SerializeField]
    private BattleFieldMapItemButton[] itemButtons;

    /// <summary>
    /// Panel passed to Open; the return button reactivates it.
    /// </summary>
    private GameObject lastPanelObject;

    [SerializeField]
    private BattleFieldMapScene battleFieldMapScene;

    local_party_items partyItemData;
    /// <summary>
    /// Sortie blocker read by OnClick_SortieButton: 0 none, 1 silver short, 2 gold short, 3 ticket
    /// short. Only Open sets 3, and updatePriceText keeps it.
    /// </summary>
    int sortieError;

    common.Player player;

    /// <summary>
    /// Base clear time in seconds (log_seconds × floor_num × log_num), set in Open and shortened in
    /// updatePriceText.
    /// </summary>
    int sortieTime;

    private void OnEnable()
    {
      subTitle.SetInformation("◆出撃確認　<size=24>使用する携行品を選択して出撃してください</size>");
      // Hides the shared background while this panel is open; OnDisable shows it again.
      backGround.SetActive(false);
    }

    private void OnDisable()
    {
      backGround.SetActive(true);
    }

    /// <summary>
    /// Must run before updatePriceText, because it loads the player and sortieTime that the price
    /// check reads.
    /// </summary>
    public void Open(int dungeonId, GameObject go)
    {

      this.lastPanelObject = go;
      player = PlayerDatabase.GetPlayerData();
      sortieError = 0;

      //データセット
      GameManager.instance.selectDungeonID = dungeonId;
      common.Dungeon dungeon = new common.Dungeon(dungeonId);
      dungeonName.text = dungeon.name;
      dungeonDescription.text = dungeon.description;

      common.Party party = PartyDatabase.GetPartyData(GameManager.instance.selectPartyID);
      if (party != null)
      {
        // The party index picks a unit-number sprite only when the array has an entry for it;
        // otherwise the image keeps its previous state.
        if (unitNumberSprite.Length > party.party_index)
        {
          unitNumberImage.enabled = true;
          unitNumberImage.sprite = unitNumberSprite[party.party_index];
        }
      }

      // Rebuilds ten star images. For level 3, stars 0 to 2 get starSprite[1] and stars 3 to 9 get
      // starSprite[0].
      difficultyTransform.DestroyChildren();
      for (int i = 0; i < 10; ++i)
      {
        Image image = Instantiate(starImage);
        image.transform.SetParent(difficultyTransform, false);
        if (dungeon.level - 1 < i) image.sprite = starSprite[0];
        else image.sprite = starSprite[1];
      }

      //攻略時間
      sortieTime = dungeon.log_seconds * dungeon.floor_num * dungeon.log_num;

      //周回数
      if (dungeon.sp_ticket_num > 0)
      {
        ticketText.text = dungeon.sp_ticket_num + "枚";

        // 消費チケット
        Ticket ticket = SupplyDatabase.GetTicketStack(1);

        // Compares the required count with the stack from GetTicketStack(1). When it is short,
        // error 3 is set and the text gets a shortage mark.
        if (dungeon.sp_ticket_num > ticket.Count)
        {
          sortieError = 3;
          ticketText.text += "<color=#C32583>(不足)</color>";
        }
      }
      else
      {
        ticketText.text = "なし";
      }

      //携帯品は未取得のIDのデータを使用する
      List<mst_Portable> portableData = DungeonDatabase.GetPortableItems();
      // Only buttons that have no portables yet receive them, so a later Open keeps earlier
      // assignments. Each button is handed every entry whose group_id matches its groupId.
      for (int i = 0; i < itemButtons.Length; ++i)
      {
        if (itemButtons[i].isPortableSet() == true) continue;

        foreach (var pData in portableData)
        {
          if (itemButtons[i].groupId == pData.group_id) itemButtons[i].setPortables(pData);
        }
      }

      //設定データ復元
      partyItemData = local_party_items.GetDatabase(GameManager.instance.selectPartyID);
      // Restores the counts saved for this party, matched by button index; with no saved row,
      // every count goes to 0.
      for (int i = 0; i < itemButtons.Length; ++i)
      {
        if (partyItemData != null)
        {
          itemButtons[i].SetSelectCount(partyItemData.getItemCount(i));
        }
        else
        {
          itemButtons[i].SetSelectCount(0);

        }
      }

      //戦功
      koukenPoint.text = GameManager.instance.koukenPointBase.GetDungeonKoukenPoint(dungeon.id).ToCommaFormat() + " ポイント";
      koukenGauge.value = GameManager.instance.koukenPointBase.GetDungeonPercent(dungeon.id);

      // ranking_flg, converted to bool, shows or hides the ranking badge.
      rankingBadge.SetActive(dungeon.ranking_flg.ToBool());
      updatePriceText();

      // Activating here triggers OnEnable, which sets the subtitle and hides the background.
      this.gameObject.SetActive(true);

      // Shows the hint arrow only at hint sub-step 5, which the dungeon panel's
      // OnClick_DungeonButton sets, and only for the dungeon id tied to each hint stage.
      if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart && BeginnerHint.subProgress == 5 && dungeonId == 1001)
      {
        allow.SetActive(true);
      }
      else if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry && BeginnerHint.subProgress == 5 && dungeonId == 1002)
      {
        allow.SetActive(true);
      }
    }

    //価格テキストの更新
    public void updatePriceText()
    {
      // Sums the prices of all item buttons; for example, buttons costing 100 and 250 silver give
      // 350.
      int priceSilver = 0;
      int priceGold = 0;
      for (int i = 0; i < itemButtons.Length; i++)
      {
        priceSilver += itemButtons[i].price_silver;
        priceGold += itemButtons[i].price_gold;
      }
      silverText.text = priceSilver.ToCommaFormat();
      goldText.text = priceGold.ToCommaFormat();

      // A ticket shortage from Open takes priority and is never cleared here. Otherwise the error
      // is worked out again; if both coins are short, the gold check runs last and leaves 2.
      if (sortieError != 3)
      {
        sortieError = 0;
        if (player.adventure_point < priceSilver)
        {
          sortieError = 1;
          silverText.text += "<color=#C32583>(不足)</color>";
        }
        // Gold is compared against charged plus free gold combined.
        if (player.charge_rg + player.free_rg < priceGold)
        {
          sortieError = 2;
          goldText.text += "<color=#C32583>(不足)</color>";
        }
      }

      //2=アイテム
      int coinType = itemButtons[1].CoinType;

      //タイム短縮計算用
      int shortValue = itemButtons[1].PortableValue;


      //アイテム選択中なら色を設定
      Color c = GameSystem.COLOR_NORMAL;
      // Only the second item button sets the time colour: coin type 1 uses the adventure_point
      // colour, 2 the rg colour, and anything else the normal colour.
      if (coinType == 1) c = GameSystem.GetCoinColor(CoinType.adventure_point);
      else if (coinType == 2) c = GameSystem.GetCoinColor(CoinType.rg);

      timeText.color = c;

      //総攻略時間
      int totalTime = (sortieTime * (100 - shortValue)) / 100;
      // PortableValue cuts the time by that percent using integer math. For example, 600 s with 20
      // gives 480 s, shown as 8 minutes; 90 s rounds up to 2 minutes; anything under 60 s is shown
      // in seconds.
      if (totalTime >= 60)
      {
        timeText.text = "約" + Mathf.CeilToInt(totalTime / 60f) + "分";
      }
      else
      {
        timeText.text = "約" + totalTime + "秒";
      }
    }

    //設定データ保存
    public void SaveLocalPartyItems()
    {
      // With no saved row yet, a new one keyed by the selected party id is built and inserted;
      // otherwise the loaded row is updated. Counts are stored by button index either way.
      if (partyItemData == null)
      {
        //生成して保存
        DataRow data = new DataRow();
        data["local_party_id"] = GameManager.instance.selectPartyID.ToString();
        partyItemData = new local_party_items(data);

        //アイテム数を保存
        for (int i = 0; i < itemButtons.Length; ++i)
        {
          partyItemData.setItemCount(i, itemButtons[i].GetSelectCount());
        }

        partyItemData.InsertDatabase();
      }
      else
      {
        for (int i = 0; i < itemButtons.Length; ++i)
        {
          partyItemData.setItemCount(i, itemButtons[i].GetSelectCount());
        }

        //上書き保存
        partyItemData.UpdateDatabase();
      }
    }

    public void Close()
    {
      // Hides the hint arrow, since Open only ever turns it on.
      allow.SetActive(false);
      this.gameObject.SetActive(false);
    }

    //出撃ボタンクリック
    public void OnClick_SortieButton()
    {
      util.MonoSingleton<AudioManager>.instance.PlayYes();

      string message = string.Empty;
      // Error 0 starts the dungeon and 2 offers the purchase scene through a question dialog; 1
      // and 3 fall through to a plain error dialog.
      switch (sortieError)
      {
        case 0:
          battleFieldMapScene.OnClick_DungeonStart(false);
          return;

        case 1:
          message = "銀貨が不足しています";
          break;

        case 2:
          util.AnalyticsHelper.GoldLack();
          message = "<color=#e7bd2c>金貨</color>が不足しています\n\n購入しますか？";
          util.MonoSingleton<DialogManager>.instance.modalDialog.Question(message, "金貨不足", ChangePurchaseScene, null);
          return;

        case 3:
          message = "通行手形が不足しています";
          break;
      }
      util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(message);
    }

    private void ChangePurchaseScene()
    {
      // Logs the purchase choice, then switches to the purchase sub-scene.
      util.AnalyticsHelper.GoldLackPurchase("BattleFieldMap");
      GameManager.instance.ChangeSubScene("Purchase");
    }

    //リセットボタンクリック
    public void OnClick_ResetButton()
    {
      util.MonoSingleton<AudioManager>.instance.PlaySelect();
      for (int i = 0; i < itemButtons.Length; ++i)
      {
        itemButtons[i].SetSelectCount(0);
      }
    }

    //戻るボタンクリック
    public void OnClick_ReturnButton()
    {
      util.MonoSingleton<AudioManager>.instance.PlayReturn();
      // Reactivates the panel passed to Open before closing this one.
      lastPanelObject.SetActive(true);
      Close();
    }
  }
}
