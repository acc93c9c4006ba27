/*
 * Plays the party, character-status, equipment and expedition-log screens through scripted tap
 * lines, then checks both the printed screen text and the rows left in the local database. Each
 * test opens a Play, runs a script built with Lines from shared pieces such as NewPlayer,
 * SortieToEdo or BuyEquipment, and cuts the output at a Mark with After so that every assertion
 * reads only what was shown from that point on. Database state is read back through Long and
 * FirstPartyId. Some tests change rows with Query between runs and then start a second run from
 * LoggedIn, so the change is picked up on the next login.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using MyPage;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>Parties out for 3 s by the server's clock: their plays run alone, not slowed by the other collections.</summary>
	[CollectionDefinition("PartyTests", DisableParallelization = true)]
	public class PartyTestsCollection
	{
	}

	/// <summary>MyPage, parties, the character list, status and equipment, expedition logs (shared/JOBS.md 16-34),
	/// played from Title against the game-server stand-in.</summary>
	[Collection("PartyTests")]
	public class PartyTests
	{
		/// <summary>The first party (the last of the 10 buttons: they are made from the largest index).</summary>
		const string FirstParty = "tap MyPagePartyButton#9.OnClick_PartyButton";

		/// <summary>MyPage → battlefield map → 江戸市中 → sortie of the first party; back at MyPage it is out for 3 s.</summary>
		static readonly string[] SortieToEdo =
		{
			"tap OnClick_SortieButton", "tap BattleFieldNormalDungeonSeriesButton#0.OnPointerClick", "tap OnClick_DungeonButton 0",
			"tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton", "tap AnimationEnd", "wait 1.1",
		};

		/// <summary>The first party's detail → its leader's face held down → the leader's status.</summary>
		static readonly string[] LeaderStatus = { FirstParty, "tap CharacterCellButton#0.OnPointerDown" };

		/// <summary>Boltac's shop: 打刀 and 槍 from the weapon tab, 陣笠, 胴丸 and 肩当 (a mantle) from the guard tab, then back to MyPage.</summary>
		static readonly string[] BuyEquipment =
		{
			"tap ChangeSubScene Shop", "tap ChangeSubScene Buy",
			"tap OnClick_BuyButton 0", "tap OnClick_ExecuteBuyButton", "tap ModalDialog#0.OnClick_Close",
			"tap OnClick_BuyButton 1", "tap OnClick_ExecuteBuyButton", "tap ModalDialog#0.OnClick_Close",
			"tap EventTrigger#1.OnPointerClick",
			"tap OnClick_BuyButton 0", "tap OnClick_ExecuteBuyButton", "tap ModalDialog#0.OnClick_Close",
			"tap OnClick_BuyButton 1", "tap OnClick_ExecuteBuyButton", "tap ModalDialog#0.OnClick_Close",
			"tap OnClick_BuyButton 2", "tap OnClick_ExecuteBuyButton", "tap ModalDialog#0.OnClick_Close",
			"tap ChangeSubScene MyPage",
		};

		/// <summary>
		/// Turns whatever scalar Query returns into a long with Convert.ToInt64, so the asserts can
		/// compare with long literals whether the column comes back as a number or as text; a null
		/// result would become 0.
		/// </summary>
		static long Long(Play play, string sql)
		{
			return Convert.ToInt64(play.Query(sql));
		}

		/// <summary>The first party's trn_party id (the smallest).</summary>
		static long FirstPartyId(Play play)
		{
			// The cast makes ids sort by number and not as text: with ids '9' and '10', text order
			// puts '10' first, while the integer cast picks 9.
			return Long(play, "select id from trn_party order by cast(id as integer) limit 1");
		}

		#region 16 parties and timers

		/// <summary>
		/// Sends out party 0 for a 3-second trip, reads its countdown, then waits past the return
		/// time and logs in again so the status column moves from out to returned.
		/// </summary>
		[Fact]
		public void Job16_TenPartiesAreListedAndAnOutPartyCountsDownUntilItIsBack()
		{
			using (Play play = new Play())
			{
				// Tapping button #10 fails, which proves that only indices 0 to 9 exist; the Mark
				// after the sortie cuts the output so that only the countdown shown once back at
				// MyPage is matched.
				string output = play.Run(Lines(NewPlayer, "tap MyPagePartyButton#10.OnClick_PartyButton", SortieToEdo, Mark("out"), "show"));
				Assert.Contains("no live MyPagePartyButton#10 (10 live)", output);
				Assert.Contains("一番隊が帰還しました", output);	// the local push for its return
				// A range of 0 to 3 seconds is accepted because the countdown may tick between the
				// sortie and the show.
				Assert.Matches(new Regex("\n00:00:0[0-3]\n"), After(output, "out"));
				// In trn_party, status 2 is the value read while the party is away; the
				// after-return check expects 3.
				Assert.Equal(2L, Long(play, "select status from trn_party where id = " + FirstPartyId(play)));

				// home by the server's clock: the button's countdown reaches 0 and marks the party returned
				Thread.Sleep(3500);
				// The 3.5 s sleep outlasts the 3 s trip, and logging in again redraws MyPage,
				// where the countdown runs out and writes the returned status.
				play.Run(LoggedIn);
				Assert.Equal(3L, Long(play, "select status from trn_party where id = " + FirstPartyId(play)));
			}
		}

		/// <summary>
		/// Runs in the test process so the Unity objects themselves can be read: button positions
		/// after a shake, and the sprite that marks a party that cannot sortie.
		/// </summary>
		[Fact]
		public void Job16_ShakingTheDeviceSortsThePartiesByReturnTime()
		{
			using (Play play = new Play())
			{
				// played in this process, to read where the buttons stand: a member moved to the second party, which sorties
				play.StartHere();
				// Button #8 is the second party; its leader slot opens the list, and cell #7 is
				// the first cell after the first party's faces, so a member moves into party 1
				// before it sorties.
				Here(Lines(NewPlayer, "tap MyPagePartyButton#8.OnClick_PartyButton", "tap MyPageCharacterButton#0.OnClick_CharacterButton",
					"tap CharacterCellButton#7.OnClick_CharacterButton", SortieToEdo, "shake"));

				MyPagePartyButton[] buttons = UnityEngine.Object.FindObjectOfType<MyPagePartySelectPanel>().GetComponentsInChildren<MyPagePartyButton>();
				// Ordering the buttons by their x position gives the on-screen order; party 1, the
				// one away, comes first and the rest stay in index order.
				Assert.Equal(new[] { 1, 0, 2, 3, 4, 5, 6, 7, 8, 9 }, buttons.OrderBy(b => b.transform.localPosition.x).Select(b => b.partyIndex));	// the out one first

				// a member of the first party falls: back from its detail, only its button shows that it cannot sortie
				play.Query("update trn_character_stack set dead_flg=1 where id in (select character_stack_id from local_party_members where party_index=0)");
				// Marking every member of party 0 as fallen, then opening and closing its detail,
				// makes the buttons redraw from the changed rows.
				Here(FirstParty, "tap OnClick_ReturnButton", "tap OnCompleteAnimeOut");
				// Only button 0 should carry the Background[2] sprite; the null check skips Image
				// components that have no sprite.
				Assert.Equal(new[] { 0 }, buttons.Where(b => b.GetComponentsInChildren<UnityEngine.UI.Image>().Any(i => i.sprite != null && i.sprite.name == "Background[2]")).Select(b => b.partyIndex));
				// Resets the engine that Here drove in this process before the using block
				// disposes play.
				Engine.Reset();
			}
		}

		#endregion

		#region 17 party detail

		/// <summary>
		/// Shows the first party's detail twice, once while waiting and once while out, to compare
		/// the member list with the return-time line.
		/// </summary>
		[Fact]
		public void Job17_PartyDetailShowsTheMembersAndWhileOutTheTimeToReturn()
		{
			using (Play play = new Play())
			{
				// Between the two views the detail is closed, and the failed tap on button #10
				// shows that the closing animation brought back the party list.
				string output = play.Run(Lines(NewPlayer, FirstParty, Mark("waiting"), "show",
					"tap OnClick_ReturnButton", "tap OnCompleteAnimeOut", "tap MyPagePartyButton#10.OnClick_PartyButton",
					SortieToEdo, FirstParty, Mark("out"), "show"));

				string waiting = After(output, "waiting");
				Assert.Contains("近藤 勇\nLv.1\n沖田 総司\nLv.1\n斎藤 一\nLv.1\n", waiting);
				// The return-time phrase must be missing while the party is at home; it appears
				// only once the party is out.
				Assert.DoesNotContain("から帰還まで", waiting);
				Assert.Contains("no live MyPagePartyButton#10 (10 live)", output);	// closed: the list is back
				// The full-width space between the label and the time is part of the expected
				// text.
				Assert.Matches(new Regex("江戸市中から帰還まで\u300000:00:0[0-3]"), After(output, "out"));
			}
		}

		#endregion

		#region 18 swap a member, 27 the character list

		/// <summary>
		/// Moves a member of the first party into the second party's leader slot, then checks both
		/// parties in local_party_members and the name shown on the slot.
		/// </summary>
		[Fact]
		public void Job18_PickingACharacterForAnotherPartyMovesItThere()
		{
			using (Play play = new Play())
			{
				// the second party's leader slot → the list (the first party's 7 faces stand before its cells)
				string output = play.Run(Lines(NewPlayer, "tap MyPagePartyButton#8.OnClick_PartyButton",
					"tap MyPageCharacterButton#0.OnClick_CharacterButton", Mark("list"), "show",
					"tap CharacterCellButton#7.OnClick_CharacterButton", Mark("swapped"), "show"));

				// The list header gives 3 of 50, which is the new player's three characters.
				Assert.Contains("所持数　3/50", After(output, "list"));
				long moved = Long(play, "select character_stack_id from local_party_members where party_index = 1 and position = 0");
				Assert.NotEqual(0L, moved);
				// The moved character must have left party 0, which is why party 0 is left with
				// two filled slots below.
				Assert.Equal(0L, Long(play, "select count(*) from local_party_members where party_index = 0 and character_stack_id = " + moved));
				Assert.Equal(2L, Long(play, "select count(*) from local_party_members where party_index = 0 and character_stack_id > 0"));
				// The name is read from the database, so the assertion does not depend on which of
				// the three characters the cell held.
				string name = (string)play.Query("select name from trn_character_stack where id = " + moved);
				Assert.Contains(name + "\nLv.1\n", After(output, "swapped"));
			}
		}

		/// <summary>
		/// Each row pairs a button of the character list with the member count expected afterwards
		/// in party 0.
		/// </summary>
		[Theory]
		[InlineData("OnClick_RemoveButton", 2L)]	// the slot is emptied
		[InlineData("OnClick_ReturnButton", 3L)]	// nothing changes
		public void Job27_TheListsRemoveAndReturnButtons(string button, long membersLeft)
		{
			using (Play play = new Play())
			{
				// the first party's third member (斎藤 一)
				play.Run(Lines(NewPlayer, FirstParty, "tap MyPageCharacterButton#2.OnClick_CharacterButton", "tap CharaListScene#0." + button));
				Assert.Equal(membersLeft, Long(play, "select count(*) from local_party_members where party_index = 0 and character_stack_id > 0"));
				// Remove leaves slot 2 empty, and Return leaves it filled; the ternary gives 1 for
				// the Return row (3 members) and 0 for the Remove row.
				Assert.Equal(membersLeft == 3 ? 1L : 0L, Long(play, "select count(*) from local_party_members where party_index = 0 and position = 2 and character_stack_id > 0"));
			}
		}

		/// <summary>
		/// The equip button of the list opens the status of the character in the tapped slot, here
		/// slot 1, and the list heading stays in the output under it.
		/// </summary>
		[Fact]
		public void Job27_TheListsEquipButtonOpensTheSlotCharactersStatus()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, FirstParty, "tap MyPageCharacterButton#1.OnClick_CharacterButton", "tap OnClick_SoubiButton",
					Mark("status"), "show"));
				string status = After(output, "status");
				Assert.Contains("◆部隊編成", status);	// the list stays under the status
				Assert.Contains("◆ステータス", status);
				Assert.Contains("沖田 総司\n1\n", status);
			}
		}

		#endregion

		#region 19 sortie guards

		/// <summary>
		/// Each row holds the SQL that puts the player into a refused state, the refusal text
		/// expected, and the screen heading expected after Yes, or null when no follow-up screen is
		/// checked.
		/// </summary>
		[Theory]
		[InlineData("update trn_player set max_unique_character_number = 2", "志士の所持数が上限を超えています", null)]
		[InlineData("insert into trn_item_stack (id, mst_item_id, count) values (1, 1, 1); update trn_player set max_storage_value = 0",
			"アイテムの所持数が上限を超えています", null)]
		[InlineData("update trn_character_stack set dead_flg = 1 where id = (select min(id) from trn_character_stack)",
			"部隊内に軽傷または重傷の志士がいます  治療を行いますか？", "◆治療")]
		[InlineData("update trn_character_stack set dead_flg = 3 where id = (select min(id) from trn_character_stack)",
			"部隊内に重篤の志士がいます  施術を行いますか？", "◆施術")]
		[InlineData("update trn_character_stack set abnormal_condition = '0100000000000000' where id = (select min(id) from trn_character_stack)",
			"部隊内に状態異常の志士がいます  治療を行いますか？", "◆治療")]
		public void Job19_SortieIsRefusedOverTheCapsAndOffersTheTempleForHurtMembers(string state, string refusal, string offered)
		{
			using (Play play = new Play())
			{
				play.Run(NewPlayer);
				// The state is written after NewPlayer has run, and the next run starts from
				// LoggedIn so the guard reads the changed rows.
				play.Query(state);
				string output = play.Run(Lines(LoggedIn, FirstParty, "tap OnClick_SortieButton", Mark("refused"), "show", Yes, Mark("yes"), "show"));

				string refused = After(output, "refused");
				// The guard's title and its reason are printed on two lines, so both are matched
				// together.
				Assert.Contains("出陣できません\n" + refusal, refused);
				Assert.DoesNotContain("◆戦場選択", output);
				// For the rows about item or character caps, offered is null, so nothing is
				// checked after Yes.
				if (offered != null)
				{
					Assert.Contains(offered, After(output, "yes"));
				}
				// However the refusal ends, the party must stay at status 1, the value seen after
				// a party is home again.
				Assert.Equal(1L, Long(play, "select status from trn_party where id = " + FirstPartyId(play)));
			}
		}

		#endregion

		#region 20 come back for gold, 22 collect the results

		/// <summary>
		/// Brings a party that is out back at once for gold, checks the price question, the results
		/// screen, and the gold and party rows.
		/// </summary>
		[Fact]
		public void Job20_ComingBackAtOnceAsksTheGoldThenShowsTheResults()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, SortieToEdo, FirstParty, "tap OnClick_ComebackButton", Mark("cost"), "show",
					Yes, "tap AnimationEnd", Mark("result"), "show"));

				Assert.Contains("即帰還確認\n金貨を使用して部隊を即帰還します  <color='#e7bd2c'>必要 : 金貨 10 枚</color>  よろしいですか？", After(output, "cost"));
				string result = After(output, "result");
				// Worked sum: the starting 3,000 coins plus the 150 found on the trip give 3,150.
				Assert.Contains("     3,150\n", result);	// 3,000 銭貨 + 150 found
				Assert.Contains("    90\n", result);	// 100 金貨 - 10
				Assert.Contains("<color=#975029>150</color>\n江戸市中\n薬草 ×1\n", result);
				// The player's gold is the sum of free_rg and charge_rg: 100 at start, less the 10
				// paid, gives 90.
				Assert.Equal(90L, Long(play, "select free_rg + charge_rg from trn_player"));
				Assert.Equal(1L, Long(play, "select status from trn_party where id = " + FirstPartyId(play)));
			}
		}

		/// <summary>90 金貨 for a three-pull, then a sortie to 江戸市中 carrying 傷薬 paid in gold (the item's fourth tier, 5) and
		/// the taps on 早馬 (1-3 silver tiers): 5 金貨 left, the way home costs 10 less the discount; the come-back asks.</summary>
		static string[] ComebackWithFiveGold(Play play, int horse)
		{
			// The three-pull uses 90 of the starting 100 gold, and the fourth tier of the first
			// carried item costs 5 more, leaving 5.
			play.Run(Lines(NewPlayer, "tap ChangeSubScene GachaShop", "tap ChangeSubScene Gacha", "tap OnClick_GachaButton 0"));
			// Four taps on item #0 step it to its fourth tier, and horse taps on item #2 choose
			// the 早馬 tier, with 0 taps meaning no discount.
			return Lines(LoggedIn, "tap OnClick_SortieButton", "tap BattleFieldNormalDungeonSeriesButton#0.OnPointerClick",
				"tap OnClick_DungeonButton 0", Enumerable.Repeat("tap BattleFieldMapItemButton#0.OnClick_ItemSelect", 4).ToArray(),
				Enumerable.Repeat("tap BattleFieldMapItemButton#2.OnClick_ItemSelect", horse).ToArray(),
				"tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton", "tap AnimationEnd", "wait 1.1", FirstParty, "tap OnClick_ComebackButton");
		}

		/// <summary>
		/// With 5 gold and a 10-gold price, Yes on the question leads to the shortage dialog, and a
		/// second Yes opens the purchase screen.
		/// </summary>
		[Fact]
		public void Job20_ShortOfGoldTheComebackOffersThePurchaseScreen()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(ComebackWithFiveGold(play, 0), Yes, Mark("short"), "show", Yes, Mark("purchase"), "show"));

				Assert.Contains("金貨不足\n<color=#e7bd2c>金貨</color>が不足しています  購入しますか？", After(output, "short"));
				Assert.Contains("◆金貨購入", After(output, "purchase"));
				// Nothing is charged and the party stays out at status 2.
				Assert.Equal(5L, Long(play, "select free_rg + charge_rg from trn_player"));
				Assert.Equal(2L, Long(play, "select status from trn_party where id = " + FirstPartyId(play)));	// still out
			}
		}

		/// <summary>
		/// Two horse taps give a 50% cut: 10 becomes 5, which the 5 gold left can pay, so no
		/// shortage appears and the balance ends at 0.
		/// </summary>
		[Fact]
		public void Job20_AnEarlyHorseDiscountIsThePriceTheGoldMustCover()
		{
			using (Play play = new Play())
			{
				// 早馬 -50% (its second tier, paid in silver): the 5 金貨 left pay the way home
				string output = play.Run(Lines(ComebackWithFiveGold(play, 2), Mark("cost"), "show", Yes, "tap AnimationEnd", Mark("result"), "show"));

				Assert.Contains("<color='#e7bd2c'>必要 : 金貨 10 → 5 枚</color> <size=26>携行品【時間】使用により50％ 割引！</size>", After(output, "cost"));
				Assert.DoesNotContain("金貨不足", output);
				Assert.Contains("<color=#975029>150</color>\n江戸市中\n", After(output, "result"));
				Assert.Equal(0L, Long(play, "select free_rg + charge_rg from trn_player"));
				Assert.Equal(1L, Long(play, "select status from trn_party where id = " + FirstPartyId(play)));
			}
		}

		/// <summary>
		/// Waits out the trip, then opens the returned party, which collects it; the results
		/// screen, the capture screen and the stored coins, experience, items and captures are all
		/// checked.
		/// </summary>
		[Fact]
		public void Job22_CollectingAReturnedPartyStoresAndShowsItsResults()
		{
			using (Play play = new Play())
			{
				play.Run(Lines(NewPlayer, SortieToEdo));
				// Waits 3.5 s so the 3-second trip is over before the next login.
				Thread.Sleep(3500);
				string output = play.Run(Lines(LoggedIn, FirstParty, "tap AnimationEnd", Mark("result"), "show", "tap OnClick_NextButton", Mark("next"), "show"));

				string result = After(output, "result");
				// gold, battlefield, drops, 功刻 (rank SSS), the three members, turns
				Assert.Contains("<color=#975029>150</color>\n江戸市中\n薬草 ×1\n50\nLv.1\nLv.1\nLv.1\n3ターン\n", result);
				Assert.Contains("藤堂 平助", After(output, "next"));	// a captured warrior waits: the capture screen follows
				Assert.Equal(3150L, Long(play, "select game_coin from trn_player"));
				Assert.Equal(1L, Long(play, "select status from trn_party where id = " + FirstPartyId(play)));
				// All three members should end with exp 60 from the trip.
				Assert.Equal(3L, Long(play, "select count(*) from trn_character_stack where exp = 60"));
				Assert.Equal(1L, Long(play, "select count from trn_item_stack where mst_item_id = 1"));
				// The one row in local_capture_characters is the captured warrior whose name is
				// shown on the next screen.
				Assert.Equal(1L, Long(play, "select count(*) from local_capture_characters"));
			}
		}

		/// <summary>
		/// A trip with no captured warrior must skip the capture screen, so the next tap lands on
		/// the second party's detail.
		/// </summary>
		[Fact]
		public void Job22_AfterAPartyWithNoCapturedWarriorTheNextPartyOpensAtOnce()
		{
			using (Play play = new Play())
			{
				// 稽古の間 (a special battlefield, entered with a 出陣手形 of the welcome gifts) holds no warrior to capture
				play.Run(Lines(NewPlayer, "tap ChangeSubScene Present", "tap NextMessageList", "tap OnClick_BulkButton", Yes));
				play.Run(Lines(LoggedIn, FirstParty, "tap MyPagePartyDetailPanel#0.OnClick_SortieButton", "tap OnClick_SpecialDungeonButton",
					"tap BattleFieldMapSpecialDungeonSeriesPanel#0.OnClick_DungeonButton 1", "tap BattleFieldMapSpecialDungeonInfoPanel#0.OnClick_DungeonButton 1",
					"tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton", "tap AnimationEnd", "wait 1.1"));
				// Sleeps 4.5 s, longer than the 3.5 s used after the 江戸市中 sortie.
				Thread.Sleep(4500);
				string output = play.Run(Lines(LoggedIn, FirstParty, "tap AnimationEnd", Mark("result"), "show", "tap OnClick_NextButton",
					"tap MyPagePartyButton#8.OnClick_PartyButton", Mark("second"), "show"));

				Assert.Contains("稽古の間", After(output, "result"));
				Assert.Equal(0L, Long(play, "select count(*) from local_capture_characters"));
				// The second party has no leader, so its detail shows the guide's name and line.
				Assert.Contains("お梅\n部隊の準備はいいですか", After(output, "second"));	// 二番隊's detail: no leader, the guide speaks
			}
		}

		#endregion

		#region 21 withdraw

		/// <summary>
		/// Withdraws a party that is out: after the question and Yes it is home at status 1 with no
		/// log and with the coins it had at the start.
		/// </summary>
		[Fact]
		public void Job21_WithdrawingBringsThePartyHomeWithNothingAndDropsItsLog()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, SortieToEdo, FirstParty, "tap OnClick_EscapeButton", Mark("question"), "show",
					Yes, Mark("done"), "show"));

				Assert.Contains("撤退確認\n部隊を撤退させます <color=yellow>※出撃による獲得物は全て破棄されます</color>  よろしいですか？", After(output, "question"));
				string done = After(output, "done");
				Assert.Contains("撤退を実行しました.", done);
				Assert.DoesNotContain("から帰還まで", done);
				Assert.Equal(1L, Long(play, "select status from trn_party where id = " + FirstPartyId(play)));
				// The question warns that everything gained is thrown away; the log row is gone as
				// well as the loot.
				Assert.Equal(0L, Long(play, "select count(*) from local_dungeon_logs"));
				// 3,000 is the starting coin count, with none of the 150 a full trip brings.
				Assert.Equal(3000L, Long(play, "select game_coin from trn_player"));
			}
		}

		#endregion

		#region 24 strip or disband

		/// <summary>
		/// Holding the first party's button down opens the break-up panel; disbanding leaves only
		/// the member in position 0.
		/// </summary>
		[Fact]
		public void Job24_HoldingAPartyDownDisbandsItKeepingTheFirstLeader()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, "tap MyPagePartyButton#9.OnPointerDown", "tap OnClick_BreakUp", Mark("question"), "show", Yes));

				Assert.Contains("一番隊\n部隊を解散します  よろしいですか？", After(output, "question"));
				Assert.Equal(1L, Long(play, "select count(*) from local_party_members where party_index = 0 and character_stack_id > 0"));
				Assert.Equal(1L, Long(play, "select count(*) from local_party_members where party_index = 0 and position = 0 and character_stack_id > 0"));
			}
		}

		/// <summary>
		/// Equips a bought weapon on the leader, then strips and disbands: no weapon stack stays
		/// owned, and the unit's weapon slot is 0 again.
		/// </summary>
		[Fact]
		public void Job24_StrippingAndDisbandingTakesOffTheMembersEquipment()
		{
			using (Play play = new Play())
			{
				play.Run(Lines(NewPlayer, BuyEquipment, LeaderStatus, "tap OnClick_OpenListWeapon", "tap OnClick_ChangeEquipment 1"));
				// Before disbanding, exactly one weapon stack is tied to a character, so the later
				// 0 shows that the strip took it off.
				Assert.Equal(1L, Long(play, "select count(*) from trn_weapon_stack where trn_character_stack_id > 0"));

				// A new LoggedIn run starts again from MyPage after the first run left the status
				// screen open.
				string output = play.Run(Lines(LoggedIn, "tap MyPagePartyButton#9.OnPointerDown", "tap OnClick_AllReset", Mark("question"), "show", Yes));
				Assert.Contains("一番隊\n部隊内の全志士の全装備解除を行い 部隊を解散します  よろしいですか？", After(output, "question"));
				Assert.Equal(0L, Long(play, "select count(*) from trn_weapon_stack where trn_character_stack_id > 0"));
				Assert.Equal(0L, Long(play, "select equipment_weapon_1 from trn_player_unit where trn_character_stack_id = (select min(id) from trn_character_stack)"));
				Assert.Equal(1L, Long(play, "select count(*) from local_party_members where party_index = 0 and character_stack_id > 0"));
			}
		}

		/// <summary>
		/// The second party is empty and the first is out after SortieToEdo; holding either down
		/// should not open the break-up panel.
		/// </summary>
		[Fact]
		public void Job24_AnOutOrEmptyPartyIsNotHeldDown()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, "tap MyPagePartyButton#8.OnPointerDown", "tap MyPageBreakUpPanel#0.OnClick_BreakUp",
					SortieToEdo, "tap MyPagePartyButton#9.OnPointerDown", "tap MyPageBreakUpPanel#0.OnClick_BreakUp"));
				// Two misses of the panel, one for each hold-down, with the parentheses escaped in
				// the pattern.
				Assert.Equal(2, Regex.Matches(output, "no live MyPageBreakUpPanel#0 \\(0 live\\)").Count);
				// Party 0 keeps its three members because neither tap disbanded anything.
				Assert.Equal(3L, Long(play, "select count(*) from local_party_members where party_index = 0 and character_stack_id > 0"));
			}
		}

		#endregion

		#region 25 member status, 28 status tabs

		/// <summary>
		/// Even while its party is out, a member's face opens the status screen, not the character
		/// list used to swap members.
		/// </summary>
		[Fact]
		public void Job25_AMemberOfAnOutPartyOpensItsStatus()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, SortieToEdo, FirstParty, "tap MyPageCharacterButton#1.OnClick_CharacterButton", Mark("status"), "show"));
				string status = After(output, "status");
				Assert.Contains("◆ステータス", status);
				Assert.Contains("沖田 総司\n1\n", status);	// the panel: name, level
				Assert.DoesNotContain("◆部隊編成", status);	// not the character list
			}
		}

		/// <summary>
		/// Checks the status screen's equipment tab, the growth tab, the switch back, and closing
		/// the screen.
		/// </summary>
		[Fact]
		public void Job28_StatusShowsTheCharacterAndSwitchesTabs()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, LeaderStatus, Mark("equipment"), "show", "tap OnClick_GrowthTab", Mark("growth"), "show",
					"tap OnClick_EquipmentTab", Mark("back"), "show", "tap StatusScene#0.OnClick_ReturnButton", Mark("closed"), "show"));

				string equipment = After(output, "equipment");
				Assert.Contains("◆ステータス", equipment);
				// Leader's name, level 1, then next, hp and stat values in the order the panel
				// prints them.
				Assert.Contains("近藤 勇\n1\n100\n35\n12\n10\n8\n12\n9\n10\n10\n新選組\n尊王", equipment);	// level, next, hp, stats
				Assert.Contains("斬撃\n突き\nなし\n敵単体に斬りかかる\n敵単体を鋭く突く", equipment);	// class skills 1, 2 of 3 slots
				// Eight blank equipment slots for a character with nothing equipped; the stripped
				// screen in the armour test checks the same count.
				Assert.Equal(8, Regex.Matches(equipment, "装備なし").Count);
				// The growth labels are only on the growth tab, so their absence here and after
				// switching back shows which tab is drawn.
				Assert.DoesNotContain("防御成長", equipment);
				Assert.Contains("防御成長\n医術成長\n学識成長\n命運成長\n撃剣成長\n銃術成長\n俊敏成長", After(output, "growth"));
				Assert.DoesNotContain("防御成長", After(output, "back"));
				Assert.DoesNotContain("◆ステータス", After(output, "closed"));
			}
		}

		#endregion

		#region 29-31 equipment, 32 lock

		/// <summary>
		/// Equips the cheaper weapon on the leader, then the mantle, and checks the list order, the
		/// shown power and both ownership links in the tables.
		/// </summary>
		[Fact]
		public void Job29_ChangingTheWeaponEquipsTheChosenOne()
		{
			using (Play play = new Play())
			{
				// then the mantle slot (StatusScene's fifth, sent as part 8) takes 肩当
				string output = play.Run(Lines(NewPlayer, BuyEquipment, LeaderStatus, "tap OnClick_OpenListWeapon", Mark("list"), "show",
					"tap OnClick_ChangeEquipment 1", Mark("changed"), "show", "tap OnClick_OpenGuard 4", "tap OnClick_ChangeEquipment 1"));

				// The list opens with the blank entry, then the weapons ordered by attack, 10
				// before 14, so ChangeEquipment 1 takes 打刀.
				Assert.Contains("装備なし\n打刀\n10\n槍\n14\n", After(output, "list"));	// the blank and the two weapons, by attack
				Assert.Contains("威力　　　<color=#F7E60D>5～10</color>", After(output, "changed"));
				long leader = Long(play, "select min(id) from trn_character_stack");
				long weapon = Long(play, "select equipment_weapon_1 from trn_player_unit where trn_character_stack_id = " + leader);
				// The leader's first weapon slot holds a stack whose master id is 1, and the stack
				// points back to the leader.
				Assert.Equal(1L, Long(play, "select mst_weapon_id from trn_weapon_stack where id = " + weapon));
				Assert.Equal(leader, Long(play, "select trn_character_stack_id from trn_weapon_stack where id = " + weapon));
				Assert.Equal(leader, Long(play, "select trn_character_stack_id from trn_guard_stack where mst_guard_id = 4"));
				// Guard master id 4 is the mantle bought last; its stack id must be what
				// equipment_mantle stores.
				Assert.Equal(Long(play, "select id from trn_guard_stack where mst_guard_id = 4"),
					Long(play, "select equipment_mantle from trn_player_unit where trn_character_stack_id = " + leader));
			}
		}

		/// <summary>
		/// For a member of a party that is out, neither the weapon list nor the full-armour
		/// question opens, and no weapon becomes owned.
		/// </summary>
		[Fact]
		public void Job29_EquipmentOfAnOutCharacterCannotBeChanged()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, BuyEquipment, SortieToEdo, FirstParty, "tap MyPageCharacterButton#0.OnClick_CharacterButton",
					"tap OnClick_OpenListWeapon", "tap OnClick_SetEquipmentAll", Mark("refused"), "show"));

				string refused = After(output, "refused");
				Assert.Contains("◆ステータス", refused);
				Assert.DoesNotContain("打刀", refused);	// no list opened
				Assert.DoesNotContain("推奨防備", refused);	// no question asked
				Assert.Equal(0L, Long(play, "select count(*) from trn_weapon_stack where trn_character_stack_id > 0"));
			}
		}

		/// <summary>
		/// Puts on the recommended guards after the question, then takes everything off, checking
		/// slots, the shown resistance and the tables.
		/// </summary>
		[Fact]
		public void Job30_31_BestArmourIsPutOnAndEverythingTakenOff()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, BuyEquipment, LeaderStatus, "tap OnClick_SetEquipmentAll", Mark("question"), "show",
					Yes, Mark("armoured"), "show", "tap OnClick_RemoveEquipmentAll", Yes, Mark("stripped"), "show"));

				Assert.Contains("推奨防備", After(output, "question"));
				string armoured = After(output, "armoured");
				// The weapon slot stays blank because full armour only fills guard slots; the
				// fourth guard slot also stays blank.
				Assert.Contains("装備なし\n陣笠\n胴丸\n装備なし\n肩当\n", armoured);	// weapon kept (none), helmet, armour and mantle on
				Assert.Contains("撃剣耐性　<color=#F7E60D>11</color>", armoured);
				Assert.Equal(8, Regex.Matches(After(output, "stripped"), "装備なし").Count);
				Assert.Equal(0L, Long(play, "select count(*) from trn_guard_stack where trn_character_stack_id > 0"));
				// With nothing worn, the sum of the helmet and armour slots is 0.
				Assert.Equal(0L, Long(play, "select equipment_helmet + equipment_armor from trn_player_unit where trn_character_stack_id = (select min(id) from trn_character_stack)"));
			}
		}

		/// <summary>
		/// The locks script is run twice: the first pass locks the leader and both weapons, and the
		/// second pass on the same rows unlocks them.
		/// </summary>
		[Fact]
		public void Job32_ACharacterAndAnItemAreLockedLocallyAndUnlockedAgain()
		{
			using (Play play = new Play())
			{
				// 打刀 worn by the leader: its slot held down opens the item's popup; 槍, not worn, is held down in the weapon list
				string[] locks = { "tap OnClick_LockButton", "tap StatusEquipButton#0.OnPointerDown", Mark("popup"), "show",
					"tap WeaponStatusInfo#0.OnClick_LockButton", "tap ItemStatus#0.OnClick_ReturnButton", "tap OnClick_OpenListWeapon",
					"tap ChangeButton#1.OnPointerDown", Mark("listed"), "show", "tap WeaponStatusInfo#0.OnClick_LockButton", "tap ItemStatus#0.OnClick_ReturnButton" };
				// The weapon is equipped only in the first run; the second run needs just the
				// status screen.
				string output = play.Run(Lines(NewPlayer, BuyEquipment, LeaderStatus, "tap OnClick_OpenListWeapon", "tap OnClick_ChangeEquipment 1", locks));

				Assert.Contains("打刀\nよく斬れる刀\n5～10\n", After(output, "popup"));
				Assert.Contains("槍\n長柄の槍\n8～14\n", After(output, "listed"));
				Assert.Equal(1L, Long(play, "select isLock from trn_character_stack where id = (select min(id) from trn_character_stack)"));
				// Two locked weapon rows, one for each popup.
				Assert.Equal(2L, Long(play, "select sum(isLock) from trn_weapon_stack"));

				// Running the same taps again, from a fresh login, toggles each lock back off.
				play.Run(Lines(LoggedIn, LeaderStatus, locks));
				Assert.Equal(0L, Long(play, "select isLock from trn_character_stack where id = (select min(id) from trn_character_stack)"));
				Assert.Equal(0L, Long(play, "select sum(isLock) from trn_weapon_stack"));
			}
		}

		#endregion

		#region 23 reports, 33 the log, 34 re-download

		/// <summary>Brings the first party (just sent out) back at once for gold, past the results and the capture screen.</summary>
		static readonly string[] ComeBack =
		{
			FirstParty, "tap OnClick_ComebackButton", Yes, "tap AnimationEnd", "tap OnClick_NextButton", "tap ChangeSubScene MyPage",
		};

		/// <summary>
		/// Makes two expeditions, the second to the battlefield opened by the first clear, and
		/// checks that the latest-report and previous-report buttons open the right logs.
		/// </summary>
		[Fact]
		public void Job23_TheLatestAndThePreviousReportOpenTheirExpeditions()
		{
			using (Play play = new Play())
			{
				// 江戸市中, then 京の町 (opened by the first clear)
				string output = play.Run(Lines(NewPlayer, SortieToEdo, ComeBack,
					"tap OnClick_SortieButton", "tap BattleFieldNormalDungeonSeriesButton#0.OnPointerClick", "tap OnClick_DungeonButton 1",
					"tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton", "tap AnimationEnd", "wait 1.1", ComeBack,
					FirstParty, "tap OnClick_LastLogButton", Mark("latest"), "show", "tap LogScene#0.OnClick_ReturnButton",
					"tap OnClick_OldLogButton", Mark("previous"), "show"));

				Assert.Contains("◆出撃ログ　<size=24>一番隊戦記</size>\n京の町\n", After(output, "latest"));
				Assert.Contains("◆出撃ログ　<size=24>一番隊戦記</size>\n江戸市中\n", After(output, "previous"));
				// Two expeditions leave two rows in local_dungeon_logs.
				Assert.Equal(2L, Long(play, "select count(*) from local_dungeon_logs"));
			}
		}

		/// <summary>
		/// Opens the latest log, reads its rows, opens a battle's pages, and checks that tapping
		/// the last row closes the log.
		/// </summary>
		[Fact]
		public void Job33_TheLogListsTheExpeditionAndABattleOpensItsPages()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, SortieToEdo, ComeBack, FirstParty, "tap OnClick_LastLogButton", Mark("log"), "show",
					"tap LogButton#1.OnClick_LogButton", Mark("battle"), "show", "tap DetailLogPanel#0.OnClick_ReturnButton",
					"tap LogButton#3.OnClick_LogButton", Mark("closed"), "show"));

				// A complete stored log is shown without the re-download question.
				Assert.DoesNotContain("ログ取得エラー", output);	// complete: not downloaded again
				Assert.Contains("【江戸市中】\n探索開始\n【第1階層】\n野盗との戦闘\n【第2階層】\n妖狐との戦闘\n【帰還】\n探索評価 SSS\n◆出撃ログ　<size=24>一番隊戦記</size>\n江戸市中\n",
					After(output, "log"));
				// The battle page ends with its page counter, 1 of 1.
				Assert.Contains("第1戦 野盗が現れた 近藤 勇の攻撃 野盗に22のダメージ 野盗を倒した \n1/1\n", After(output, "battle"));
				Assert.DoesNotContain("◆出撃ログ", After(output, "closed"));	// the last row closes the log
			}
		}

		/// <summary>
		/// Deletes the end rows of a stored log, so opening it asks to download again, and Yes
		/// brings back the full log without a second log row.
		/// </summary>
		[Fact]
		public void Job34_ALogWithoutItsEndIsDownloadedAgain()
		{
			using (Play play = new Play())
			{
				play.Run(Lines(NewPlayer, SortieToEdo, ComeBack));
				// detailType 15 rows hold the log's end; without them the log is treated as
				// incomplete.
				play.Query("delete from local_dungeon_log_details where detailType = 15");	// cut short, as by a crash while writing

				string output = play.Run(Lines(LoggedIn, "tap ChangeSubScene MyPage", FirstParty, "tap OnClick_LastLogButton", Mark("broken"), "show",
					Yes, Mark("again"), "show"));

				string broken = After(output, "broken");
				Assert.Contains("ログ取得エラー\nログの再取得を行います  ※この処理には時間がかかります  よろしいですか？", broken);
				Assert.DoesNotContain("【帰還】", broken);
				// After the download the end section and its rating are back.
				Assert.Contains("【帰還】\n探索評価 SSS\n", After(output, "again"));
				Assert.Equal(1L, Long(play, "select count(*) from local_dungeon_logs"));
				// Exactly one end row is rebuilt, and the log count stays at one.
				Assert.Equal(1L, Long(play, "select count(*) from local_dungeon_log_details where detailType = 15"));
			}
		}

		#endregion

		#region 26 news banners

		/// <summary>
		/// Waits on the news banner, taps it, lets it turn, waits again and taps: the WebView pages
		/// must open in order 2 then 1.
		/// </summary>
		[Fact]
		public void Job26_BannersTurnThroughTheNewsInPeriodAndOpenTheirPage()
		{
			using (Play play = new Play())
			{
				// by priority: information 1, after 3 s information 2; its turning animation ends, 3 s later information 1 again
				string output = play.Run(Lines(NewPlayer, "wait 3.5", "tap OnClickBanner", "tap OnAnimationEnd", "wait 3.5", "tap OnClickBanner"));
				// The host part is left open; only the page path and the order of the two opens
				// are fixed.
				Assert.Matches(new Regex("WebView: http://[^/]+/site/information/2\n(.*\n)*WebView: http://[^/]+/site/information/1\n"), output);
				Assert.DoesNotContain("information/3", output);	// its period is over
			}
		}

		/// <summary>
		/// The board shows nothing before the time-limited battlefield is entered, and a countdown
		/// once it is.
		/// </summary>
		[Fact]
		public void Job26_EnteringTheTimeLimitedBattlefieldPutsItsCountdownOnTheBoard()
		{
			using (Play play = new Play())
			{
				// 池田屋, the time-limited battlefield, lists first among the special ones; the server starts its 60 minutes
				string output = play.Run(Lines(NewPlayer, Mark("before"), "show", "tap OnClick_SortieButton", "tap OnClick_SpecialDungeonButton",
					"tap OnClick_DungeonButton 0", "tap OnClick_DungeonButton 0", "tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton",
					"tap AnimationEnd", "wait 1.1", Mark("after"), "show"));
				Assert.DoesNotContain("時限戦場", After(output, "before"));
				// 59 with any seconds: the 60 minutes started at the sortie, and a few seconds
				// have passed before the show.
				Assert.Matches(new Regex("\n時限戦場 終了まで 59:[0-5][0-9]\n"), After(output, "after"));
			}
		}

		/// <summary>
		/// Writes a start time 120 minutes back, so the 60-minute window is already over, and
		/// checks that the board stays hidden after logging in.
		/// </summary>
		[Fact]
		public void Job26_TheBoardIsHiddenOnceTheTimeLimitedBattlefieldIsOver()
		{
			using (Play play = new Play())
			{
				play.Run(NewPlayer);
				// The time is written on a UTC+9 clock and formatted with the invariant culture,
				// so the text is the same on any machine.
				play.Query("update trn_player set timelimit_dungeon_start_datetime = '" + DateTime.UtcNow.AddHours(9).AddMinutes(-120).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'");
				string output = play.Run(Lines(LoggedIn, "show"));
				Assert.DoesNotContain("時限戦場", output);
			}
		}
		#endregion
	}
}
