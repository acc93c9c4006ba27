/*
 * Shows one character's status screen (description, skills, growth values, lock state and eight
 * equipment slots) and lets the player swap equipment through a scrollable change list backed by
 * server requests. Start picks the character, fills the slot buttons through updateEquipInfo and
 * builds the tabs. The Open handlers detach whatever list is showing, record the slot in openEc
 * and call a Create*List method that builds, sorts and places pooled buttons. Picking a button
 * posts a change, and each response callback stores the result in CharacterDatabase, replaces
 * playerUnit with the returned unit and redraws the affected slots. The enumChange index is used
 * for equipList, btnList, partIds, statusEquipButton and equipImageItem, so all of them must
 * follow the enum's order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.Linq;

public class StatusScene : MonoBehaviour
{
	[SerializeField] SubTitle subTitle;
	[SerializeField] Sprite[] spriteRarityCharacter;
	[SerializeField] StatusGrowTab growthFrame;
	[SerializeField] StatusEquipTab equipFrame;
	[SerializeField] StatusSkillTab skillFrame;

	// 装備部位
	[SerializeField] StatusEquipButton[] statusEquipButton;
	/// <summary>
	/// Slot icons and slot buttons are indexed by enumChange. An icon is hidden while its slot is
	/// empty.
	/// </summary>
	[SerializeField] Image[] equipImageItem;
	[SerializeField] Text descriptionText;
	[SerializeField] GameObject[] skillBoxs;

	// スキルランク
	[SerializeField] Sprite[] skillRankIcons;
	/// <summary>
	/// setSkillInfo hides every box and then fills the first N rows, so skillBoxs, skillIcons,
	/// skillTitleText and skillDescriptionText each need at least as many entries as the skill
	/// count it shows.
	/// </summary>
	[SerializeField] Image[] skillIcons;
	[SerializeField] Text[] skillTitleText;
	[SerializeField] Text[] skillDescriptionText;

	[SerializeField] Image lockButtonImage;
	[SerializeField] Sprite spriteLock;
	[SerializeField] Sprite spriteUnLock;

	[SerializeField] ScrollRect changeList;
	[SerializeField] GameObject tabLayout;
	/// <summary>
	/// One tab is built per name. SelectTab routes by tab index: 0 opens growth, 1 opens equipment
	/// and any other index opens skills.
	/// </summary>
	[SerializeField] string[] tabName;

	[SerializeField] SortOpenButton sortOpenButton;

	[SerializeField] Button returnButton;
	/// <summary>
	/// This prefab is cloned for every pooled list button and for the three blank buttons.
	/// </summary>
	[Header("Prefab")][SerializeField] Status.ChangeButton changeButton;
	[SerializeField] TabToggle tabToggle;
	[SerializeField] ItemStatus itemStatus;

	[SerializeField] StatusPanel statusPanel;

	/// <summary>
	/// Equipment slots, in the order that indexes every per-slot array. ChangeMax is the count of
	/// slots, not a slot.
	/// </summary>
	public enum enumChange
	{
		ChangeWeapon_1,
		ChangeHelmet,		// 防御頭
		ChangeArmor,		// 防御胴
		ChangeGloves,		// 防御手
		ChangeMantle,		// 防御腕
		ChangeFoot,		    // 防御足
		ChangeAccessories_1,
		ChangeAccessories_2,
		ChangeMax,
	};

	/// <summary>
	/// Part id sent to the server for each slot. OnClick_ChangeEquipment looks it up by the slot's
	/// enum index, so the entry order must follow enumChange.
	/// </summary>
	int[] partIds = new int[(int)enumChange.ChangeMax]{
		1,
		4, /* 防具兜 */
		5, /* 防具胴 */
		6, /* 防具小手 */
		8, /* 防具足 */
		7, /* 防具肩 */
		9, /* 装飾品1 */
		10 /* 装飾品2 */
	};

	/// <summary>
	/// Equipped item per slot as last read by updateEquipInfo, or null when the slot is empty. The
	/// list builders read it to get the value shown for the current sort key.
	/// </summary>
	Equipment[] equipList = new Equipment[(int)enumChange.ChangeMax];
	/// <summary>
	/// Character lock state as shown on the lock button. It is compared with isLockKeep when
	/// leaving the scene.
	/// </summary>
	bool isLock = false;
	/// <summary>
	/// Slot of the change request in flight. It is set before posting so that
	/// ChangeEquipmentCallback knows which slot to redraw.
	/// </summary>
	enumChange updateEc;
	/// <summary>
	/// Slot whose list is open or was opened last; it defaults to ChangeWeapon_1. Handlers use it
	/// to detach that list's buttons before showing another list, and itemStatusCloseCallback
	/// searches its list.
	/// </summary>
	enumChange openEc;
	/// <summary>
	/// The character's unit record. It is replaced by the first updated unit of every successful
	/// response, and getEquipmentTrnId reads slot ids from it.
	/// </summary>
	trn.trn_PlayerUnit playerUnit;
	trn.trn_CharacterStack mtcs;
	/// <summary>
	/// Pooled change buttons per slot. A slot's buttons are created the first time its list opens,
	/// then kept and re-sorted in place.
	/// </summary>
	List<Status.ChangeButton>[] btnList = new List<Status.ChangeButton>[(int)enumChange.ChangeMax];
	/// <summary>
	/// True when the character is in the sortie list. In that case every equipment-editing handler
	/// plays the refusal sound and returns.
	/// </summary>
	bool isSortie;
	/// <summary>
	/// One shared no-equipment button per category. It is parked hidden under statusPanel and moved
	/// to the top of a list when that list is built.
	/// </summary>
	Status.ChangeButton btnBlankWeapon;
	Status.ChangeButton btnBlankGuard;
	Status.ChangeButton btnBlankAccessory;
	/// <summary>
	/// Id of the character shown. A value of 0 from GameManager means the first party leader is
	/// shown instead.
	/// </summary>
	long selectStatusCharacter = 0;
	/// <summary>
	/// Lock state when the scene opened, kept for comparison on return.
	/// </summary>
	bool isLockKeep;

	/// <summary>
	/// Maps an armour slot to the guard-type number passed to GoodsDatabase for listing or choosing
	/// guards. The weapon slot, both accessory slots and ChangeMax fall through to 0.
	/// </summary>
	int getGuardType(enumChange ec)
	{
		int ret = 0;
		switch (ec) {
		case enumChange.ChangeHelmet:
			ret = 1;
			break;
		case enumChange.ChangeArmor:                  // 防御胴
			ret = 3;
			break;
		case enumChange.ChangeGloves:               // 防御手
			ret = 2;
			break;
		case enumChange.ChangeMantle:                 // 防御腕
			ret = 4;
			break;
		case enumChange.ChangeFoot:                  // 防御足
			ret = 5;
			break;
		}

		return ret;
	}

	/// <summary>
	/// Reads the slot's equipped id from the current playerUnit, so the result follows whichever
	/// unit the last response stored. Slots outside the switch give 0.
	/// </summary>
	long getEquipmentTrnId(enumChange ec)
	{
		long trnId = 0;
		switch (ec)
		{
			case enumChange.ChangeWeapon_1:             // 武器
				trnId = playerUnit.Equipment_weapon_1;
				break;
			case enumChange.ChangeHelmet:               // 防御頭
				trnId = playerUnit.Equipment_helmet;
				break;
			case enumChange.ChangeArmor:                // 防御胴
				trnId = playerUnit.Equipment_armor;
				break;
			case enumChange.ChangeGloves:               // 防御手
				trnId = playerUnit.Equipment_gloves;
				break;
			case enumChange.ChangeMantle:               // 防御腕
				trnId = playerUnit.Equipment_mantle;
				break;
			case enumChange.ChangeFoot:                 // 防御足
				trnId = playerUnit.Equipment_foot;
				break;
			case enumChange.ChangeAccessories_1:        // 装飾品
				trnId = playerUnit.Equipment_accessories_1;
				break;
			case enumChange.ChangeAccessories_2:        // 装飾品
				trnId = playerUnit.Equipment_accessories_2;
				break;
		}

		return trnId;
	}

	/// <summary>
	/// The order of steps matters here. updateEquipInfo runs before the btnList lists exist, which
	/// is why it checks btnList for null.
	/// </summary>
	void Start()
	{
		subTitle.SetInformation("◆ステータス");

		selectStatusCharacter = GameManager.instance.selectStatusCharacter;
		// Zero means the caller chose no character.
		if (selectStatusCharacter == 0)
		{
			selectStatusCharacter = PartyDatabase.GetFirstPartyLeader().id;
		}

		playerUnit = CharacterDatabase.GetPlayerUnitData(selectStatusCharacter);
		common.Character character = new common.Character(CharacterDatabase.GetStatus(selectStatusCharacter));
		descriptionText.text = character.description;

		// Reads skill ids from playerUnit, so this call must stay after the unit is loaded.
		setSkillInfo(character.Skill_count_max);

		// Fills every slot button and icon and caches each slot's item in equipList.
		for (enumChange i = enumChange.ChangeWeapon_1; i < enumChange.ChangeMax; i++)
		{
			updateEquipInfo(i);
		}

		// Shown state and the opening state (isLockKeep below) both start from the character
		// record.
		isLock = character.IsLock;
		updateLockIcon();

		// ステータス表示
		statusPanel.setParameter(character);

		int[] growthArray = new int[] {
			character.vit_growth,
			character.pie_growth,
			character.int_growth,
			character.luk_growth,
			character.str_growth,
			character.dex_growth,
			character.agi_growth
		};

		growthFrame.setInfomation(character.name, character.kana, growthArray);

		// 編成中の志士かのチェック
		var sortieList = CharacterDatabase.GetSortieIDs();
		// Recomputed on each scene start from the current sortie ids.
		isSortie = false;
		if (sortieList.Contains(selectStatusCharacter))
		{
			isSortie = true;
		}

		// Tab 1 starts selected, matching the equipment frame opened below. The tab prefab must
		// carry an EventTrigger, otherwise adding the click entry fails on null.
		for (int i = 0; i < tabName.Length; i++)
		{
			TabToggle tt = Instantiate(tabToggle);
			tt.name = tabToggle.name + i;

			tt.SetInformation(i, tabName[i], i == 1);
			tt.transform.SetParent(tabLayout.transform, false);

			var eventTrigger = tt.GetComponent<EventTrigger>();
			var entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerClick;
			entry.callback.AddListener((eventData) =>
			{
				SelectTab(eventData);
			});
			eventTrigger.triggers.Add(entry);
		}

		growthFrame.Close();
		skillFrame.Close();
		equipFrame.Open();

		// Lists start empty. A builder fills a slot's list only while its count is zero, so
		// GoodsDatabase is queried once per slot per scene.
		for (int i = 0; i < (int)enumChange.ChangeMax; i++)
		{
			btnList[i] = new List<Status.ChangeButton>();
		}

		// Each blank button carries a newly built goods object with rarity 0 and the no-equipment
		// name. Picking it goes through OnClick_ChangeEquipment like any other button and sends
		// that object's shop_id.
		Weapon blankWeapon = new Weapon();
		blankWeapon.rare = 0;
		blankWeapon.name = "装備なし";
		btnBlankWeapon = statusPanel.transform.InstantiateChild<Status.ChangeButton>(changeButton.gameObject);
		btnBlankWeapon.gameObject.SetActive(false);
		btnBlankWeapon.goods = blankWeapon;

		Guard blankGuard = new Guard();
		blankGuard.rare = 0;
		blankGuard.name = "装備なし";
		btnBlankGuard = statusPanel.transform.InstantiateChild<Status.ChangeButton>(changeButton.gameObject);
		btnBlankGuard.goods = blankGuard;
		btnBlankGuard.gameObject.SetActive(false);

		Accessory blankAccessory = new Accessory();
		blankAccessory.rare = 0;
		blankAccessory.name = "装備なし";
		btnBlankAccessory = statusPanel.transform.InstantiateChild<Status.ChangeButton>(changeButton.gameObject);
		btnBlankAccessory.goods = blankAccessory;
		btnBlankAccessory.gameObject.SetActive(false);

		// A net change of the lock is detected on return by comparing against this value.
		isLockKeep = character.IsLock;

		// The flag is cleared here and set again only on return, so a value from an earlier visit
		// is never read as this visit's result.
		GameManager.instance.isChangeLockChara = false;
	}

	/// <summary>
	/// Opens a frame based on the clicked tab's index. It also closes any open change list and
	/// shows the return button, so switching tabs leaves list mode.
	/// </summary>
	void SelectTab(BaseEventData eventData)
	{
		TabToggle tabToggle = eventData.selectedObject.GetComponent<TabToggle>();
		switch (tabToggle.index)
		{
			case 0:
				OnClick_GrowthTab();
				break;
			case 1:
				OnClick_EquipmentTab();
				break;
			default:
				OnClick_SkillTab();
				break;
		}

		changeList.gameObject.SetActive(false);
		returnButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows at most ten skill rows from playerUnit's ids. For example, skillCountMax 12 is clamped
	/// to 10, and 3 fills rows 0 to 2 with the rest hidden. A row whose id is 0 or has no master
	/// record gets the placeholder title, an empty description and no icon.
	/// </summary>
	private void setSkillInfo(int skillCountMax)
	{
		int[] trnSkillIds = { playerUnit.skill_1, playerUnit.skill_2, playerUnit.skill_3, playerUnit.skill_4, playerUnit.skill_5, playerUnit.skill_6, playerUnit.skill_7, playerUnit.skill_8, playerUnit.skill_9, playerUnit.skill_10 };

		if (skillCountMax > trnSkillIds.Length)
		{
			skillCountMax = trnSkillIds.Length;
		}

		foreach (var go in skillBoxs)
		{
			go.SetActive(false);
		}

		for (int i = 0; i < skillCountMax; i++)
		{
			string title = "なし";
			string description = string.Empty;

			skillIcons[i].enabled = false;

			int skill_id = trnSkillIds[i];
			if (skill_id != 0)
			{
				var mstSkill = CharacterDatabase.getMstClassSkillData(skill_id);
				if (mstSkill != null)
				{
					title = mstSkill.name;					
					description = mstSkill.effect;					
					// Rank is one-based: rank 1 picks skillRankIcons[0]. A rank of 0, or one above
					// the array length, throws.
					skillIcons[i].sprite = skillRankIcons[mstSkill.rank - 1];
					skillIcons[i].enabled = true;
				}
			}

			skillTitleText[i].text = title;
			skillDescriptionText[i].text = description;
			skillBoxs[i].SetActive(true);
		}
	}

	/// <summary>
	/// Refreshes one slot from playerUnit. It looks the item up by id and category, caches it in
	/// equipList, sets the icon and name, and passes the item's lock state plus its change button
	/// (once the list exists) to the slot's StatusEquipButton.
	/// </summary>
	void updateEquipInfo(enumChange ec)
	{
		string name = "装備なし";
		// This local holds the item's lock state; it hides the character's isLock field inside
		// this method.
		bool isLock = false;
		Equipment eq = null;
		long itemId = 0;

		itemStatus.setStatusType(ItemStatus.ItemStatusType.None);
		ItemStatus.ItemStatusType statusType = ItemStatus.ItemStatusType.None;

		itemId = getEquipmentTrnId(ec);
		switch (ec)
		{
			case enumChange.ChangeWeapon_1:             // 武器
				eq = GoodsDatabase.GetEquipment(itemId, def.GoodsType.Weapon);
				statusType = ItemStatus.ItemStatusType.TrnWeapon;
				break;
			case enumChange.ChangeHelmet:               // 防御頭
				eq = GoodsDatabase.GetEquipment(itemId, def.GoodsType.Guard);
				statusType = ItemStatus.ItemStatusType.TrnGuard;
				break;
			case enumChange.ChangeArmor:                // 防御胴
				eq = GoodsDatabase.GetEquipment(itemId, def.GoodsType.Guard);
				statusType = ItemStatus.ItemStatusType.TrnGuard;
				break;
			case enumChange.ChangeGloves:               // 防御手
				eq = GoodsDatabase.GetEquipment(itemId, def.GoodsType.Guard);
				statusType = ItemStatus.ItemStatusType.TrnGuard;
				break;
			case enumChange.ChangeMantle:               // 防御腕
				eq = GoodsDatabase.GetEquipment(itemId, def.GoodsType.Guard);
				statusType = ItemStatus.ItemStatusType.TrnGuard;
				break;
			case enumChange.ChangeFoot:                 // 防御足
				eq = GoodsDatabase.GetEquipment(itemId, def.GoodsType.Guard);
				statusType = ItemStatus.ItemStatusType.TrnGuard;
				break;
			case enumChange.ChangeAccessories_1:        // アクセサリ
				eq = GoodsDatabase.GetEquipment(itemId, def.GoodsType.Accessory);
				statusType = ItemStatus.ItemStatusType.TrnAccessory;
				break;
			case enumChange.ChangeAccessories_2:        // アクセサリ2
				eq = GoodsDatabase.GetEquipment(itemId, def.GoodsType.Accessory);
				statusType = ItemStatus.ItemStatusType.TrnAccessory;
				break;
		}

		// Stored even when null, so the list builders see that the slot is now empty.
		equipList[(int)ec] = eq;
		if (eq != null)
		{
			// Weapon and Guard names are read through casts to their own types. Accessories use
			// the base Name.
			switch (eq.goodsType)
			{
				case def.GoodsType.Weapon:
					name = ((Weapon)eq).Name;
					break;
				case def.GoodsType.Guard:
					name = ((Guard)eq).Name;
					break;
				case def.GoodsType.Accessory:
					name = eq.Name;
					break;
			}

			equipImageItem[(int)ec].sprite = AssetBundleKeeper.GetIcon(eq);
			equipImageItem[(int)ec].gameObject.SetActive(true);

			isLock = eq.IsLock;
		}
		else
		{
			equipImageItem[(int)ec].gameObject.SetActive(false);
		}

		Status.ChangeButton cb = null;
		// btnList is still null during Start, and an empty list also leaves cb null. Buttons are
		// matched by shop_id against the slot's equipped id.
		if (btnList[(int)ec] != null)
		{
			foreach (var b in btnList[(int)ec])
			{
				if (getEquipmentTrnId(ec) == b.goods.shop_id)
				{
					cb = b;
					break;
				}
			}
		}

		statusEquipButton[(int)ec].setInfomation(name, itemId, statusType, isLock, cb);
		// Registered again on every refresh, so closing the item detail view reaches
		// itemStatusCloseCallback.
		itemStatus.setCallbackClose(itemStatusCloseCallback);
	}

	void updateLockIcon()
	{
		if (isLock)
		{
			lockButtonImage.sprite = spriteLock;
		}
		else
		{
			lockButtonImage.sprite = spriteUnLock;
		}
	}

	/// <summary>
	/// Only scrolls the list back to the top when asked; 1 is the top for
	/// verticalNormalizedPosition. Callers detach the old buttons themselves before building.
	/// </summary>
	void DeleteItemList(bool isResetPosition)
	{
		if (isResetPosition)
		{
			changeList.verticalNormalizedPosition = 1f;
		}
	}

	/// <summary>
	/// Puts the blank button first, creates the weapon buttons once, and sorts them by the saved
	/// key and order. It then hands the equipped weapon's button to the slot button and parents
	/// every other button under the list content in sorted order.
	/// </summary>
	void CreateWeaponList(bool isResetPosition)
	{
		DeleteItemList(isResetPosition);

		Weapon we = (Weapon)(equipList[(int)enumChange.ChangeWeapon_1]);
		// Value of the equipped weapon for the current sort key, passed to every listed button. It
		// stays -1 when nothing is equipped or the key has no case here, such as the default and
		// acquisition keys.
		long showParam = -1;

		if (we != null)
		{
			switch (PlayerPrefsHelper.SortEquipmentWeapon)
			{
				case "鍛錬":
					showParam = we.training_value;
					break;
				case "改良":
					showParam = we.GetEnchantCounts();
					break;
				case "価格":
					showParam = we.sale_price;
					break;
				case "攻撃力":
					showParam = we.Max_power;
					break;
				case "攻撃回数":
					showParam = we.attack_count;
					break;
				case "命中":
					showParam = we.hit;
					break;
				case "レア":
					showParam = we.rare;
					break;
			}
		}

		// Parented before the other buttons, so it sits first among the content's children.
		btnBlankWeapon.transform.localPosition = Vector3.zero;
		btnBlankWeapon.transform.localScale = Vector3.one;
		btnBlankWeapon.transform.SetParent(changeList.content.transform, false);
		btnBlankWeapon.SetInformation(enumChange.ChangeWeapon_1, showParam);

		// Built only once; later opens reuse and re-sort the same buttons.
		if (btnList[(int)enumChange.ChangeWeapon_1].Count == 0)
		{
			var dataList = GoodsDatabase.GetChangeEquipmentList<Weapon>("Weapon", 0, selectStatusCharacter);
			foreach (var data in dataList)
			{
				Status.ChangeButton newChangeButton = statusPanel.transform.InstantiateChild<Status.ChangeButton>(changeButton.gameObject);
				newChangeButton.goods = data;
				newChangeButton.gameObject.SetActive(false);
				btnList[(int)enumChange.ChangeWeapon_1].Add(newChangeButton);
			}
		}

		// Sorts in place and stores the same list back.
		btnList[(int)enumChange.ChangeWeapon_1] = sortWeaponList(btnList[(int)enumChange.ChangeWeapon_1]);

		foreach (var btn in btnList[(int)enumChange.ChangeWeapon_1])
		{
			// 装備中で場合はボタン情報を入れ替える
			if (getEquipmentTrnId(enumChange.ChangeWeapon_1) == btn.goods.shop_id)
			{
				// The equipped weapon's button goes to the slot button and is left out of the
				// list.
				statusEquipButton[(int)enumChange.ChangeWeapon_1].setChangeButton(btn);
			}
			else
			{
				btn.transform.localPosition = Vector3.zero;
				btn.transform.localScale = Vector3.one;
				btn.transform.SetParent(changeList.content.transform, false);
				btn.SetInformation(enumChange.ChangeWeapon_1, showParam);
			}
		}
	}

	/// <summary>
	/// Same steps as CreateWeaponList for one armour slot. getGuardType limits the query to that
	/// part, so each armour slot keeps its own pooled list under its own index.
	/// </summary>
	void CreateGuardList(enumChange ec, bool isResetPosition)
	{
		DeleteItemList(isResetPosition);
		var guardType = getGuardType(ec);

		Guard gu = (Guard)(equipList[(int)ec]);
		long showParam = -1;

		if (gu != null)
		{
			switch (PlayerPrefsHelper.SortEquipmentGuard)
			{
				case "鍛錬":
					showParam = gu.training_value;
					break;
				case "改良":
					showParam = gu.GetEnchantCounts();
					break;
				case "価格":
					showParam = gu.sale_price;
					break;
				case "撃剣耐性":
					showParam = gu.Physical_defense;
					break;
				case "砲撃耐性":
					showParam = gu.Magic_defense;
					break;
				case "回避率":
					showParam = gu.evasion_rate;
					break;
				case "レア":
					showParam = gu.rare;
					break;
			}
		}

		btnBlankGuard.transform.localPosition = Vector3.zero;
		btnBlankGuard.transform.localScale = Vector3.one;
		btnBlankGuard.transform.SetParent(changeList.content.transform, false);
		btnBlankGuard.SetInformation(ec, showParam);

		if (btnList[(int)ec].Count == 0)
		{
			var dataList = GoodsDatabase.GetChangeEquipmentList<Guard>("Guard", guardType, selectStatusCharacter);
			foreach (var data in dataList)
			{
				Status.ChangeButton newChangeButton = statusPanel.transform.InstantiateChild<Status.ChangeButton>(changeButton.gameObject);
				newChangeButton.goods = data;
				newChangeButton.gameObject.SetActive(false);
				btnList[(int)ec].Add(newChangeButton);
			}

		}

		btnList[(int)ec] = sortGuardList(btnList[(int)ec]);

		foreach (var btn in btnList[(int)ec])
		{
			// 装備中で場合はボタン情報を入れ替える
			if (getEquipmentTrnId(ec) == btn.goods.shop_id)
			{
				statusEquipButton[(int)ec].setChangeButton(btn);
			}
			else
			{
				btn.transform.localPosition = Vector3.zero;
				btn.transform.localScale = Vector3.one;
				btn.transform.SetParent(changeList.content.transform, false);
				btn.SetInformation(ec, showParam);
			}
		}
	}

	/// <summary>
	/// Same steps as the other builders, but the query has no part filter, and both accessory slots
	/// are checked. An item worn in either slot goes to that slot's button instead of the list, so
	/// the accessory in the other slot is not offered here.
	/// </summary>
	void CreateAccessoriesList(enumChange ec, bool isResetPosition)
	{
		DeleteItemList(isResetPosition);

		Accessory accessory = (Accessory)(equipList[(int)ec]);
		long showParam = -1;

		if (accessory != null)
		{
			switch (PlayerPrefsHelper.SortEquipmentAccessory)
			{
				case "鍛錬":
					showParam = accessory.training_value;
					break;
				case "改良":
					showParam = accessory.GetEnchantCounts();
					break;
				case "価格":
					showParam = accessory.sale_price;
					break;
				case "撃剣耐性":
					showParam = accessory.physical_defense;
					break;
				case "砲撃耐性":
					showParam = accessory.magic_defense;
					break;
				case "回避率":
					showParam = accessory.evasion_rate;
					break;
				case "レア":
					showParam = accessory.rare;
					break;
			}
		}

		btnBlankAccessory.transform.localPosition = Vector3.zero;
		btnBlankAccessory.transform.localScale = Vector3.one;
		btnBlankAccessory.transform.SetParent(changeList.content.transform, false);
		btnBlankAccessory.SetInformation(ec, showParam);

		if (btnList[(int)ec].Count == 0)
		{
			var dataList = GoodsDatabase.GetChangeEquipmentList<Accessory>("Accessory", 0, selectStatusCharacter);

			foreach (var data in dataList)
			{
				Status.ChangeButton newChangeButton = statusPanel.transform.InstantiateChild<Status.ChangeButton>(changeButton.gameObject);
				newChangeButton.goods = data;
				newChangeButton.gameObject.SetActive(false);
				btnList[(int)ec].Add(newChangeButton);
			}

		}

		btnList[(int)ec] = sortAccessoryList(btnList[(int)ec]);

		foreach (var btn in btnList[(int)ec])
		{
			// 装備中の場合はボタン情報を入れ替える
			if (getEquipmentTrnId(enumChange.ChangeAccessories_1) == btn.goods.shop_id)
			{
				statusEquipButton[(int)enumChange.ChangeAccessories_1].setChangeButton(btn);
			}
			else if (getEquipmentTrnId(enumChange.ChangeAccessories_2) == btn.goods.shop_id)
			{
				statusEquipButton[(int)enumChange.ChangeAccessories_2].setChangeButton(btn);
			}
			else
			{
				btn.transform.localPosition = Vector3.zero;
				btn.transform.localScale = Vector3.one;
				btn.transform.SetParent(changeList.content.transform, false);
				btn.SetInformation(ec, showParam);
			}
		}
	}

	// ロックボタン.
	public void OnClick_LockButton()
	{
		// Toggles the lock and saves it at once through CharacterDatabase. The flag for the
		// calling scene is set only on return, by comparing with isLockKeep.
		AudioManager.instance.PlaySelect();

		isLock = !isLock;
		updateLockIcon();

		CharacterDatabase.UpdateLockFlag(selectStatusCharacter, isLock);
	}

	// 成長ボタン.
	public void OnClick_GrowthTab()
	{
		// Leaves exactly one of the three frames open; the equipment and skill handlers below
		// follow the same pattern.
		AudioManager.instance.PlaySelect();
		growthFrame.Open();
		skillFrame.Close();
		equipFrame.Close();
	}

	// 装備ボタン.
	public void OnClick_EquipmentTab()
	{
		AudioManager.instance.PlaySelect();
		growthFrame.Close();
		skillFrame.Close();
		equipFrame.Open();
	}

	// スキルボタン.
	public void OnClick_SkillTab()
	{
		AudioManager.instance.PlaySelect();
		growthFrame.Close();
		skillFrame.Open();
		equipFrame.Close();
	}

	/// <summary>
	/// Receives the id of the item whose detail view closed. When GameManager reports that the
	/// item's lock changed, the matching button in the open slot's list updates its lock image.
	/// Only the list for openEc is searched.
	/// </summary>
	public void itemStatusCloseCallback(long i)
	{
		if (GameManager.instance.isChangeLockItemStatus)
		{
			foreach (var b in btnList[(int)openEc])
			{
				if (b.goods.shop_id == i)
				{
					b.changeLockImage();
					break;
				}
			}
		}
	}

	// 武器編集ボタン.
	public void OnClick_OpenListWeapon()
	{
		// A character in the sortie cannot change equipment here. The guard and accessory handlers
		// and the bulk actions use the same check.
		if (isSortie)
		{
			AudioManager.instance.PlayNo();
			return;
		}
		else
		{
			AudioManager.instance.PlayYes();
		}

		// Switches to list mode by hiding the equipment frame, the tabs and the return button.
		equipFrame.gameObject.SetActive(false);
		tabLayout.gameObject.SetActive(false);
		changeList.gameObject.SetActive(true);
		returnButton.gameObject.SetActive(false);

		// Sends every pooled button back under statusPanel, hidden. This must run before openEc is
		// overwritten, because openEc still names the list that was on screen.
		btnBlankWeapon.gameObject.SetActive(false);
		btnBlankWeapon.transform.SetParent(statusPanel.transform, false);
		btnBlankGuard.gameObject.SetActive(false);
		btnBlankGuard.transform.SetParent(statusPanel.transform, false);
		btnBlankAccessory.gameObject.SetActive(false);
		btnBlankAccessory.transform.SetParent(statusPanel.transform, false);

		foreach (var n in btnList[(int)openEc])
		{
			n.gameObject.SetActive(false);
			n.transform.SetParent(statusPanel.transform, false);
		}

		// Recorded before building, so the sort dialog callback and later handlers know which list
		// is open.
		openEc = enumChange.ChangeWeapon_1;

		// The sort dialog starts from the saved weapon key and order and reports back through
		// OnCloseSortDialog.
		sortOpenButton.Setup(
			PlayerPrefsHelper.SortEquipmentWeapon,
			PlayerPrefsHelper.SortEquipmentWeaponOrder,
			OnCloseSortDialog
		);

		sortOpenButton.changeSortPreset(def.SortPreset.TrnWeaponsEquip);

		CreateWeaponList(true);
	}

	/// <summary>
	/// The int is cast directly to enumChange, so a UI binding must pass an armour slot's value, 1
	/// (ChangeHelmet) to 5 (ChangeFoot). All armour slots share one saved sort setting.
	/// </summary>
	public void OnClick_OpenGuard(int ec)
	{
		if (isSortie)
		{
			AudioManager.instance.PlayNo();
			return;
		}
		else
		{
			AudioManager.instance.PlayYes();
		}

		equipFrame.gameObject.SetActive(false);

		tabLayout.gameObject.SetActive(false);
		changeList.gameObject.SetActive(true);
		returnButton.gameObject.SetActive(false);

		btnBlankWeapon.gameObject.SetActive(false);
		btnBlankWeapon.transform.SetParent(statusPanel.transform, false);
		btnBlankGuard.gameObject.SetActive(false);
		btnBlankGuard.transform.SetParent(statusPanel.transform, false);
		btnBlankAccessory.gameObject.SetActive(false);
		btnBlankAccessory.transform.SetParent(statusPanel.transform, false);

		foreach (var n in btnList[(int)openEc])
		{
			n.gameObject.SetActive(false);
			n.transform.SetParent(statusPanel.transform, false);
		}

		sortOpenButton.Setup(
			PlayerPrefsHelper.SortEquipmentGuard,
			PlayerPrefsHelper.SortEquipmentGuardOrder,
			OnCloseSortDialog
		);

		openEc = (enumChange)ec;
		sortOpenButton.changeSortPreset(def.SortPreset.TrnGoodsEquip);
		CreateGuardList(openEc, true);
	}

	/// <summary>
	/// Expects 6 or 7, the two accessory slots, which share one saved sort setting.
	/// </summary>
	public void OnClick_OpenAccessory(int ec)
	{
		if (isSortie)
		{
			AudioManager.instance.PlayNo();
			return;
		}
		else
		{
			AudioManager.instance.PlayYes();
		}

		equipFrame.gameObject.SetActive(false);

		tabLayout.gameObject.SetActive(false);
		changeList.gameObject.SetActive(true);
		returnButton.gameObject.SetActive(false);

		btnBlankWeapon.gameObject.SetActive(false);
		btnBlankWeapon.transform.SetParent(statusPanel.transform, false);
		btnBlankGuard.gameObject.SetActive(false);
		btnBlankGuard.transform.SetParent(statusPanel.transform, false);
		btnBlankAccessory.gameObject.SetActive(false);
		btnBlankAccessory.transform.SetParent(statusPanel.transform, false);

		foreach (var n in btnList[(int)openEc])
		{
			n.gameObject.SetActive(false);
			n.transform.SetParent(statusPanel.transform, false);
		}

		sortOpenButton.Setup(
			PlayerPrefsHelper.SortEquipmentAccessory,
			PlayerPrefsHelper.SortEquipmentAccessoryOrder,
			OnCloseSortDialog
		);

		openEc = (enumChange)ec;
		sortOpenButton.changeSortPreset(def.SortPreset.TrnGoodsEquip);

		CreateAccessoriesList(openEc, true);
	}

	/// <summary>
	/// Leaves list mode without any change. It restores the frame, tabs and return button and parks
	/// the open list's buttons and the blank buttons under statusPanel.
	/// </summary>
	public void OnClick_CloseList()
	{
		AudioManager.instance.PlayReturn();

		changeList.gameObject.SetActive(false);
		tabLayout.gameObject.SetActive(true);

		equipFrame.gameObject.SetActive(true);
		returnButton.gameObject.SetActive(true);

		btnBlankWeapon.gameObject.SetActive(false);
		btnBlankWeapon.transform.SetParent(statusPanel.transform, false);
		btnBlankGuard.gameObject.SetActive(false);
		btnBlankGuard.transform.SetParent(statusPanel.transform, false);
		btnBlankAccessory.gameObject.SetActive(false);
		btnBlankAccessory.transform.SetParent(statusPanel.transform, false);

		foreach (var n in btnList[(int)openEc])
		{
			n.gameObject.SetActive(false);
			n.transform.SetParent(statusPanel.transform, false);

		}
	}

	/// <summary>
	/// Handles a pick from the list. It reads the slot's current item id and skips the request when
	/// both that id and the picked item's id are 0; otherwise it posts the slot's part id and the
	/// picked item's id.
	/// </summary>
	public void OnClick_ChangeEquipment(Status.ChangeButton cb)
	{
		AudioManager.instance.PlayYes();
		updateEc = cb.mEc;
		int currentItemId = 0;

		switch (updateEc)
		{
			case enumChange.ChangeWeapon_1:             // 武器
				// These string fields are parsed as int, so a non-numeric or out-of-range value
				// throws.
				currentItemId = int.Parse(playerUnit.equipment_weapon_1);
				break;
			case enumChange.ChangeHelmet:               // 防御頭
				currentItemId = int.Parse(playerUnit.equipment_helmet);
				break;
			case enumChange.ChangeArmor:                // 防御胴
				currentItemId = int.Parse(playerUnit.equipment_armor);
				break;
			case enumChange.ChangeGloves:               // 防御手
				currentItemId = int.Parse(playerUnit.equipment_gloves);
				break;
			case enumChange.ChangeMantle:               // 防御腕
				currentItemId = int.Parse(playerUnit.equipment_mantle);
				break;
			case enumChange.ChangeFoot:                 // 防御足
				currentItemId = int.Parse(playerUnit.equipment_foot);
				break;
			case enumChange.ChangeAccessories_1:        // アクセサリ
				currentItemId = int.Parse(playerUnit.equipment_accessories_1);
				break;
			case enumChange.ChangeAccessories_2:        // アクセサリ
				currentItemId = int.Parse(playerUnit.equipment_accessories_2);
				break;
		}

		// 何も装備していない状態で装備解除を選んだ場合
		if (currentItemId == 0 && cb.goods.shop_id == 0)
		{
			// Nothing worn and a goods with id 0 picked: the list just closes, with no request.
			changeList.gameObject.SetActive(false);
			tabLayout.gameObject.SetActive(true);

			equipFrame.gameObject.SetActive(true);
			returnButton.gameObject.SetActive(true);
			return;
		}

		// The wait dialog stays up until ChangeEquipmentCallback closes it.
		DialogManager.instance.waitDialog.Connecting();

		// For example, a pick for ChangeArmor (index 2) sends partIds[2].
		int mst_equipment_part_id = partIds[(int)cb.mEc];

		// The id goes through its string form into an int, so an id above int.MaxValue throws
		// OverflowException.
		send.send_ChangeEquipment param = new send.send_ChangeEquipment(selectStatusCharacter, mst_equipment_part_id, int.Parse(cb.goods.shop_id.ToString()));

		HttpManager.instance.Post<send.send_ChangeEquipment>(URL.EQUIPMENT_CHANGE, param, ChangeEquipmentCallback);
	}

	/// <summary>
	/// On a valid response, stores it in CharacterDatabase, takes the first updated unit as
	/// playerUnit and redraws only the updateEc slot. If either check fails, it returns with the
	/// list still open.
	/// </summary>
	void ChangeEquipmentCallback(string json)
	{		
		DialogManager.instance.waitDialog.Close();

		if (!util.ResponseHelper.CheckResponse<response.response_ChangeEquipment>(json, out var res, DialogManager.instance.modalDialog))
		{
			return;
		}

		if (!CharacterDatabase.ChangeEquipment(res))
		{
			DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
			return;
		}

		// update[0] is taken as this character's unit. updateEquipInfo reads from it, so this
		// assignment must come first.
		playerUnit = res.trn_player_unit.update[0];

		updateEquipInfo(updateEc);

		changeList.gameObject.SetActive(false);
		tabLayout.gameObject.SetActive(true);

		equipFrame.gameObject.SetActive(true);
		equipFrame.Refresh();
		returnButton.gameObject.SetActive(true);
	}

	// 再編成に戻るボタン.
	public void OnClick_ReturnButton()
	{
		// Reports a lock change only when the final state differs from the opening state; for
		// example, toggling twice leaves the flag false.
		AudioManager.instance.PlayReturn();

		// ロックキー変更フラグチェック
		GameManager.instance.isChangeLockChara = (isLock != isLockKeep);

		GameManager.instance.UnloadScene("Status");
	}

	// ソートウィンドウ閉じた時のコールバック.
	void OnCloseSortDialog(SortParam sortParam)
	{
		// Detaches the open list's buttons before saving the new key and order, because the
		// rebuild re-parents them in the new order.
		btnBlankWeapon.gameObject.SetActive(false);
		btnBlankWeapon.transform.SetParent(statusPanel.transform, false);
		btnBlankGuard.gameObject.SetActive(false);
		btnBlankGuard.transform.SetParent(statusPanel.transform, false);
		btnBlankAccessory.gameObject.SetActive(false);
		btnBlankAccessory.transform.SetParent(statusPanel.transform, false);

		foreach (var n in btnList[(int)openEc])
		{
			n.gameObject.SetActive(false);
			n.transform.SetParent(statusPanel.transform, false);

		}

		var sortName = sortParam.name;
		var sortOrder = sortParam.order;

		// The five armour slots share the guard setting, and the default branch covers both
		// accessory slots.
		switch (openEc)
		{
			case enumChange.ChangeWeapon_1:
				PlayerPrefsHelper.SortEquipmentWeapon = sortName;
				PlayerPrefsHelper.SortEquipmentWeaponOrder = sortOrder;
				CreateWeaponList(true);
				break;
			case enumChange.ChangeHelmet:
			case enumChange.ChangeArmor:
			case enumChange.ChangeGloves:
			case enumChange.ChangeMantle:
			case enumChange.ChangeFoot:
				PlayerPrefsHelper.SortEquipmentGuard = sortName;
				PlayerPrefsHelper.SortEquipmentGuardOrder = sortOrder;
				CreateGuardList(openEc, true);
				break;
			default:
				PlayerPrefsHelper.SortEquipmentAccessory = sortName;
				PlayerPrefsHelper.SortEquipmentAccessoryOrder = sortOrder;
				CreateAccessoriesList(openEc, true);
				break;
		}
	}

	// 全装備解除.
	public void OnClick_RemoveEquipmentAll()
	{
		if (isSortie)
		{
			AudioManager.instance.PlayNo();
			return;
		}
		else
		{
			AudioManager.instance.PlayYes();
		}

		// Asks for confirmation first; only the dialog's confirm path calls
		// OnClick_ExeRemoveEquipmentAll.
		DialogManager.instance.modalDialog.Question(
			"全ての装備を外します\n\n" +
			"よろしいですか？",
			"全装備解除",
			OnClick_ExeRemoveEquipmentAll
		);
	}

	public void OnClick_ExeRemoveEquipmentAll()
	{
		AudioManager.instance.PlayYes();

		DialogManager.instance.waitDialog.Connecting();

		var param = new send.send_EquipmentRemoveAll(selectStatusCharacter);

		HttpManager.instance.Post<send.send_EquipmentRemoveAll>(URL.EQUIPMENT_REMOVE_ALL, param, EquipmentRemoveAllCallback);
	}

	/// <summary>
	/// Unlike the other callbacks, it does not re-read each slot. After storing the response, it
	/// clears equipList, hides every icon and resets every slot button to the empty state directly,
	/// then leaves list mode.
	/// </summary>
	void EquipmentRemoveAllCallback(string json)
	{
		DialogManager.instance.waitDialog.Close();

		if (!util.ResponseHelper.CheckResponse<response.response_ChangeEquipment>(json, out var res, DialogManager.instance.modalDialog))
		{
			return;
		}

		if (!CharacterDatabase.ChangeEquipment(res))
		{
			DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
			return;
		}

		// Kept current so that later slot reads and change requests see the emptied unit.
		playerUnit = res.trn_player_unit.update[0];

		for (enumChange i = enumChange.ChangeWeapon_1; i < enumChange.ChangeMax; i++)
		{
			equipList[(int)i] = null;
			equipImageItem[(int)i].gameObject.SetActive(false);

			statusEquipButton[(int)i].setInfomation("装備なし", 0, ItemStatus.ItemStatusType.None, false, null);
		}

		changeList.gameObject.SetActive(false);
		tabLayout.gameObject.SetActive(true);

		equipFrame.gameObject.SetActive(true);
		equipFrame.Refresh();
		returnButton.gameObject.SetActive(true);
	}

	// 全推奨装備.
	public void OnClick_SetEquipmentAll()
	{
		if (isSortie)
		{
			AudioManager.instance.PlayNo();
			return;
		}
		else
		{
			AudioManager.instance.PlayYes();
		}

		DialogManager.instance.modalDialog.Question(
			"撃剣耐性＋砲撃耐性の高い順に\n" +
			"防具と装飾品を装備します\n" +
			"（他の志士が装備中のものは除く）\n\n" +
			"よろしいですか？",
			"推奨防備",
			OnClick_ExeSetEquipmentAll
		);
	}

	/// <summary>
	/// Keeps the current weapon and asks GoodsDatabase for one item per armour part by guard type.
	/// The two accessory queries differ only in their last argument, 0 and 1.
	/// </summary>
	public void OnClick_ExeSetEquipmentAll()
	{
		AudioManager.instance.PlayYes();

		DialogManager.instance.waitDialog.Connecting();

		var weaponTrnId = getEquipmentTrnId(enumChange.ChangeWeapon_1);

		var helmetTrnId = GoodsDatabase.GetMaxEquipment("Guard", getGuardType(enumChange.ChangeHelmet), selectStatusCharacter, 0);
		var armorTrnId = GoodsDatabase.GetMaxEquipment("Guard", getGuardType(enumChange.ChangeArmor), selectStatusCharacter, 0);
		var glovesTrnId = GoodsDatabase.GetMaxEquipment("Guard", getGuardType(enumChange.ChangeGloves), selectStatusCharacter, 0);
		var footTrnId = GoodsDatabase.GetMaxEquipment("Guard", getGuardType(enumChange.ChangeFoot), selectStatusCharacter, 0);
		var mantleTrnId = GoodsDatabase.GetMaxEquipment("Guard", getGuardType(enumChange.ChangeMantle), selectStatusCharacter, 0);
		var accessory1TrnId = GoodsDatabase.GetMaxEquipment("Accessory", 0, selectStatusCharacter, 0);
		var accessory2TrnId = GoodsDatabase.GetMaxEquipment("Accessory", 0, selectStatusCharacter, 1);

		// Arguments follow send_EquipmentAll's parameter order, which puts foot before mantle
		// rather than following the enum order.
		var param = new send.send_EquipmentAll(
			selectStatusCharacter,
			weaponTrnId,
			helmetTrnId,
			armorTrnId,
			glovesTrnId,
			footTrnId,
			mantleTrnId,
			accessory1TrnId,
			accessory2TrnId
		);

		HttpManager.instance.Post<send.send_EquipmentAll>(URL.EQUIPMENT_ALL, param, EquipmentAllCallback);
	}

	/// <summary>
	/// Redraws every slot from the new playerUnit and refreshes the equipment frame. It leaves the
	/// visible frames as they are.
	/// </summary>
	void EquipmentAllCallback(string json)
	{
		DialogManager.instance.waitDialog.Close();

		if (!util.ResponseHelper.CheckResponse<response.response_ChangeEquipment>(json, out var res, DialogManager.instance.modalDialog))
		{
			return;
		}

		if (!CharacterDatabase.ChangeEquipment(res))
		{
			DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
			return;
		}

		playerUnit = res.trn_player_unit.update[0];

		for (enumChange i = enumChange.ChangeWeapon_1; i < enumChange.ChangeMax; i++)
		{
			updateEquipInfo(i);
		}

		equipFrame.Refresh();
	}

	/// <summary>
	/// Sorts the pooled buttons in place by the saved weapon key; any key not listed falls back to
	/// the rarity comparer. It then reverses the whole list when the saved order is 1, and any
	/// other order value keeps the comparer's result. The same list object is returned.
	/// </summary>
	List<Status.ChangeButton> sortWeaponList(List<Status.ChangeButton> weaponList)
	{
		int reverse = 1;
		reverse = PlayerPrefsHelper.SortEquipmentWeaponOrder;

		switch (PlayerPrefsHelper.SortEquipmentWeapon)
		{
			case "デフォルト":
				weaponList.Sort(compareMstId);
				break;
			case "入手":
				weaponList.Sort(compareTrnId);
				break;
			case "鍛錬":
				weaponList.Sort(compareTraining);
				break;
			case "改良":
				weaponList.Sort(compareEnchant);
				break;
			case "価格":
				weaponList.Sort(compareSalePrice);
				break;
			case "攻撃力":
				weaponList.Sort(compareMaxPower);
				break;
			case "攻撃回数":
				weaponList.Sort(compareAttackCount);
				break;
			case "命中":
				weaponList.Sort(compareHit);
				break;
			default:
				weaponList.Sort(compareRare);
				break;
		}

		if (reverse == 1)
        {
			weaponList.Reverse();
        }

		return weaponList;
	}

	/// <summary>
	/// Same scheme as sortWeaponList, using the guard keys and the saved guard order.
	/// </summary>
	List<Status.ChangeButton> sortGuardList(List<Status.ChangeButton> guardList)
	{
		int reverse = 1;
		reverse = PlayerPrefsHelper.SortEquipmentGuardOrder;

		switch (PlayerPrefsHelper.SortEquipmentGuard)
		{
			case "デフォルト":
				guardList.Sort(compareMstId);
				break;
			case "入手":
				guardList.Sort(compareTrnId);
				break;
			case "鍛錬":
				guardList.Sort(compareTraining);
				break;
			case "改良":
				guardList.Sort(compareEnchant);
				break;
			case "価格":
				guardList.Sort(compareSalePrice);
				break;
			case "撃剣耐性":
				guardList.Sort(comparePhysicalDefense);
				break;
			case "砲撃耐性":
				guardList.Sort(compareMagicDefense);
				break;
			case "回避率":
				guardList.Sort(compareEvasionRate);
				break;
			default:
				guardList.Sort(compareRare);
				break;
		}

		if (reverse == 1)
		{
			guardList.Reverse();
		}

		return guardList;
	}

	/// <summary>
	/// Same scheme, using the accessory keys and the saved accessory order, which both accessory
	/// slots share.
	/// </summary>
	List<Status.ChangeButton> sortAccessoryList(List<Status.ChangeButton> accessoryList)
	{
		int reverse = 1;
		reverse = PlayerPrefsHelper.SortEquipmentAccessoryOrder;

		switch (PlayerPrefsHelper.SortEquipmentAccessory)
		{
			case "デフォルト":
				accessoryList.Sort(compareMstId);
				break;
			case "入手":
				accessoryList.Sort(compareTrnId);
				break;
			case "鍛錬":
				accessoryList.Sort(compareTraining);
				break;
			case "改良":
				accessoryList.Sort(compareEnchant);
				break;
			case "価格":
				accessoryList.Sort(compareSalePrice);
				break;
			case "撃剣耐性":
				accessoryList.Sort(comparePhysicalDefense);
				break;
			case "砲撃耐性":
				accessoryList.Sort(compareMagicDefense);
				break;
			case "回避率":
				accessoryList.Sort(compareEvasionRate);
				break;
			default:
				accessoryList.Sort(compareRare);
				break;
		}

		if (reverse == 1)
		{
			accessoryList.Reverse();
		}

		return accessoryList;
	}

	// IDでソート.
	private static int compareTrnId(Status.ChangeButton a, Status.ChangeButton b)
	{
		// These wrappers let List.Sort compare buttons by their goods; each one forwards to the
		// goods type's static comparer.
		return Goods.compareTrnId(a.goods, b.goods);
	}

	// IDでソート.
	private static int compareMstId(Status.ChangeButton a, Status.ChangeButton b)
	{
		return Equipment.compareMstIdTraining(a.goods, b.goods);
	}

	// 鍛錬でソート.
	private static int compareTraining(Status.ChangeButton a, Status.ChangeButton b)
	{
		return Equipment.compareTraining(a.goods, b.goods);
	}

	// 改良でソート.
	private static int compareEnchant(Status.ChangeButton a, Status.ChangeButton b)
	{
		return Equipment.compareEnchant(a.goods, b.goods);
	}

	// 価格でソート.
	private static int compareSalePrice(Status.ChangeButton a, Status.ChangeButton b)
	{
		return Equipment.compareSalePrice(a.goods, b.goods);
	}

	// レアでソート.
	private static int compareRare(Status.ChangeButton a, Status.ChangeButton b)
	{
		return Equipment.compareRare(a.goods, b.goods);
	}

	// 攻撃力でソート.
	private static int compareMaxPower(Status.ChangeButton a, Status.ChangeButton b)
	{
		return Weapon.compareMaxPower(a.goods, b.goods);
	}

	// 攻撃回数でソート.
	private static int compareAttackCount(Status.ChangeButton a, Status.ChangeButton b)
	{
		return Weapon.compareAttackCount(a.goods, b.goods);
	}

	// 命中でソート.
	private static int compareHit(Status.ChangeButton a, Status.ChangeButton b)
	{
		return Weapon.compareHit(a.goods, b.goods);
	}

	// 撃剣耐性でソート.
	private static int comparePhysicalDefense(Status.ChangeButton a, Status.ChangeButton b)
	{
		// The comparer is chosen from the first item's type. That works because each pooled list
		// holds a single category, either guards or accessories.
		switch (a.goods.goodsType)
		{
			case def.GoodsType.Guard:
				return Guard.comparePhysicalDefense(a.goods, b.goods);
			default:
				return Accessory.comparePhysicalDefense(a.goods, b.goods);
		}
	}

	// 砲撃耐性でソート.
	private static int compareMagicDefense(Status.ChangeButton a, Status.ChangeButton b)
	{
		switch (a.goods.goodsType)
		{
			case def.GoodsType.Guard:
				return Guard.compareMagicDefense(a.goods, b.goods);
			default:
				return Accessory.compareMagicDefense(a.goods, b.goods);
		}
	}

	// 回避率でソート.
	private static int compareEvasionRate(Status.ChangeButton a, Status.ChangeButton b)
	{
		switch (a.goods.goodsType)
		{
			case def.GoodsType.Guard:
				return Guard.compareEvasionRate(a.goods, b.goods);
			default:
				return Accessory.compareEvasionRate(a.goods, b.goods);
		}
	}
}
