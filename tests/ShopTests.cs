using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>Jobs 44-50: the craftsmen's town (shop hub, photo spot, Boltac's shop, selling, blacksmith, enchanting, the royal purveyor),
	/// played from Title against the game-server stand-in.</summary>
	public class ShopTests
	{
		static readonly string[] Register =
		{
			"tap OnClick_StartButton", "tap OnClick_TermsYes", "tap OnClick_Skip", "tap OnClick_RegisterButton",
			"tap OnClick_RegisterYesButton", "tap OnClick_End", "tap OnClick_StartButton", "tap OnClick_StratButton",
			"tap ChangeSubScene Shop",
		};

		/// <summary>
		/// These are the last three lines of Register, used for a player already saved; a change to
		/// one belongs in the other too.
		/// </summary>
		static readonly string[] Login = { "tap OnClick_StartButton", "tap OnClick_StratButton", "tap ChangeSubScene Shop" };

		/// <summary>Registers a new player (first run) or logs in, opens the shop hub, then types the lines.</summary>
		static string InShop(Play play, bool first, params string[] lines)
		{
			// `first` must match the saved state: true registers a player, false logs in the one
			// already there.
			return play.Run((first ? Register : Login).Concat(lines).ToArray());
		}

		/// <summary>Buys the n-th cell of the open list: the question, its yes, the message shown and closed.</summary>
		internal static string[] Buy(int cell)
		{
			// The shown message is closed so the list is back in front and further Buy calls can
			// follow one another.
			return new[] { "tap OnClick_BuyButton " + cell, "tap OnClick_ExecuteBuyButton", "show", "tap ModalDialog#0.OnClick_Close" };
		}

		/// <summary>From MyPage the first party sorties to that region's flag and comes back at once for gold, past its results.</summary>
		internal static string[] SortieAndComeBack(int region, int flag)
		{
			return new[] { "tap OnClick_SortieButton", "tap BattleFieldNormalDungeonSeriesButton#" + region + ".OnPointerClick",
				"tap OnClick_DungeonButton " + flag, "tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton", "tap AnimationEnd", "wait 1.1",
				"tap MyPagePartyButton#9.OnClick_PartyButton", "tap OnClick_ComebackButton", Yes, "tap AnimationEnd", "tap OnClick_NextButton" };
		}

		/// <summary>江戸市中 and 京の町 (their captured warriors left), whose clear releases 大坂城下 (series 1031) and so the blacksmith:
		/// 30 of the new player's 100 金貨, 450 銭貨 won.</summary>
		internal static readonly string[] ClearKyoto = Lines(SortieAndComeBack(0, 0), "tap OnClick_Cancel", Yes, "wait 1",
			SortieAndComeBack(0, 1), "tap OnClick_Cancel", Yes, "wait 1");

		/// <summary>
		/// A query that yields no row gives null, which is read as 0 so counts over emptied tables
		/// still compare.
		/// </summary>
		static long Long(Play play, string sql)
		{
			return Convert.ToInt64(play.Query(sql) ?? 0L);
		}

		[Fact]
		public void Job44_ShopHubOpensItsShopsAndTheyReturnToIt()
		{
			using (Play play = new Play())
			{
				string output = InShop(play, true, "show", "tap ChangeSubScene Buy", "show", "tap OnClick_ReturnButton Shop", "show",
					"tap ChangeSubScene Sell", "show", "tap ChangeSubScene RoyalShop", "show");
				// The output is split on the hub's title. shows[1] is what came between its two
				// showings (the Buy screen), and shows[2] is everything after (the Sell and
				// RoyalShop screens).
				string[] shows = output.Split("職人町");
				Assert.Equal(3, shows.Length);	// the hub's title, shown twice: at first and after returning from Buy
				Assert.Contains("◆購入", shows[1]);
				Assert.Contains("◆売却", shows[2]);
				Assert.Contains("◆御用達", shows[2]);
			}
		}

		[Fact]
		public void Job45_PhotoSpotOpensAndStaysOpenForItsFirstSeconds()
		{
			using (Play play = new Play())
			{
				// Both taps on the open canvas come about a second after it opened, inside the 4 s
				// asserted below.
				string output = InShop(play, true, "tap OnClickPhotoButton", "tap OnClickPhotoButton", "tap PhotoCanvas#1.OnClickPanel",
					"tap PhotoCanvas#0.OnClickPanel", "wait 1", "tap PhotoCanvas#0.OnClickPanel");
				Assert.Contains("no live PhotoCanvas#1 (1 live)", output);	// a second tap opens no second one
				Assert.DoesNotContain("no live PhotoCanvas#0", output);	// a tap within 4 s does not close it
				Assert.DoesNotContain("PhotoCanvas.", output);	// no exception from its code
			}
		}

		[Fact]
		public void Job46_BuyFromTheWeaponAndItemTabs()
		{
			using (Play play = new Play())
			{
				string output = InShop(play, true, Lines("tap ChangeSubScene Buy", Buy(0), "tap EventTrigger#3.OnPointerClick", "show",
					Buy(1), "show"));
				Assert.Contains("<size=36>打刀</size> を購入しました", output);
				Assert.Contains("<size=36>握り飯</size> を購入しました", output);
				Assert.Contains("所持数　2/100", output);
				Assert.Contains("在庫：4", output);	// 握り飯: stock 5, one bought
				Assert.Contains("     2,850", output);	// 3,000 銭貨 - 100 - 50
				Assert.Equal(1L, Long(play, "select count(*) from trn_weapon_stack where mst_weapon_id=1"));
				Assert.Equal(1L, Long(play, "select count from trn_item_stack where mst_item_id=2"));
				Assert.Equal(1L, Long(play, "select buy_num from trn_boltac_shop where mst_boltac_shop_id=7"));
				Assert.Equal(2850L, Long(play, "select game_coin from trn_player"));
			}
		}

		[Fact]
		public void BuyRefusesWithoutCoinsStockStorageOrBeyond9999Held()
		{
			using (Play play = new Play())
			{
				// stock: 握り飯 has 5; the sixth is refused
				string output = InShop(play, true, Lines("tap ChangeSubScene Buy", "tap EventTrigger#3.OnPointerClick",
					Buy(1), Buy(1), Buy(1), Buy(1), Buy(1), "tap OnClick_BuyButton 1", "show"));
				Assert.Contains("在庫がありません", output);
				Assert.Equal(5L, Long(play, "select count from trn_item_stack where mst_item_id=2"));

				// coins: 50 銭貨 buys no 打刀 (100)
				play.Query("update trn_player set game_coin=50");
				output = InShop(play, false, "tap ChangeSubScene Buy", "tap OnClick_BuyButton 0", "show");
				Assert.Contains("銭貨が不足しています", output);

				// storage: full, a new kind is refused but more of a held item is not
				play.Query("update trn_player set game_coin=1000, max_storage_value=1");
				output = InShop(play, false, Lines("tap ChangeSubScene Buy", "tap OnClick_BuyButton 0", "show", "tap ModalDialog#0.OnClick_Close",
					"tap EventTrigger#3.OnPointerClick", "tap OnClick_BuyButton 1", "show"));
				Assert.Contains("所持数が最大数に達しています", output);
				Assert.Contains("在庫がありません", output);	// the held 握り飯 passed the storage check

				// 9999 held: no more of that item
				play.Query("update trn_item_stack set count=9999 where mst_item_id=2");
				play.Query("update trn_player set max_storage_value=100");
				output = InShop(play, false, "tap ChangeSubScene Buy", "tap EventTrigger#3.OnPointerClick", "tap OnClick_BuyButton 1", "show");
				Assert.Contains("所持数が9999個を超えて", output);
				// No step of this test got a weapon, since every 打刀 try was refused.
				Assert.Equal(0L, Long(play, "select count(*) from trn_weapon_stack"));
			}
		}

		[Fact]
		public void Job47_SellTwoWeaponsForTheirRunningTotalThenItems()
		{
			using (Play play = new Play())
			{
				string output = InShop(play, true, Lines("tap ChangeSubScene Buy", Buy(0), Buy(1), "tap EventTrigger#3.OnPointerClick",
					Buy(0), Buy(0), "tap ChangeSubScene Sell", "tap SellCellButton#0.OnClick", "tap SellCellButton#1.OnClick", "show",
					"tap OnClick_SellButton", "show", "tap ExecSell", "show", "tap ModalDialog#0.OnClick_Close",
					"tap EventTrigger#3.OnPointerClick", "tap SellCellButton#0.OnClick", "tap OnClick_SellButton", "tap ExecSell", "show"));
				// Line endings are made plain so the total can be matched alone on its line.
				Assert.Contains("\n200\n", output.Replace("\r", ""));	// the running total: 打刀 50 + 槍 150
				Assert.Contains("<size=26>打刀 槍 </size>", output);
				Assert.Contains("売却しました  <color=#975029>合計 : 銭貨 200 枚</color>", output);
				Assert.Contains("薬草 × 2", output);	// an item row sells whole: 10 × 2
				Assert.Contains("売却しました  <color=#975029>合計 : 銭貨 20 枚</color>", output);
				Assert.Contains("所持数　0/100", output);
				Assert.Equal(0L, Long(play, "select count(*) from trn_weapon_stack"));
				Assert.Equal(0L, Long(play, "select count(*) from trn_item_stack"));
				Assert.Equal(2780L, Long(play, "select game_coin from trn_player"));	// 3,000 - 400 - 40 + 200 + 20
			}
		}

		[Fact]
		public void SellKeepsLockedOnesOutTogglesAndStopsAt20()
		{
			using (Play play = new Play())
			{
				InShop(play, true, Lines("tap ChangeSubScene Buy", Buy(0), Buy(1)));
				play.Query("update trn_weapon_stack set isLock=1 where mst_weapon_id=1");

				// the locked 打刀 is not picked, 槍 is (total 150); tapping both again unpicks 槍 (total 0)
				string output = InShop(play, false, "tap ChangeSubScene Sell", "tap SellCellButton#0.OnClick", "tap SellCellButton#1.OnClick",
					"show", "tap SellCellButton#0.OnClick", "tap SellCellButton#1.OnClick", "show").Replace("\r", "");
				// The total is anchored on the next line's デフォルト so no other number on screen can
				// match it.
				Assert.Contains("\n150\nデフォルト", output);
				Assert.Contains("\n0\nデフォルト", output);
				Assert.DoesNotContain("\n2\n", output);	// no second pick number

				// 20 at a time at most
				List<object> buys = new List<object> { "tap ChangeSubScene Buy" };
				// With the 打刀 and 槍 bought above, this makes 21 weapon stacks, as asserted next;
				// the first 打刀 stays locked.
				for (int i = 0; i < 19; i++) buys.Add(Buy(0));
				InShop(play, false, Lines(buys.ToArray()));
				string[] ids = ((string)play.Query("select group_concat(id) from trn_weapon_stack")).Split(',');
				Assert.Equal(21, ids.Length);
				List<string> picks = new List<string> { "tap ChangeSubScene Sell" };
				// Cells are picked by stack id, so the list's order does not matter.
				foreach (string id in ids) picks.Add("tap OnClick_CellButton " + id);
				picks.Add("show");
				output = InShop(play, false, picks.ToArray());
				// The message breaks over lines, which are flattened to spaces here.
				Assert.Contains("一度に20個までしか 選択できません", output.Replace("\r", "").Replace("\n", " "));
			}
		}

		[Fact]
		public void Job48_TemperAWeaponWithATrainingStone()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, ClearKyoto, "tap ChangeSubScene Shop", "tap ChangeSubScene Buy", Buy(0),
					"tap ChangeSubScene RoyalShop", "tap EventTrigger#1.OnPointerClick", Buy(2), "tap ChangeSubScene Blacksmith", "show",
					"tap BlacksmithEquipmentCellButton#0.OnClick_Cell", "tap StoneCellButton#0.OnClick_Button", "show",
					"tap OnClick_ExecButton", "tap AnimationEnd", "show"));
				Assert.Contains("◆鍛錬　<size=24>鍛錬する装備品を選択してください</size>", output);
				Assert.Contains("\n100％\n3→2個\n50\n", output.Replace("\r", ""));	// mst_training 0: 100 %, 50 銭貨
				Assert.Contains("<color=yellow>打刀＋1</color>", output);	// the success dialog's after cell
				Assert.Contains("     3,300", output);	// 3,000 + 450 won - 100 - 50
				Assert.Equal(1L, Long(play, "select training_value from trn_weapon_stack where mst_weapon_id=1"));
				Assert.Equal(2L, Long(play, "select count from trn_training_stone_stack where mst_training_stone_id=1"));
				Assert.Equal(3300L, Long(play, "select game_coin from trn_player"));
			}
		}

		[Fact]
		public void TemperNeedsTheCoinsAndOnlyStonesThatFitAreListed()
		{
			using (Play play = new Play())
			{
				play.Run(Lines(NewPlayer, ClearKyoto, "tap ChangeSubScene Shop", "tap ChangeSubScene Buy", Buy(0), "tap EventTrigger#2.OnPointerClick",
					Buy(0), "tap ChangeSubScene RoyalShop", "tap EventTrigger#1.OnPointerClick", Buy(2)));
				// 40 銭貨 is under the 50 that the first tempering costs.
				play.Query("update trn_player set game_coin=40");
				// After the refusal, two returns bring back the tab row, and tab #2 lists the
				// accessory bought above.
				string output = InShop(play, false, "tap ChangeSubScene Blacksmith", "tap BlacksmithEquipmentCellButton#0.OnClick_Cell",
					"tap StoneCellButton#0.OnClick_Button", "tap OnClick_ExecButton", "show", "tap ModalDialog#0.OnClick_Close",
					"tap OnClick_ReturnButton", "tap OnClick_ReturnButton", "tap EventTrigger#2.OnPointerClick",
					"tap BlacksmithEquipmentCellButton#0.OnClick_Cell", "tap StoneCellButton#0.OnClick_Button");
				Assert.Contains("銭貨が不足しています", output);	// 40 < 50
				Assert.Contains("no live StoneCellButton#0", output);	// no training stone for an accessory
				Assert.Equal(0L, Long(play, "select training_value from trn_weapon_stack where mst_weapon_id=1"));
				Assert.Equal(3L, Long(play, "select count from trn_training_stone_stack"));
			}
		}

		[Fact]
		public void Job50_BuyFromTheRoyalPurveyorWithGoldAndSilver()
		{
			using (Play play = new Play())
			{
				string output = InShop(play, true, Lines("tap ChangeSubScene RoyalShop", "show", Buy(0), "tap EventTrigger#1.OnPointerClick",
					Buy(1), "show"));
				Assert.Contains("志士 永倉新八 を購入しました", output);
				Assert.Contains("残り：0", output);
				Assert.Contains("握り飯5個 を購入しました", output);
				Assert.Equal(1L, Long(play, "select count(*) from trn_character_stack where mst_character_id=105"));
				Assert.Equal(5L, Long(play, "select count from trn_item_stack where mst_item_id=2"));
				Assert.Equal(450L, Long(play, "select adventure_point from trn_player"));
				// The new player's 100 金貨 all went on 志士, so both kinds add up to 0.
				Assert.Equal(0L, Long(play, "select free_rg + charge_rg from trn_player"));
				Assert.Equal(1L, Long(play, "select buy_num from trn_royal_shop where mst_royal_shop_id=2"));
			}
		}

		[Fact]
		public void RoyalShopRefusesWithoutGoldOrSilverAndWhenSoldOut()
		{
			using (Play play = new Play())
			{
				// gold: after 志士 (100), 出陣手形 (10 金貨) is refused; then with gold again 志士 is sold out
				string output = InShop(play, true, Lines("tap ChangeSubScene RoyalShop", Buy(0), "tap EventTrigger#1.OnPointerClick",
					"tap OnClick_BuyButton 0", "show"));
				Assert.Contains("金貨が不足しています", output);
				// With 金貨 back, 志士 fails only on stock, and 10 銀貨 is short for cell 1 of the item
				// tab.
				play.Query("update trn_player set free_rg=500, adventure_point=10");
				output = InShop(play, false, Lines("tap ChangeSubScene RoyalShop", "tap OnClick_BuyButton 0", "show",
					"tap ModalDialog#0.OnClick_Close", "tap EventTrigger#1.OnPointerClick", "tap OnClick_BuyButton 1", "show"));
				Assert.Contains("在庫がありません", output);
				Assert.Contains("銀貨が不足しています", output);
				Assert.Equal(1L, Long(play, "select count(*) from trn_character_stack where mst_character_id=105"));
				Assert.Equal(0L, Long(play, "select count(*) from trn_item_stack"));

				// caps: no room for a character (志士) nor for equipment (槍 on the 装備 tab)
				play.Query("update trn_player set max_unique_character_number=1, max_storage_value=0");
				output = InShop(play, false, Lines("tap ChangeSubScene RoyalShop", "tap OnClick_BuyButton 0", "show",
					"tap ModalDialog#0.OnClick_Close", "tap EventTrigger#3.OnPointerClick", "tap OnClick_BuyButton 0", "show"));
				// Three pieces means the message was shown twice, once per refusal.
				Assert.Equal(3, output.Split("所持数が最大数に達しています").Length);
				Assert.Equal(0L, Long(play, "select count(*) from trn_weapon_stack"));
			}
		}
	}

	/// <summary>Job 49 played in the test's own process, where the shop hub's 鍛冶/改良 buttons are read (collection "Engine").</summary>
	[Collection("Engine")]
	public class EnchantTests
	{
		/// <summary>Whether the shop hub's button of that name can be tapped.</summary>
		static bool Opens(string button)
		{
			// GameObject.Find finds only active objects and gives null otherwise, so the hub must
			// be open here or this line throws.
			return GameObject.Find(button).GetComponent<Button>().interactable;
		}

		[Fact]
		public void Job49_ClearingOsakaOpensTheEnchantShopWhereAWeaponTakesThreeJewels()
		{
			using (Play play = new Play())
			{
				// The game runs in this process, so the scene's buttons can be read between Here
				// calls.
				play.StartHere();
				Here(Lines(NewPlayer, "tap ChangeSubScene Shop"));
				Assert.False(Opens("blacksmithButton"));
				Here(Lines("tap ChangeSubScene MyPage", ShopTests.ClearKyoto, "tap ChangeSubScene Shop"));
				Assert.True(Opens("blacksmithButton"));
				Assert.False(Opens("enchantButton"));
				// 大坂城下's clear releases 会津若松 (series 1041); the welcome gifts hold 打刀, guards, an accessory and 紅玉 ×2;
				// two more 紅玉 from the royal purveyor for the 40 金貨 left
				Here(Lines("tap ChangeSubScene MyPage", ShopTests.SortieAndComeBack(3, 0), "wait 1", "tap ChangeSubScene Present", "tap NextMessageList",
					"tap OnClick_BulkButton", Yes, "tap ChangeSubScene Shop"));
				Assert.True(Opens("enchantButton"));

				// One enchant is: pick the jewel, show the confirm panel, run it, end the
				// animation, and show the result. `next` closes the success dialog before the
				// following round.
				string[] enchant = { "tap JewelCellButton#0.OnClick_Button", "show", "tap OnClick_ExecButton", "tap AnimationEnd", "show" };
				string[] next = { "tap EnchantSuccessDialog#0.OnClick_Button" };
				// Two Buy(3) calls bring 紅玉 from 2 to 4. Three enchants fill the weapon's slots
				// and leave 1, which the fourth try keeps. Tab #1 then shows a guard taking it,
				// and tab #2 lists no jewel.
				string output = Here(Lines("tap ChangeSubScene RoyalShop", "tap EventTrigger#1.OnPointerClick", ShopTests.Buy(3), ShopTests.Buy(3),
					"tap ChangeSubScene Shop", "tap ChangeSubScene Enchant", "tap BlacksmithEquipmentCellButton#0.OnClick_Cell", enchant, next,
					enchant, next, enchant, next, "tap JewelCellButton#0.OnClick_Button", "tap OnClick_ExecButton", "show", Close,
					"tap OnClick_ReturnButton", "tap OnClick_ReturnButton", "tap EventTrigger#1.OnPointerClick", "tap BlacksmithEquipmentCellButton#0.OnClick_Cell",
					"tap JewelCellButton#0.OnClick_Button", "show", "tap OnClick_ReturnButton", "tap OnClick_ReturnButton",
					"tap EventTrigger#2.OnPointerClick", "tap BlacksmithEquipmentCellButton#0.OnClick_Cell", "tap JewelCellButton#0.OnClick_Button")).Replace("\r", "");

				Assert.Contains("なし\nなし\nなし\n紅玉\n4→3", output);	// the confirm panel: no enchant yet, the jewel used
				Assert.Contains("なし\nなし\nなし\n剛力\nなし\nなし", output);	// the dialog: before, after (mst_shop_enchant_lot 1)
				Assert.Contains("剛力\n剛力\n剛力\n紅玉\n1→0", output);	// three slots full: the fourth is refused, the jewel kept
				Assert.Contains("これ以上改良できません", output);
				Assert.Contains("なし\nなし\nなし\n紅玉\n1→0", output);	// 紅玉 fits guards too (mst_shop_enchant_lot): the guard takes the last
				Assert.Contains("no live JewelCellButton#0", output);	// but not accessories: none listed
				// Three equal ids that sum to 3: every slot holds the same 剛力.
				Assert.Equal(3L, Convert.ToInt64(play.Query("select mst_enchant_id_1 + mst_enchant_id_2 + mst_enchant_id_3 from trn_weapon_stack where mst_weapon_id = 1")));
				// 4 were held and 3 used; the guard was only shown, never enchanted.
				Assert.Equal(1L, Convert.ToInt64(play.Query("select count from trn_jewel_stack where mst_jewel_id = 1")));
				// The engine is reset for the next test of the "Engine" collection, which shares
				// this process.
				Engine.Reset();
			}
		}
	}
}
