/*
 * Drives the game through scripted taps, typed text and waits in Play runs, then checks the screen
 * text printed after named marks and the rows each run left in the local database. The shared step
 * arrays ToEdo, Sortie and Collect are joined with Lines into one script, so a test reads as the
 * path a player takes. Tests that need a party back home split the script into two runs, with a
 * wall-clock sleep between them, and begin the second run with LoggedIn. Each test makes its own
 * Play in a using block, and later runs in a test build on what earlier runs in the same Play left
 * behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>Battlefield, ranking, capture and quests (shared/JOBS.md 35-43), played from Title against the
	/// game-server stand-in.</summary>
	public class BattlefieldTests
	{
		/// <summary>MyPage → battlefield map → the first region (series 1001) → its first flag (江戸市中): the sortie check.</summary>
		static readonly string[] ToEdo =
		{
			"tap OnClick_SortieButton", "tap BattleFieldNormalDungeonSeriesButton#0.OnPointerClick", "tap OnClick_DungeonButton 0",
		};

		/// <summary>Sortie from the check panel; the sortie animation ends and the game goes back to MyPage.</summary>
		static readonly string[] Sortie = { "tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton", "tap AnimationEnd", "wait 1.1" };

		/// <summary>At MyPage, the first party (the last button: they are made from the largest index) is collected.</summary>
		static readonly string[] Collect = { "wait 1", "tap MyPagePartyButton#9.OnClick_PartyButton", "wait 3" };

		/// <summary>
		/// Repeats one script line. Tapping an item button several times steps it up through its
		/// cost tiers, so Taps(button, 3) reaches the third tier, as the refused-sortie cases below
		/// use it.
		/// </summary>
		static string[] Taps(string tap, int times)
		{
			return Enumerable.Repeat(tap, times).ToArray();
		}

		/// <summary>
		/// Query hands back an object. Asserting it against a long literal passes only if it comes
		/// back as a boxed long, so counts and computed values are converted here before they are
		/// compared.
		/// </summary>
		static long Count(Play play, string sql)
		{
			return Convert.ToInt64(play.Query(sql));
		}

		/// <summary>A new player born 2000-01-01 (the server seeds a player's dice with what it registered, so they fall
		/// alike on any day) sorties its first party to 江戸市中 (quest 1 accepted first when asked), waits until the
		/// party is home (the server's clock) and collects it in a second run.</summary>
		static void SortieAndCollect(Play play, bool acceptFirstQuest)
		{
			// Quest 1 is accepted from the board, and the game is then sent back to MyPage,
			// because ToEdo begins with the MyPage sortie button and expects to start from there.
			string[] quest = acceptFirstQuest
				? new[] { "tap ChangeSubScene Quest", "tap OnClick_QuestCellButton 0", "tap QuestDetailPanel#0.OnClick_ExeQuestButton", "tap ChangeSubScene MyPage" }
				: new string[0];
			// The birth date is spliced in after the first three NewPlayer lines and before the
			// rest, so the date is typed into the registration form before that form is sent.
			string[] born = { "type BirthYearInputField 2000", "type BirthMonthInputField 1", "type BirthDayInputField 1" };
			play.Run(Lines(NewPlayer.Take(3), born, NewPlayer.Skip(3), quest, ToEdo, Sortie));
			// The first run ends with the party still out. The sleep lets the server's clock pass
			// its return time before the second run logs in and collects the party.
			Thread.Sleep(3500);
			play.Run(Lines(LoggedIn, Collect));
		}

		#region 35 choose a battlefield

		[Fact]
		public void ChoosingABattlefieldZoomsIntoTheRegionAndOpensTheChosenFlag()
		{
			using (Play play = new Play())
			{
				// Each Mark followed by show records the screen at that point, so After can pick
				// the map, region and check-panel text apart.
				string output = play.Run(Lines(NewPlayer, "tap OnClick_SortieButton", Mark("map"), "show",
					"tap BattleFieldNormalDungeonSeriesButton#0.OnPointerClick", Mark("region"), "show",
					"tap OnClick_DungeonButton 0", Mark("check"), "show"));

				Assert.Contains("◆戦場選択　<size=24>地域を選択してください</size>", After(output, "map"));
				string region = After(output, "region");
				Assert.Contains("江戸市中", region);
				Assert.Contains("京の町", region);
				string check = After(output, "check");
				Assert.Contains("◆出撃確認", check);
				Assert.Contains("江戸市中の戦場", check);
				Assert.Contains("約36秒", check);	// 3 s a log × 3 floors × 4 logs
			}
		}

		[Fact]
		public void ALockedRegionStaysShutWhileTheSpecialSeriesListTheirBattlefields()
		{
			using (Play play = new Play())
			{
				// The second series button (#1) is the locked region: tapping it leaves the map
				// title up and lists no battlefield. The second button of the special list then
				// opens 試練の間, whose check panel shows the one ticket it needs as missing for a new
				// player.
				string output = play.Run(Lines(NewPlayer, "tap OnClick_SortieButton",
					"tap BattleFieldNormalDungeonSeriesButton#1.OnPointerClick", Mark("locked"), "show",
					"tap OnClick_SpecialDungeonButton", "tap OnClick_DungeonButton 1", Mark("special"), "show",
					"tap OnClick_DungeonButton 0", Mark("check"), "show"));

				string locked = After(output, "locked");
				Assert.Contains("◆戦場選択　<size=24>地域を選択してください</size>", locked);
				Assert.DoesNotContain("江戸市中", locked);
				Assert.Contains("試練の間", After(output, "special"));
				Assert.Contains("1枚<color=#C32583>(不足)</color>", After(output, "check"));
			}
		}

		#endregion

		#region 36 pick carried items and sortie

		[Fact]
		public void SortieWithCarriedItemsPaysThemAndWritesTheLocalLogs()
		{
			using (Play play = new Play())
			{
				// Item 0 is tapped once and item 1 twice, so the panel shows silver 10 and silver
				// 30 with 40 in total. The sortie pays that from adventure_point (500 − 40 = 460),
				// and local_party_items keeps the tier picked for each item as 1,2,0.
				string output = play.Run(Lines(NewPlayer, ToEdo, "tap BattleFieldMapItemButton#0.OnClick_ItemSelect",
					Taps("tap BattleFieldMapItemButton#1.OnClick_ItemSelect", 2), Mark("items"), "show",
					"tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton", Mark("sortie"), "show"));

				string items = After(output, "items");
				Assert.Contains("<color=#AFAFB0FF>銀10</color>", items);
				Assert.Contains("<color=#AFAFB0FF>銀30</color>", items);
				Assert.Contains("\n40\n", items);
				Assert.Contains("約25秒", items);	// 兵糧 -30%: 36 s × 70 %, and the server brings the party back as much sooner
				Assert.Equal(2L, Count(play, "select strftime('%s', edate) - strftime('%s', sdate) from local_dungeon_logs"));	// 3 s × 70 %
				Assert.Contains("一番隊が江戸市中に出撃しました", After(output, "sortie"));
				Assert.Equal("1,2,0", play.Query("select items from local_party_items"));
				Assert.Equal(1001L, play.Query("select mst_dungeon_id from local_dungeon_logs"));
				Assert.True(Count(play, "select count(*) from local_dungeon_log_details") > 0);
				Assert.Equal(460L, play.Query("select adventure_point from trn_player"));
				// Status 2 is what the sortie leaves on the first party, against the status 1 that
				// BootTests expects after a login rewrites the parties.
				Assert.Equal(2L, play.Query("select status from trn_party order by id limit 1"));
			}
		}

		/// <summary>
		/// Static field initializers run in textual order, so this field must stay below ToEdo.
		/// Declared above it, Lines would be handed a null ToEdo.
		/// </summary>
		public static TheoryData<string[], string> ShortSorties = new TheoryData<string[], string>
		{
			// the top silver tier of all three items: 3 × 200 > 500 silver
			{ Lines(ToEdo, Taps("tap BattleFieldMapItemButton#0.OnClick_ItemSelect", 3), Taps("tap BattleFieldMapItemButton#1.OnClick_ItemSelect", 3),
				Taps("tap BattleFieldMapItemButton#2.OnClick_ItemSelect", 3)), "銀貨が不足しています" },
			// the top gold tier: 120 > 100 gold, offered the gold shop
			{ Lines(ToEdo, Taps("tap BattleFieldMapItemButton#0.OnClick_ItemSelect", 6)), "<color=#e7bd2c>金貨</color>が不足しています  購入しますか？" },
			// the special battlefield takes a ticket the new player does not have
			{ new[] { "tap OnClick_SortieButton", "tap OnClick_SpecialDungeonButton", "tap OnClick_DungeonButton 1", "tap OnClick_DungeonButton 0" }, "通行手形が不足しています" },
		};

		[Theory]
		[MemberData(nameof(ShortSorties))]
		public void ASortieShortOfSilverGoldOrTicketsIsRefused(string[] choose, string message)
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, choose, "tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton",
					Mark("sortie"), "show"));

				Assert.Contains(message, After(output, "sortie"));
				// Neither a dungeon log nor any spent silver is found, so each refusal comes
				// before anything is paid or written.
				Assert.Equal(0L, Count(play, "select count(*) from local_dungeon_logs"));
				Assert.Equal(500L, play.Query("select adventure_point from trn_player"));
			}
		}

		[Fact]
		public void ShortOfGoldTheSortieOffersTheGoldShop()
		{
			using (Play play = new Play())
			{
				// After the gold-short question, Yes leads to the purchase screen. The probe's
				// message shows that a PurchaseScene object is live, since it has no ___probe
				// method to run.
				string output = play.Run(Lines(NewPlayer, ToEdo, Taps("tap BattleFieldMapItemButton#0.OnClick_ItemSelect", 6),
					"tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton", Yes, "tap PurchaseScene#0.___probe"));

				Assert.Contains("PurchaseScene#0 has no method ___probe", output);
			}
		}

		#endregion

		#region 37 re-sortie

		[Fact]
		public void ReSortieGoesBackToTheLastBattlefieldWithTheSameItems()
		{
			using (Play play = new Play())
			{
				// The first run sorties with item 0 at its first tier, costing 10 silver. The
				// second run collects the party and reopens the map, where the last-battlefield
				// button repeats that sortie: 500 − 10 − 10 = 480.
				play.Run(Lines(NewPlayer, ToEdo, "tap BattleFieldMapItemButton#0.OnClick_ItemSelect", Sortie));
				Thread.Sleep(3500);
				string output = play.Run(Lines(LoggedIn, Collect, "tap ChangeSubScene MyPage", "tap OnClick_SortieButton", Mark("map"), "show",
					"tap BattleFieldNormalDungeonLastButton#0.OnPointerClick", Mark("question"), "show", Yes, Mark("sortie"), "show"));

				Assert.Contains("江戸市中", After(output, "map"));
				Assert.Contains("に出撃します", After(output, "question"));
				Assert.Contains("一番隊が江戸市中に出撃しました", After(output, "sortie"));
				Assert.Equal(2L, Count(play, "select count(*) from local_dungeon_logs where mst_dungeon_id = 1001"));
				Assert.Equal(480L, play.Query("select adventure_point from trn_player"));	// the saved item paid twice
			}
		}

		#endregion

		#region 38 rankings

		[Fact]
		public void RankingsShowTheCurrentTermAndItsRewardsAndAnEmptyPreviousTerm()
		{
			using (Play play = new Play())
			{
				// The rankings open from the battlefield map. The script picks the first series,
				// opens its rewards, closes that dialog, and switches to the previous term.
				string output = play.Run(Lines(NewPlayer, "tap OnClick_SortieButton", "tap OnClick_AdditiveSecne Ranking", Mark("series"), "show",
					"tap OnClick_DungeonSeriesButton 0", Mark("current"), "show", "tap OnClick_RewardButton", Mark("rewards"), "show",
					"tap RankingRewardsDialog#0.OnClick_CloseButton", "tap OnClick_LastButton", Mark("previous"), "show"));

				Assert.Contains("試練", After(output, "series"));
				string current = After(output, "current");
				// Each row prints as rank, name and points on separate lines. The new player, with
				// 0 points, is third, behind 芹沢 鴨 at 120.
				Assert.Contains("1位\n芹沢 鴨\n120", current);
				Assert.Contains("3位\n無名の侍\n0", current);
				string rewards = After(output, "rewards");
				Assert.Contains("ランキング報酬一覧―試練", rewards);
				Assert.Contains("1位\n金貨300枚", rewards);
				Assert.DoesNotContain("芹沢 鴨", After(output, "previous"));
			}
		}

		#endregion

		#region 39 captured warriors

		[Theory]
		[InlineData(1, "藤堂 平助 が仲間になった", 1, 0)]	// the player's first roll, 65 of 100, is under sengi's 3 × 30%
		[InlineData(3, "<color=#975029FF>銭100</color>を受け取った  藤堂 平助 は去っていった", 0, 100)]	// but not under shakuhou's 1 × 30%
		public void TalkingToACapturedWarriorRecruitsHimOrPaysTheConsolationAndGoesOnToMyPage(int approach, string said, long recruited, long coins)
		{
			using (Play play = new Play())
			{
				// SortieAndCollect leaves exactly one captured warrior waiting, and the login
				// shows him first.
				SortieAndCollect(play, false);
				Assert.Equal(1L, Count(play, "select count(*) from local_capture_characters"));
				long before = Count(play, "select game_coin from trn_player");
				// The approach index goes to OnClick_Capture. Once the fade-out ends the outcome
				// is shown, and closing it returns to MyPage, which the probe confirms one second
				// later.
				string output = play.Run(Lines(LoggedIn, Mark("capture"), "show", "tap OnClick_Capture " + approach, "tap AnimationFadeoutEnd",
					Mark("talked"), "show", Close, "wait 1", "tap MyPageScene#0.___probe"));

				Assert.Contains("あんたたちの仲間に入れてくれないか", After(output, "capture"));
				Assert.Contains(said, After(output, "talked"));
				Assert.Contains("MyPageScene#0 has no method ___probe", output);
				Assert.Equal(0L, Count(play, "select count(*) from local_capture_characters"));
				// A recruit adds warrior 107 to the stack and pays nothing, while a failed talk
				// adds no warrior and pays 100. The expected coins are therefore before + 0 or
				// before + 100.
				Assert.Equal(recruited, Count(play, "select count(*) from trn_character_stack where mst_character_id = 107"));
				Assert.Equal(before + coins, Count(play, "select game_coin from trn_player"));
			}
		}

		[Fact]
		public void LeavingACapturedWarriorDropsHimWithoutATalk()
		{
			using (Play play = new Play())
			{
				SortieAndCollect(play, false);
				// Cancel asks first, and Yes parts with the warrior. No talk and no recruit
				// happen, yet the capture row is removed all the same.
				string output = play.Run(Lines(LoggedIn, "tap OnClick_Cancel", Mark("question"), "show", Yes, "wait 1",
					"tap MyPageScene#0.___probe"));

				Assert.Contains("会話を行わずに別れます", After(output, "question"));
				Assert.Contains("MyPageScene#0 has no method ___probe", output);
				Assert.Equal(0L, Count(play, "select count(*) from local_capture_characters"));
				Assert.Equal(0L, Count(play, "select count(*) from trn_character_stack where mst_character_id = 107"));
			}
		}

		#endregion

		#region 40-43 quests

		[Fact]
		public void TheQuestBoardListsTheOpenQuestsAndTheOrders()
		{
			using (Play play = new Play())
			{
				// The board lists the two open quests and the order count, at 0 of the 1 allowed.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Quest", Mark("board"), "show"));

				string board = After(output, "board");
				Assert.Contains("初陣\n追撃\n受注数 0/1", board);
			}
		}

		[Fact]
		public void AcceptingAQuestCountsItsOrderAndTheMaximumRefusesAnother()
		{
			using (Play play = new Play())
			{
				// Quest 0 is accepted first, and quest 1 is then tried while the single order is
				// already taken.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Quest", "tap OnClick_QuestCellButton 0", Mark("detail"), "show",
					"tap QuestDetailPanel#0.OnClick_ExeQuestButton", Mark("accepted"), "show",
					"tap OnClick_QuestCellButton 1", "tap QuestDetailPanel#0.OnClick_ExeQuestButton", Mark("refused"), "show"));

				Assert.Contains("初陣\n江戸市中から部隊を帰還させよ\n銭貨500枚", After(output, "detail"));
				Assert.Contains("受注数 1/1", After(output, "accepted"));
				string refused = After(output, "refused");
				Assert.Contains("一度に受けられる依頼を 超えているため受注できません", refused);	// the game's own message: no request sent
				Assert.DoesNotContain("サーバーエラー", refused);
				Assert.Contains("受注数 1/1", refused);
			}
		}

		[Fact]
		public void AbandoningAQuestFreesItsOrder()
		{
			using (Play play = new Play())
			{
				// Tapping quest 0's execute button again while it is accepted gives it up. That
				// frees the order, which quest 1 then takes.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Quest", "tap OnClick_QuestCellButton 0",
					"tap QuestDetailPanel#0.OnClick_ExeQuestButton", Mark("accepted"), "show",
					"tap OnClick_QuestCellButton 0", "tap QuestDetailPanel#0.OnClick_ExeQuestButton", Mark("abandoned"), "show",
					"tap OnClick_QuestCellButton 1", "tap QuestDetailPanel#0.OnClick_ExeQuestButton", Mark("other"), "show"));

				Assert.Contains("受注数 1/1", After(output, "accepted"));
				Assert.Contains("受注数 0/1", After(output, "abandoned"));
				Assert.Contains("受注数 1/1", After(output, "other"));
			}
		}

		[Fact]
		public void ClaimingACompletedQuestPaysItsRewardAndTakesItOffTheBoard()
		{
			using (Play play = new Play())
			{
				// Quest 1 was accepted before the sortie, so the party's return from 江戸市中
				// completes it.
				SortieAndCollect(play, true);
				long coins = Convert.ToInt64(play.Query("select game_coin from trn_player"));
				// The captured warrior waiting at login is left first (Cancel, then Yes) so that
				// MyPage opens. Tapping the completed quest then claims it.
				string output = play.Run(Lines(LoggedIn, "tap OnClick_Cancel", Yes, "wait 1", "tap ChangeSubScene Quest",
					"tap OnClick_QuestCellButton 0", Mark("claimed"), "show", Close, "wait 1", Mark("board"), "show"));

				Assert.Contains("銭貨500枚 を受け取りました", After(output, "claimed"));
				// The claim adds exactly the reward, so coins read before the run plus 500 must
				// equal coins after it.
				Assert.Equal(coins + 500, Convert.ToInt64(play.Query("select game_coin from trn_player")));
				string board = After(output, "board");
				Assert.DoesNotContain("初陣", board);
				Assert.Contains("追撃\n受注数 0/1", board);
			}
		}

		[Fact]
		public void TheQuestChainGivesATicketThenQuest8888UnlocksThePhotoSpot()
		{
			using (Play play = new Play())
			{
				// These three pieces are reused through the chain: accepting a quest and returning
				// to MyPage, claiming the top quest, and parting with the captured warrior who
				// waits at each login.
				string[] accept = { "tap QuestDetailPanel#0.OnClick_ExeQuestButton", "tap ChangeSubScene MyPage" };
				string[] claim = { "tap ChangeSubScene Quest", "tap OnClick_QuestCellButton 0", Close, "wait 1" };
				string[] leave = { "tap OnClick_Cancel", Yes, "wait 1" };	// the captured warrior waiting at login
				SortieAndCollect(play, true);
				// quest 1 claimed, quest 2 (京の町) accepted and sortied to
				play.Run(Lines(LoggedIn, leave, claim, "tap OnClick_QuestCellButton 0", accept, "tap OnClick_SortieButton",
					"tap BattleFieldNormalDungeonSeriesButton#0.OnPointerClick", "tap OnClick_DungeonButton 1", Sortie));
				// The 京の町 party gets a 4.5 s sleep before the next run collects it, against the
				// 3.5 s used for 江戸市中.
				Thread.Sleep(4500);
				// quest 2 claimed: a summon ticket (the gacha badge's count); it opens 3 and 8888
				string output = play.Run(Lines(LoggedIn, Collect, claim, Mark("board"), "show", "tap OnClick_QuestCellButton 1", accept, ToEdo, Sortie));
				// The sum counts paid and free tickets of type 2 together, so the single ticket
				// from quest 2 reads 1 whichever column holds it.
				Assert.Equal(1L, Count(play, "select charge_count + free_count from trn_ticket_stack where mst_ticket_id = 2"));
				Assert.Contains("さらなる追撃\n記念撮影", After(output, "board"));
				Thread.Sleep(3500);
				// closing the reward message asks for a review (job 74): five stars register it
				output = play.Run(Lines(LoggedIn, leave, Collect, "tap ChangeSubScene Quest", "tap OnClick_QuestCellButton 1", Mark("claimed"), "show",
					"tap PhotoCanvas#0.___probe", Close, Mark("review"), "show", "tap OnClick_StarButton 4", "tap ReviewDialog#0.OnClick_ReviewButton",
					Mark("rated"), "show"));

				Assert.Contains("古銭1枚 を受け取りました", After(output, "claimed"));
				Assert.Contains("PhotoCanvas#0 has no method ___probe", output);
				Assert.Contains("依頼達成おめでとうございます", After(output, "review"));
				Assert.Contains("ストアでもぜひ評価をお願いします", After(output, "rated"));
				// Both values are matched as JSON text in the saved preferences: photo_enabled
				// after quest 8888, and register_flag after the five-star rating.
				string prefs = File.ReadAllText(Path.Combine(play.DataPath, "PlayerPrefs.json"));
				Assert.Contains("\"photo_enabled\":1", prefs);
				Assert.Contains("\"register_flag\":2", prefs);
			}
		}

		#endregion
	}
}
