// Stand-in for what Unity's scene files held that the code cannot show (no .unity files here): per scene, the
// behaviours at its top that its root class does not reach, and editor values per "Type.field".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class SceneTable
	{
		/// <summary>Scene name → type names (short or full) of behaviours added at the top of the scene, in order.</summary>
		public static readonly Dictionary<string, string[]> Extras = new Dictionary<string, string[]>
		{
			// Title, terms, tutorial, login, Loading, Start
			// the change-over panel beside its notice panel (which hides itself before opening it), and the web view the panels open, not under them
			{ "Title", new[] { "TitleChangeOverPanel", "Dialog.WebViewDialog" } },
			// MyPage, parties, characters, status, logs
			{ "MyPage", new[] { "MyPage.MyPagePartySelectPanel", "MyPage.MyPagePartyDetailPanel", "MyPage.MyPageBreakUpPanel" } },	// the panels side by side, each shown or hidden alone
			{ "Status", new[] { "StatusPanel", "ItemStatus" } },	// the status panel and the item popup, beside the root
			{ "Log", new[] { "DetailLogPanel" } },	// the battle log panel, beside the list
			// battlefield, ranking, capture, quests
			{ "BattleFieldMap", new[] { "SubTitle", "BattleFieldMapZoom", "BattleFieldMapNormalDungeonPanel", "BattleFieldMapDungeonPanel",
				"BattleFieldMapSpecialDungeonSeriesPanel", "BattleFieldMapSpecialDungeonInfoPanel", "BattleFieldNormalDungeonLastButton" } },
			{ "Ranking", new[] { "Ranking.DungeonSeriesPanel", "Ranking.RankingListPanel" } },	// the two panels side by side
			// shop, blacksmith, enchant, royal shop
			{ "Buy", new[] { "ItemStatus" } }, { "Sell", new[] { "ItemStatus" } }, { "RoyalShop", new[] { "ItemStatus" } },	// the item popup the cells open
			{ "Blacksmith", new[] { "Blacksmith.BlacksmithEquipmentPanel", "Blacksmith.BlacksmithStonePanel", "Blacksmith.BlacksmithConfirmPanel",
				"Blacksmith.BlacksmithDirectStage", "Blacksmith.BlacksmithSuccessDialog" } },	// the empty root's panels, side by side
			{ "Enchant", new[] { "NSEnchant.EnchantEquipmentPanel", "NSEnchant.EnchantJewelPanel", "NSEnchant.EnchantConfirmPanel",
				"NSEnchant.EnchantDirectStage", "NSEnchant.EnchantSuccessDialog" } },
			// gacha, gold purchase
			{ "Purchase", new[] { "IAPManager" } },	// the billing manager PurchaseScene finds with FindObjectOfType
			// temple
			{ "Revive", new[] { "Revive.ReviveBasePanel", "Revive.ReviveDonorPanel" } },	// the empty root's panels, side by side
			{ "Devotion", new[] { "Devotion.DevotionCharacterSelect", "Devotion.DevotionSeedSelect", "Devotion.DevotionConfirmPanel",
				"Devotion.DevotionDirectStage", "Devotion.DevotionResultPanel" } },
			{ "LevelReset", new[] { "LevelReset.LevelResetCharacterSelect", "LevelReset.LevelResetConfirmPanel" } },
			{ "SkillChange", new[] { "SkillChange.SkillChangeCharacterSelectPanel", "SkillChange.SkillChangeSkillSelectPanel",
				"SkillChange.SkillChangeMaterialCharacterSelectPanel", "SkillChange.SkillChangeConfirmPanel", "SkillChange.SkillChangeDeleteConfirmPanel",
				"SkillChange.SkillChangeDirectStage" } },
			{ "Practice", new[] { "Practice.TopPanel", "Practice.SearchPanel" } },
			// mailbox, book, options, settings, menu, navigator, sorting
			{ "Option", new[] { "Option.OptionChangeOverPanel", "Option.ChangeOverNoticePanel", "PlayerInfo" } },	// panels beside OptionScene
		};

		/// <summary>"Type.field" (short or full type name) → the editor value: an int gives an array's length
		/// (its elements filled like any field), an array gives the elements, anything else the value itself.
		/// "arrayField[i].field" gives the value of one element's field (the element object is named so);
		/// "Type.gameObject" names the engine components (Button, Image...) beside it on its object;
		/// "Scene/Type.field" holds in that scene only; "Type.activeSelf": false leaves its object inactive;
		/// "Type.field.prefab": false makes a field under a prefab header a scene object; a behaviour's type name given
		/// to a GameObject field gives the object holding it (a template when it is not in the scene);
		/// "Type.field.child": true gives a field an object of its own below its owner (not the scene's one of its type);
		/// "Type.field.parent": "other" puts the field's object below the object of the owner's field "other";
		/// "Type.field.name": "Name" names the field's object as the editor did (the code finds it by that name);
		/// "Type.children": paths ("a/Name") of objects below its object that no field holds, each with the engine components
		/// of "Name.gameObject"; "Name.onClick": "Type.Method" is the editor's onClick of the button on the object so named,
		/// calling that method on the scene's object of that type.</summary>
		public static readonly Dictionary<string, object> Values = new Dictionary<string, object>
		{
			// Title, terms, tutorial, login, Loading, Start
			{ "TitleCheckTermsPanel.activeSelf", false }, { "TitlePlayerSystemPanel.activeSelf", false },	// the panels TitleScene opens
			{ "TitleChangeOverNoticePanel.activeSelf", false }, { "TitleChangeOverPanel.activeSelf", false },
			{ "StartScene.dungeonSeriesSet", 10 },	// one progress slider a normal series (GameSystem.DUNGEON_SERIESES)
			// MyPage, parties, characters, status, logs
			{ "MyPagePartyButton.Background", 3 },	// waiting, out, cannot sortie
			{ "MyPagePartyButton.Label", 3 },	// out, returned, wiped out
			{ "MyPagePartyButton.NumberNormal", 10 },	// one per party index
			{ "MyPagePartyButton.NumberSortie", 10 },
			{ "MyPagePartyNo.sources", 10 },
			{ "MyPageBreakUpPanel.sources", 10 },
			{ "MyPagePartyDetailPanel.myPageCharacterButtons", 7 },	// the 7 member slots
			{ "MyPageResultPanel.resultCharacters", 7 },
			{ "MyPageResultPanel.resultRankSources", 6 },	// by GameDefine.Rank: none, B..SSS
			{ "MyPageResultAnimationPanel.resultRankSources", 6 },
			{ "ResultPanel.activeSelf", false },	// MyPageResultAnimationPanel's result panel field, which nothing opens (MyPageResultManager makes the one shown)
			{ "StatusScene.statusEquipButton", 8 },	// by StatusScene.enumChange: weapon, helmet, armour, gloves, mantle, foot, acc1, acc2
			{ "StatusScene.equipImageItem", 8 },
			{ "StatusScene.skillBoxs", 10 },	// skill slots 1-10
			{ "StatusScene.skillIcons", 10 },
			{ "StatusScene.skillTitleText", 10 },
			{ "StatusScene.skillDescriptionText", 10 },
			{ "StatusScene.skillRankIcons", 3 },	// mst_class_skill rank 1-3
			{ "StatusScene.tabName", new[] { "成長", "装備", "スキル" } },	// tab index 0 growth, 1 equipment, 2 skills
			{ "StatusScene.itemStatus.prefab", false }, { "StatusScene.statusPanel.prefab", false },	// placed in the scene: Start fills them
			{ "StatusEquipButton.itemStatus.prefab", false }, { "ChangeButton.itemStatus.prefab", false },	// the scene's item popup, which a held slot or list row opens
			{ "StatusScene.subTitle.child", true },	// its own title, not the one of the list it is opened over
			{ "StatusPanel.textParameter", 12 },	// level, next exp, hp, str, dex, pie, vit, int, agi, luk, organization, thought
			{ "StatusPanel.spriteRarityCharacter", 6 },	// def.Rarity C..GL
			{ "StatusGrowthBar.imageStar", 5 },	// growth 0-4 shows 1-5 stars
			{ "StatusGrowthBar.spriteStars", 2 },	// dark, lit
			{ "ItemStatus.activeSelf", false },	// the item popup: Open shows it, its close hides it
			{ "WeaponStatusInfo.typeSources", 3 },	// the item popup: weapon category 1-3 (mst_weapon)
			{ "WeaponStatusInfo.enchantSkillCells", 3 },	// the 3 enchant slots (Equipment.GetEnchants)
			{ "GuardStatusInfo.enchantSkillCells", 3 },
			{ "LogScene.ranks", 6 },	// result rank
			{ "LogScene.logButton", "LogButton" }, { "LogButton.gameObject", new[] { "Image" } },	// the row prefab: its script and background
			{ "LogButton.detailLogPanel", "DetailLogPanel" }, { "DetailLogPanel.activeSelf", false },	// the battle log panel the rows open
			{ "LogScene.partyIndexSprites", 10 },
			{ "DetailLogPanel.pageButton", 4 },	// first, prev, next, last
			{ "DetailLogPanel.enemies", 5 },	// 0-2 for one or three monsters, 3-4 for two
			{ "DetailLogPanel.bgSources", 10 },	// battlefield backgrounds by image_name
			{ "LogButton.logBackground", 13 },	// by LogBGCategory
			// battlefield, ranking, capture, quests
			{ "BattleFieldMapNormalDungeonPanel.dungeonSeriesButtons", 10 },	// one region button a normal series (GameSystem.DUNGEON_SERIESES)
			{ "dungeonSeriesButtons[0].series_id", 1001 }, { "dungeonSeriesButtons[1].series_id", 1011 }, { "dungeonSeriesButtons[2].series_id", 1021 },
			{ "dungeonSeriesButtons[3].series_id", 1031 }, { "dungeonSeriesButtons[4].series_id", 1041 }, { "dungeonSeriesButtons[5].series_id", 1051 },
			{ "dungeonSeriesButtons[6].series_id", 1061 }, { "dungeonSeriesButtons[7].series_id", 1071 }, { "dungeonSeriesButtons[8].series_id", 1081 },
			{ "dungeonSeriesButtons[9].series_id", 1091 },
			{ "BattleFieldMapDungeonPanel.activeSelf", false }, { "BattleFieldMapCheckDungeonPanel.activeSelf", false },	// panels opened later
			{ "BattleFieldMapSpecialDungeonSeriesPanel.activeSelf", false }, { "BattleFieldMapSpecialDungeonInfoPanel.activeSelf", false },
			{ "SortieAnimationPanel.activeSelf", false }, { "SortieAnimationPanel.partyNums", 10 },	// party index 0-9
			{ "BattleFieldMapNormalDungeonPanel.areas", 10 },	// region images, indexed like GameSystem.DUNGEON_SERIESES
			{ "BattleFieldDungeonLevel.sources", 10 },	// level 1-10
			{ "BattleFieldMapCheckDungeonPanel.unitNumberSprite", 10 },	// party index 0-9
			{ "BattleFieldMapCheckDungeonPanel.starSprite", 2 },
			{ "BattleFieldMapCheckDungeonPanel.itemButtons", 3 },	// carried-item groups 1-3 (index + 1, as DungeonDatabase.GetUsePortables reads them)
			{ "itemButtons[0].groupId", 1 }, { "itemButtons[1].groupId", 2 }, { "itemButtons[2].groupId", 3 },
			{ "BattleFieldMapItemButton.spriteSelected", 3 },	// none, silver, gold
			{ "BattleFieldMapItemButton.gameObject", new[] { "Button", "Image" } },
			{ "BattleFieldSpecialDungeonInfoButton.gameObject", new[] { "Button", "Image" } },
			{ "CaptureScene.characterRarityIconSprite", 5 },	// rare 1-5
			{ "CaptureScene.statusStarArea", 7 },	// vit, str, pie, dex, int, agi, luk growth
			{ "CaptureScene.hobakuIcons", 4 },	// approach level 0-3
			{ "QuestCellButton.gameObject", new[] { "Button", "Image" } },
			{ "QuestCellButton.frameSprite", 5 }, { "QuestCellButton.kindSprite", 7 }, { "QuestCellButton.statusSprite", 2 },	// by icon, open_type, clear_flag (in progress, complete; none hides it)
			{ "QuestScene.reviewDialog.prefab", false },	// the review dialog placed in the scene: Open is called on it
			{ "QuestDetailPanel.activeSelf", false }, { "enterButton.gameObject", new[] { "Image" } },
			{ "BattleFieldNormalDungeonLastButton.rankSprites", 6 },	// C..SSS
			{ "BattleFieldSpecialDungeonInfoButton.DungeonSprite", 4 },	// by dungeon_type
			// shop, blacksmith, enchant, royal shop
			{ "BuyScene.tabName", new[] { "武器", "防具", "装飾品", "道具" } },	// GoodsType order
			{ "SellScene.tabName", new[] { "武器", "防具", "装飾品", "道具" } },
			{ "PhotoCanvas.Portraits", 7 },	// party positions 0-6
			{ "RoyalShopCellButton.coins", 2 },	// by adventure_point_flg (金貨, 銀貨)
			{ "BuyCellButton.itemStatus.prefab", false }, { "RoyalShopCellButton.itemStatus.prefab", false },	// the scene's item popup
			{ "SellScene.itemStatus.prefab", false }, { "SellCellButton.itemStatus.prefab", false },
			{ "SellCellButton.selectNum.parent", "selectFrame" },	// a row's number shows with its frame
			{ "SellListController.itemBase", "Sell.SellCellButton" },	// the cell its InfiniteScroll item prefab holds
			{ "BlacksmithEquipmentPanel.tabName", new[] { "武器", "防具", "装飾品" } },	// GoodsType order
			{ "BlacksmithListController.itemBase", "BlacksmithEquipmentCellButton" },
			{ "BlacksmithStonePanel.activeSelf", false }, { "BlacksmithConfirmPanel.activeSelf", false },	// opened one after another
			{ "BlacksmithSuccessDialog.activeSelf", false },
			{ "BlacksmithEquipmentCellButton.paramLabels", 4 }, { "BlacksmithEquipmentCellButton.paramTexts", 4 },	// power/defences, count, hit, training max
			{ "StoneCellButton.bgSprites", 3 },	// by StoneType (0 status, 1 limit), 2 shown without button
			{ "BlacksmithStonePanel.subTitle.child", true }, { "BlacksmithStonePanel.selectBase.child", true },	// each panel's own title and cells
			{ "BlacksmithConfirmPanel.subTitle.child", true }, { "BlacksmithConfirmPanel.beforeEquipmentCell.child", true },
			{ "BlacksmithConfirmPanel.afterEquipmentCell.child", true }, { "BlacksmithConfirmPanel.stoneCell.child", true },
			{ "BlacksmithSuccessDialog.beforeEquipmentCell.child", true }, { "BlacksmithSuccessDialog.afterEquipmentCell.child", true },
			{ "EnchantEquipmentPanel.tabName", new[] { "武器", "防具", "装飾品" } },	// GoodsType order
			{ "EnchantListController.itemBase", "BlacksmithEquipmentCellButton" },
			{ "EnchantJewelPanel.activeSelf", false }, { "EnchantConfirmPanel.activeSelf", false }, { "EnchantSuccessDialog.activeSelf", false },
			{ "EnchantConfirmPanel.skillCells", 3 },	// the 3 enchants Equipment.GetEnchants gives
			{ "EnchantSuccessDialog.beforeEnchantCells", 3 }, { "EnchantSuccessDialog.afterEnchantCells", 3 },	// Open fills 3
			{ "JewelCellButton.bgSprites", 1 },
			{ "EnchantJewelPanel.subTitle.child", true }, { "EnchantJewelPanel.selectBase.child", true },	// each panel's own title and cells
			{ "EnchantConfirmPanel.subTitle.child", true }, { "EnchantConfirmPanel.selectBase.child", true }, { "EnchantConfirmPanel.jewelCellButton.child", true },
			// gacha, gold purchase
			{ "GachaScene.indicatorArray", 4 },	// def.GachaIndicatorType RG..Limit
			{ "GachaCell.paySprite", 4 },	// def.GachaPayType Free..Ticket
			{ "GachaResultScene.Fusuma", 6 },	// a door per pull, up to 6
			{ "GachaResultStatus.characterRarityIconSprite", 6 },	// def.Rarity C..GL
			{ "GachaResultStatus.statusStarArea", 7 },	// the 7 growth stats
			{ "GachaResultCutIn.Status", "GachaResult.GachaResultStatus" },	// the cut-in shows the scene's status panel again
			{ "PurchaseScene.subTitle.prefab", false },	// the title placed in the scene: Start sets its text
			// temple
			{ "TreatmentDirectStage.DirectStageSprites", 10 },	// an icon for each of up to 10 characters healed at once
			{ "ReviveDonorPanel.activeSelf", false },	// opened by the base panel
			{ "DevotionSeedSelect.activeSelf", false }, { "DevotionConfirmPanel.activeSelf", false },
			{ "DevotionDirectStage.activeSelf", false }, { "DevotionResultPanel.activeSelf", false },
			{ "DevotionSeedSelect.textParams", 17 }, { "LevelResetConfirmPanel.textParams", 17 },	// StatusParameters Level..Luk, Hp_Add..Luk_Add
			{ "DevotionSeedSelect.statusStarArea", 7 }, { "LevelResetConfirmPanel.statusStarArea", 7 },	// the 7 growth stats
			{ "SeedCellButton.bgSprites", 2 },	// the button, the plain cell
			{ "LevelResetConfirmPanel.activeSelf", false }, { "LevelResetDirectStage.activeSelf", false },
			{ "SkillChangeSkillSelectPanel.activeSelf", false }, { "SkillChangeMaterialCharacterSelectPanel.activeSelf", false },	// opened one after another
			{ "SkillChangeConfirmPanel.activeSelf", false }, { "SkillChangeDeleteConfirmPanel.activeSelf", false }, { "SkillChangeDirectStage.activeSelf", false },
			{ "SkillChangeScene.rarityIcons", 3 }, { "SkillChangeSkillCellButton.imageSkillRank", 3 },	// skill rank 1-3 (rank - 1)
			{ "SkillChangeSkillSelectPanel.subTitleStrings", 3 }, { "SkillChangeMaterialCharacterSelectPanel.subTitleStrings", 3 },	// by mode
			{ "SkillChangeConfirmPanel.subTitleStrings", 2 },
			// the panels' GameObject fields hold the scene's objects (and the skill cell prefab)
			{ "SkillChangeSkillSelectPanel.sceneScript", "SkillChangeScene" }, { "SkillChangeSkillSelectPanel.skillCellButton", "SkillChange.SkillChangeSkillCellButton" },
			{ "SkillChangeSkillSelectPanel.characterSelectPanel", "SkillChange.SkillChangeCharacterSelectPanel" },
			{ "SkillChangeSkillSelectPanel.materialSelectPanel", "SkillChange.SkillChangeMaterialCharacterSelectPanel" },
			{ "SkillChangeSkillCellButton.sceneScript", "SkillChangeScene" }, { "SkillChangeSkillCellButton.skillSelectPanel", "SkillChange.SkillChangeSkillSelectPanel" },
			{ "SkillChangeSkillCellButton.materialCharacterPanel", "SkillChange.SkillChangeMaterialCharacterSelectPanel" },
			{ "SkillChangeConfirmPanel.sceneScript", "SkillChangeScene" }, { "SkillChangeConfirmPanel.skillSelectPanel", "SkillChange.SkillChangeSkillSelectPanel" },
			{ "SkillChangeConfirmPanel.characterSelectPanel", "SkillChange.SkillChangeCharacterSelectPanel" },
			{ "SkillChangeDeleteConfirmPanel.sceneScript", "SkillChangeScene" },
			{ "SkillChangeDeleteConfirmPanel.materialCharacterSelectPanel", "SkillChange.SkillChangeMaterialCharacterSelectPanel" },
			{ "SkillChangeDeleteConfirmPanel.characterSelectPanel", "SkillChange.SkillChangeCharacterSelectPanel" },
			{ "UserDetailDialog.rarityIconSources", 6 },	// def.Rarity C..GL (rare - 1)
			{ "Practice.SearchPanel.activeSelf", false },	// opened by the top panel's guest button
			// mailbox, book, options, settings, menu, navigator, sorting
			{ "ModalDialog.TitleIcon.parent", "Header" },	// the dialog's title lives in its header, hidden with it
			{ "ModalDialog.TitleText.parent", "Header" },
			{ "ModalDialog.frame.name", "Frame" }, { "ModalDialog.children", new[] { "Frame/BrowserButton" } },	// the notice's link, shown by ShowBrowserButton
			{ "BrowserButton.gameObject", new[] { "Text", "Button" } }, { "BrowserButton.activeSelf", false },
			{ "MenuManager.PlayerNameText.parent", "statusBar" },	// the player's name and balances live in the status bar
			{ "MenuManager.ClanNameText.parent", "statusBar" },
			{ "MenuManager.GameCoinText.parent", "statusBar" },
			{ "MenuManager.AdventurePointText.parent", "statusBar" },
			{ "MenuManager.RGText.parent", "statusBar" },
			{ "PresentScene.tabName", new[] { "すべて", "未受取" } },	// def.PresentFilter order
			{ "displayToggle.gameObject", new[] { "EventTrigger" } },	// CharacterBookScene's 全て/入手済 toggle: Start adds its Select entry
			{ "CharacterBookCellButton.gameObject", new[] { "Image" } },	// the cell is the character's icon
			{ "CharacterBookDetailPanel.rarityIcons", 6 },	// def.Rarity C..GL (rare−1)
			{ "CharacterBookSkillDialog.skillCells", 3 },
			{ "SkillCell.raritySprites", 3 },	// skill rank 1..3 (rank−1)
			{ "DebugButon.activeSelf", false }, { "ReviewButton.activeSelf", false },	// OptionScene shows them when they apply
			{ "OptionChangeOverPanel.activeSelf", false },	// opened by the change-over notice panel
			{ "ChangeOverNoticePanel.activeSelf", false }, { "PlayerInfo.activeSelf", false },	// opened by Option's buttons
			{ "ChangeOverButton.onClick", "Option.ChangeOverNoticePanel.Open" },
			{ "OptionScene.children", new[] { "PlayerInfoButton" } }, { "PlayerInfoButton.gameObject", new[] { "Button" } },
			{ "PlayerInfoButton.onClick", "PlayerInfo.Open" },
			{ "OptionScene.reviewDialog.prefab", false }, { "OptionScene.webViewDialog.prefab", false },	// dialogs placed in the scene: Open is called on them
			{ "reviewDialog.activeSelf", false },	// opened by Open
			{ "bgmSlider.gameObject", new[] { "EventTrigger" } }, { "seSlider.gameObject", new[] { "EventTrigger" } },	// SettingScene adds its entries to these
			{ "returnNotificationToggle.gameObject", new[] { "EventTrigger" } }, { "battleFailedAutoLogToggle.gameObject", new[] { "EventTrigger" } },
			{ "deviceShakeToggle.gameObject", new[] { "EventTrigger" } },
			{ "Quest/Navigator.navigatorPlace", 1 }, { "GachaShop/Navigator.navigatorPlace", 2 },	// def.NavigatorPlace of each screen's navigator
			{ "Temple/Navigator.navigatorPlace", 3 }, { "Shop/Navigator.navigatorPlace", 4 },
			{ "ReviewDialog.starButton", 5 }, { "ReviewDialog.star", 2 },	// five stars; sprites unselected, selected
			{ "starButton[0].gameObject", new[] { "Button" } }, { "starButton[1].gameObject", new[] { "Button" } }, { "starButton[2].gameObject", new[] { "Button" } },
			{ "starButton[3].gameObject", new[] { "Button" } }, { "starButton[4].gameObject", new[] { "Button" } },
			{ "ReviewDialog.questionString", new[] { "依頼達成おめでとうございます！\nよろしければこのゲームを評価してください", "このゲームを評価してください" } },	// def ReviewType order
			{ "ReviewDialog.responseString", new[] { "ご評価ありがとうございました", "ありがとうございます！\nストアでもぜひ評価をお願いします" } },	// not five stars, five stars
		};

		internal static string[] ExtrasOf(string scene)
		{
			return Extras.TryGetValue(scene, out string[] names) ? names : Array.Empty<string>();
		}

		/// <summary>The editor value of a field declared by declaring, on a component of type type (null when none).</summary>
		internal static object Find(Type type, Type declaring, string field, string objectName = null)
		{
			if (objectName != null && Values.TryGetValue(objectName + "." + field, out object own)) return own;
			string scene = SceneManagement.SceneManager.BuildingName();
			if (scene != null && (Values.TryGetValue(scene + "/" + type.Name + "." + field, out own) || Values.TryGetValue(scene + "/" + declaring.Name + "." + field, out own))) return own;
			foreach (Type t in new[] { type, declaring })
			{
				if (Values.TryGetValue(t.FullName + "." + field, out object v)) return v;
				if (Values.TryGetValue(t.Name + "." + field, out v)) return v;
			}
			return null;
		}
	}
}
