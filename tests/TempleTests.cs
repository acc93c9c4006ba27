using System;
using System.IO;
using System.Linq;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>The temple's jobs (shared/JOBS.md 56-66), played from Title against the game-server stand-in.</summary>
	public class TempleTests
	{
		/// <summary>
		/// The modal dialog's second button, Play.Yes being the first; the tests tap it to decline
		/// a question so that nothing is spent.
		/// </summary>
		const string No = "tap Button#1.OnPointerClick";

		/// <summary>Registers a new player (近藤 勇, 沖田 総司, 斎藤 一 in the first party) and returns the 銭貨 it then holds;
		/// with summon, one 銀貨召喚 as well, which for this birthday (the server's dice follow it) calls 原田 左之助 (R, skills
		/// 突き and 三段突き), free of any party.</summary>
		static long Join(Play play, bool summon = false, int more = 0)
		{
			// A fixed birthday of 2000-01-01 is typed in so that the summons below call the same
			// characters on every run.
			string[] lines = { "tap OnClick_StartButton", "tap OnClick_TermsYes", "tap OnClick_Skip", "type BirthYearInputField 2000",
				"type BirthMonthInputField 1", "type BirthDayInputField 1", "tap OnClick_RegisterButton", "tap OnClick_RegisterYesButton", "tap OnClick_End", "tap OnClick_StartButton" };
			// Registration is its own run; the game quits after it, and each later step logs in
			// again from Title.
			play.Run(lines);
			if (summon)
			{
				// the summon screen lists the series in period, newest first
				object cell = play.Query("select count(*) from mst_summon_series where id > 3 and start_date <= datetime('now', 'localtime') and end_date >= datetime('now', 'localtime')");
				// more counts the calls beyond the first: 0 gives one summon, 2 gives three.
				for (int i = 0; i <= more; i++)	// further calls bring 永倉 新八 (UC) twice
				{
					// With the list newest first, the number of in-period series with an id above
					// 3 is taken as the index of the cell to tap: two such series give
					// OnClick_GachaButton 2.
					play.Run("tap OnClick_StartButton", "tap ChangeSubScene GachaShop", "tap ChangeSubScene Gacha", "tap OnClick_GachaButton " + cell);
				}
				// The first summon must have called mst_character 106 by this name; the skill,
				// revival and farewell tests use that character as material, donor or rare
				// release.
				Assert.Equal("原田 左之助", play.Query("select name from trn_character_stack where mst_character_id = 106"));
			}
			// The balance is read after any summon, so callers compare later balances against what
			// the player held before the temple.
			return Coins(play);
		}

		/// <summary>Receives the whole present box (the welcome gifts hold 撃剣の種 ×3 and 出陣手形 ×3).</summary>
		static void ReceiveGifts(Play play)
		{
			// A run of its own: log in, open the present box, go to the next list and receive
			// everything at once, confirmed with Yes.
			play.Run("tap OnClick_StartButton", "tap ChangeSubScene Present", "tap NextMessageList", "tap OnClick_BulkButton", Yes);
			// Three seeds held show the bulk receive went through; the devotion test spends one of
			// them.
			Assert.Equal(3L, play.Query("select count from trn_seed_stack where mst_seed_id = 1"));
		}

		/// <summary>Sends 近藤 勇 alone (沖田 and 斎藤 leave first) into a special dungeon above him, where he falls: in
		/// 稽古の間 (level 2) he comes back hurt, in 試練の間 (level 3) near death. The next run finds him back.</summary>
		static void Fall(Play play, bool nearDeath)
		{
			// Two party members are released first so the leader goes alone; releasing party
			// members brings a second warning, hence the two Yes taps.
			play.Run(AtTemple("tap ChangeSubScene Farewell", "tap CharacterCellButton#0.OnClick_CharacterButton",
				"tap CharacterCellButton#1.OnClick_CharacterButton", "tap OnClick_Farewell", Yes, Yes));
			// A second run sorties the leader's party from MyPage into special dungeon series 1:
			// info-panel cell 0 is 試練の間 and cell 1 is 稽古の間, so Fall(play, true) taps cell 0. The
			// run quits while the party is still out.
			play.Run("tap OnClick_StartButton", "tap OnClick_StratButton", "tap MenuManager#0.ChangeSubScene MyPage",
				"tap MyPagePartyButton#9.OnClick_PartyButton", "tap MyPagePartyDetailPanel#0.OnClick_SortieButton", "tap OnClick_SpecialDungeonButton",
				"tap BattleFieldMapSpecialDungeonSeriesPanel#0.OnClick_DungeonButton 1",
				"tap BattleFieldMapSpecialDungeonInfoPanel#0.OnClick_DungeonButton " + (nearDeath ? 0 : 1), "tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton");
			// Run has already returned with the game exited, so this is wall-clock time between
			// runs, after which Back's run finds the party home.
			System.Threading.Thread.Sleep(2500);	// a party that falls is back after 2/3 of the dungeon's log seconds
		}

		/// <summary>The player, logged in, meets the fallen party coming back on MyPage (its rank animation ends, then the
		/// results' Next), then these lines.</summary>
		static string[] Back(params string[] lines)
		{
			// Party button 9 is the one Fall sorties from; AnimationEnd and Next are tapped in the
			// order the return screens come, before the caller's lines.
			return new[] { "tap OnClick_StartButton", "tap OnClick_StratButton", "tap MenuManager#0.ChangeSubScene MyPage",
				"tap MyPagePartyButton#9.OnClick_PartyButton", "tap AnimationEnd", "tap OnClick_NextButton" }.Concat(lines).ToArray();
		}

		/// <summary>
		/// Reads skill_&lt;slot&gt; of the named character's player unit, found by joining its unit
		/// row to its character row; null when no such unit exists. The tests expect 0 for an
		/// emptied slot and a skill id for a learned or fused one, so Skill(play, name, 2) reads
		/// skill_2.
		/// </summary>
		static object Skill(Play play, string name, int slot)
		{
			return play.Query("select skill_" + slot + " from trn_player_unit u join trn_character_stack c on c.id = u.trn_character_stack_id where c.name = '" + name + "'");
		}

		/// <summary>The player, logged in from Title, goes to the temple, then these lines.</summary>
		static string[] AtTemple(params string[] lines)
		{
			return new[] { "tap OnClick_StartButton", "tap ChangeSubScene Temple" }.Concat(lines).ToArray();
		}

		/// <summary>
		/// Counts every row of the table; the tests use it on trn_character_stack to check how many
		/// characters remain.
		/// </summary>
		static long Count(Play play, string table)
		{
			return Convert.ToInt64(play.Query("select count(*) from " + table));
		}

		/// <summary>
		/// Takes game_coin from the first row of trn_player, the 銭貨 balance that every cost and
		/// reward below is checked against.
		/// </summary>
		static long Coins(Play play)
		{
			return Convert.ToInt64(play.Query("select game_coin from trn_player"));
		}

		#region 56-57 hub and treatment

		[Fact]
		public void TheHubCountsTheWoundedForTreatment()
		{
			using (Play play = new Play())
			{
				Join(play);
				ReceiveGifts(play);
				// The hub shown before any fall is the baseline, with both counts at 0.
				string before = play.Run(AtTemple("show"));
				// A hurt leader from 稽古の間 rather than a near-dead one, so only the treatment count
				// rises.
				Fall(play, false);
				string output = play.Run(Back("tap ChangeSubScene Temple", "show"));

				Assert.Contains("傷ついた志士は治療しましょう\n0\n0\n", before);
				Assert.Contains("傷ついた志士は治療しましょう\n1\n0\n", output);	// one to treat, none to revive
				// dead_flg 1 marks the hurt state; the revival tests expect 3 for near death and 0
				// once healed.
				Assert.Equal(1L, play.Query("select dead_flg from trn_character_stack where name = '近藤 勇'"));
			}
		}

		[Fact]
		public void AWoundedPartyIsSentToTreatmentWhichHealsABeginnerForFree()
		{
			using (Play play = new Play())
			{
				Join(play);
				ReceiveGifts(play);
				Fall(play, false);
				// Meeting the return in its own run first means the balance taken next already
				// includes whatever the results added.
				play.Run(Back());
				long coins = Coins(play);
				// Sortieing the party from its detail panel with a hurt member first asks to
				// treat; Yes opens treatment, where the leader is picked and treated.
				string output = play.Run("tap OnClick_StartButton", "tap OnClick_StratButton", "tap MenuManager#0.ChangeSubScene MyPage",
					"tap MyPagePartyButton#9.OnClick_PartyButton", "tap MyPagePartyDetailPanel#0.OnClick_SortieButton", "show", Yes,
					"tap CharacterCellButton#0.OnClick_CharacterButton", "tap OnClick_TreatmentButton", "show", Yes,
					"tap TreatmentDirectStage#0.AnimationEnd", "show");

				Assert.Contains("部隊内に軽傷または重傷の志士がいます  治療を行いますか？", output);
				Assert.Contains("以下の志士を治療します  <size=26>C　　Lv.1　　近藤 勇 </size> <color=#975029>使用 銭貨 : 0 枚</color>", output);
				Assert.Contains("治療無料！", output);
				Assert.Contains("以下の志士に治療を行いました  <size=26><color=#9090F0FF>成功</color> C　　Lv.1　　近藤 勇 </size>", output);
				Assert.Equal(0L, play.Query("select dead_flg from trn_character_stack where name = '近藤 勇'"));
				// A beginner's treatment is free, so the balance is unchanged.
				Assert.Equal(coins, Coins(play));
			}
		}

		#endregion

		#region 58 revival

		[Fact]
		public void RevivalBringsANearlyDeadCharacterBackWithADonor()
		{
			using (Play play = new Play())
			{
				// With the summon, a character outside the party is there to serve as donor.
				Join(play, true);
				ReceiveGifts(play);
				Fall(play, true);
				long coins = Coins(play);
				// The first cell tap picks the near-dead patient, the second the first donor
				// offered.
				string output = play.Run(Back("tap ChangeSubScene Temple", "show", "tap ChangeSubScene Revive",
					"tap CharacterCellButton#0.OnClick_CharacterButton", "tap CharacterCellButton#0.OnClick_CharacterButton", "show",
					"tap OnClick_EnterButton", "show", Yes, "tap ReviveDirectStage#0.AnimationEnd", "show"));

				Assert.Contains("傷ついた志士は治療しましょう\n0\n1\n", output);	// none to treat, one to revive
				Assert.Contains("施術志士 : <color=#F50000FF>近藤 勇</color>  ドナー志士 : <size=26>R　　原田 左之助 Lv.1 </size>", output);
				Assert.Contains("使用 銭貨 : 50 枚</color> 成功確率 : 50 ％", output);	// mst_revival: a level-1 R donor alone
				Assert.Contains("施術は成功しました", output);
				Assert.Equal(0L, play.Query("select dead_flg from trn_character_stack where name = '近藤 勇'"));
				// The donor is used up: its character row is gone.
				Assert.Null(play.Query("select id from trn_character_stack where name = '原田 左之助'"));
				Assert.Equal(coins - 50, Coins(play));
			}
		}

		[Fact]
		public void RevivalChanceAddsUpTheDonorsUpTo100()
		{
			using (Play play = new Play())
			{
				// Three summons give three donors; the list offers the two UC ones before the R
				// one, as the chances after each pick show.
				Join(play, true, 2);
				ReceiveGifts(play);
				Fall(play, true);
				string output = play.Run(Back("tap ChangeSubScene Temple", "tap ChangeSubScene Revive", "tap CharacterCellButton#0.OnClick_CharacterButton",
					"tap CharacterCellButton#0.OnClick_CharacterButton", "show", "tap CharacterCellButton#1.OnClick_CharacterButton", "show",
					"tap CharacterCellButton#2.OnClick_CharacterButton", "show", "tap OnClick_EnterButton", "show", No));

				// mst_revival: a donor of level 1-5 gives 10, UC 20, R 40; one or two donors 0 more, three 20 more
				Assert.Contains("\n30％\n", output);	// 永倉
				Assert.Contains("\n60％\n", output);	// 永倉, 永倉
				Assert.Contains("\n100％\n", output);	// 永倉, 永倉, 原田: 130, capped
				Assert.Contains("成功確率 : 100 ％", output);
				// The closing No declines the revival, so the leader stays near death at dead_flg
				// 3.
				Assert.Equal(3L, play.Query("select dead_flg from trn_character_stack where name = '近藤 勇'"));
			}
		}

		#endregion

		#region 59 devotion

		[Fact]
		public void DevotionRaisesTheSeedsStatAndUsesTheSeedUp()
		{
			using (Play play = new Play())
			{
				Join(play);
				ReceiveGifts(play);
				// The leader is picked, then the first seed; the confirm panel's seed button
				// carries out the devotion.
				string output = play.Run(AtTemple("tap ChangeSubScene Devotion", "tap CharacterCellButton#0.OnClick_CharacterButton",
					"tap SeedCellButton#0.OnClick_Button", "show", "tap DevotionConfirmPanel#0.OnClick_SeedButton", "tap DevotionDirectStage#0.Close", "show"));

				Assert.Contains("撃剣の種\n3個\n100％\n3→2個\n撃剣\n13\n15", output);	// 近藤's 撃剣 12 rises by 1-3
				Assert.Contains("撃剣\n撃剣\n12\n13", output);
				// This roll raised 12 to 13, within the 13 to 15 the panel offered.
				Assert.Equal(13L, play.Query("select str from trn_character_stack where name = '近藤 勇'"));
				Assert.Equal(1L, play.Query("select str from trn_devotion"));
				// One of the three seeds from the gifts is spent.
				Assert.Equal(2L, play.Query("select count from trn_seed_stack where mst_seed_id = 1"));
			}
		}

		[Fact]
		public void DevotionOffersNoSeedToAPlayerWithout()
		{
			using (Play play = new Play())
			{
				// No ReceiveGifts here, so the player holds no seed and the seed list has no
				// cells.
				Join(play);
				string output = play.Run(AtTemple("tap ChangeSubScene Devotion", "tap CharacterCellButton#0.OnClick_CharacterButton",
					"tap SeedCellButton#0.OnClick_Button"));

				Assert.Contains("no live SeedCellButton#0 (0 live)", output);
				// Nothing was recorded: Query returns null when no row matches.
				Assert.Null(play.Query("select str from trn_devotion"));
			}
		}

		#endregion

		#region 60 level reset

		[Fact]
		public void LevelResetOfALevelOneCharacterIsRefusedAndTheListComesBack()
		{
			using (Play play = new Play())
			{
				Join(play);
				// every cell is disabled below Lv.70 (and 寄進 is locked for a new player): the server's own check answers
				string output = play.Run(AtTemple("tap ChangeSubScene LevelReset", "tap CharacterCellButton#0.OnClick_CharacterButton", "show",
					"tap OnClick_Close", "show"));

				// The server's refusal arrives in the server-error dialog; OnClick_Close dismisses
				// it, and the second show then prints the list.
				Assert.Contains("サーバーエラー\nLv.1の志士は寄進できません", output);
				Assert.Contains("Lv.1\nLv.1\nLv.1\nレベル", output.Substring(output.IndexOf("寄進できません")));	// the list again
				// The level is untouched.
				Assert.Equal(1L, play.Query("select level from trn_character_stack where name = '近藤 勇'"));
			}
		}

		[Fact]
		public void LevelResetOfAVeteranBringsHimBackToLevelOneForPoints()
		{
			using (Play play = new Play())
			{
				Join(play);
				// the royal purveyor's 志士 tab: 山南 敬助 (R, Lv.70) for 300 銀貨; he heads the list, sorted by level
				play.Run("tap OnClick_StartButton", "tap ChangeSubScene Shop", "tap ChangeSubScene RoyalShop", "tap OnClick_BuyButton 1",
					"tap OnClick_ExecuteBuyButton", Close);
				// The same picking taps serve both runs: the top cell is the veteran, and Exec
				// asks before acting.
				string[] pick = { "tap ChangeSubScene LevelReset", "tap CharacterCellButton#0.OnClick_CharacterButton", "tap OnClick_ExecButton" };
				// Mark splits the output so After reads only what show printed once the question
				// appeared; the closing No declines it.
				string output = play.Run(AtTemple(Lines(pick, Mark("question"), "show", No)));
				Assert.Contains("山南 敬助\n2,070\n", After(output, "question"));	// (70 - 1) × R 3 × 10 points
				Assert.Contains("<color=yellow>寄進させた志士はLv.1に戻ります</color>", After(output, "question"));
				// Declining left him at Lv.70.
				Assert.Equal(70L, play.Query("select level from trn_character_stack where name = '山南 敬助'"));

				// Second run: Yes carries the reset out; the done mark takes the completion
				// message and the list mark the list after the message is closed.
				output = play.Run(AtTemple(Lines(pick, Yes, Mark("done"), "show", Close, Mark("list"), "show")));
				Assert.Contains("2,070ポイントを獲得しました  貢献ポイント: 2,070", After(output, "done"));
				// Four rows at Lv.1 now: the veteran has joined the three from registration.
				Assert.Contains("Lv.1\nLv.1\nLv.1\nLv.1\nレベル", After(output, "list"));
				Assert.Equal(1L, play.Query("select level from trn_character_stack where name = '山南 敬助'"));
				Assert.Equal(4L, play.Query("select skill_count_max from trn_character_stack where name = '山南 敬助'"));	// one more slot
				// The reset is counted once.
				Assert.Equal(1L, play.Query("select level_reset_cnt from trn_character_stack where name = '山南 敬助'"));
			}
		}

		#endregion

		#region 61-63 skills: the characters are listed 近藤, 沖田, 斎藤 (the party), then 原田

		[Fact]
		public void LearnGivesTheBaseAnEmptySlotTheMaterialsSkill()
		{
			using (Play play = new Play())
			{
				long coins = Join(play, true);
				// 斎藤's empty second slot takes an added skill; the only material outside the party
				// is the summoned character, whose first skill is picked.
				string output = play.Run(AtTemple("tap ChangeSubScene SkillChange", "tap CharacterCellButton#2.OnClick_CharacterButton",
					"tap SkillChangeSkillCellButton#1.OnClick_ButtonAdd", "tap CharacterCellButton#0.OnClick_CharacterButton",
					"tap SkillChangeSkillCellButton#0.OnClick_Button", "show", "tap OnClick_EnterButton", "tap SkillChangeDirectStage#0.Close", "show"));

				Assert.Contains("斎藤 一 Lv.1\n原田 左之助 Lv.1\n100%\n300\nなし\n突き", output);
				Assert.Contains("入魂は成功しました", output);
				// skill_2 now holds the learned skill's id, 2, and the next check shows the
				// material character used up.
				Assert.Equal(2L, Skill(play, "斎藤 一", 2));
				Assert.Null(play.Query("select id from trn_character_stack where name = '原田 左之助'"));
				// Learning costs 300 銭貨.
				Assert.Equal(coins - 300, Coins(play));
			}
		}

		[Fact]
		public void FusionTurnsTheBaseSkillIntoTheRecipesResult()
		{
			using (Play play = new Play())
			{
				long coins = Join(play, true);
				// Adding onto the leader's occupied first slot makes this a fusion rather than
				// learning; the material's first skill is fused with it.
				string output = play.Run(AtTemple("tap ChangeSubScene SkillChange", "tap CharacterCellButton#0.OnClick_CharacterButton",
					"tap SkillChangeSkillCellButton#0.OnClick_ButtonAdd", "tap CharacterCellButton#0.OnClick_CharacterButton",
					"tap SkillChangeSkillCellButton#0.OnClick_Button", "show", "tap OnClick_EnterButton", "tap SkillChangeDirectStage#0.Close", "show"));

				Assert.Contains("近藤 勇 Lv.1\n原田 左之助 Lv.1\n100%\n400\n斬撃\n敵単体に斬りかかる\n燕返し", output);
				Assert.Contains("昇魂は成功しました", output);
				// skill_1 now holds the recipe's result, id 5, and fusion costs 400.
				Assert.Equal(5L, Skill(play, "近藤 勇", 1));
				Assert.Equal(coins - 400, Coins(play));
			}
		}

		[Fact]
		public void ForgettingEmptiesTheBaseSkillsSlot()
		{
			using (Play play = new Play())
			{
				long coins = Join(play, true);
				// Delete on the leader's second slot; a material character is still picked before
				// the confirm panel.
				string output = play.Run(AtTemple("tap ChangeSubScene SkillChange", "tap CharacterCellButton#0.OnClick_CharacterButton",
					"tap SkillChangeSkillCellButton#1.OnClick_ButtonDelete", "tap CharacterCellButton#0.OnClick_CharacterButton", "show",
					"tap SkillChangeDeleteConfirmPanel#0.OnClick_EnterButton", "tap SkillChangeDirectStage#0.Close", "show"));

				Assert.Contains("近藤 勇 Lv.1\n原田 左之助 Lv.1\n100%\n150\n突き", output);
				Assert.Contains("亡魂は成功しました", output);
				// skill_2 is 0, the slot now empty, and forgetting costs 150.
				Assert.Equal(0L, Skill(play, "近藤 勇", 2));
				Assert.Equal(coins - 150, Coins(play));
			}
		}

		[Fact]
		public void OnlyCharactersOutsideThePartiesWithAFittingSkillAreOfferedAsMaterial()
		{
			using (Play play = new Play())
			{
				// Without a summon the three characters are all in the party, so no material can
				// be offered.
				Join(play);
				// learning with nobody outside the party
				string alone = play.Run(AtTemple("tap ChangeSubScene SkillChange", "tap CharacterCellButton#2.OnClick_CharacterButton",
					"tap SkillChangeSkillCellButton#1.OnClick_ButtonAdd", "tap CharacterCellButton#0.OnClick_CharacterButton"));
				Assert.Contains("no live CharacterCellButton#0 (0 live)", alone);
			}
			// A second Play, with its own server and data folder, starts the summoned case from
			// scratch.
			using (Play play = new Play())
			{
				Join(play, true);
				// 沖田's 三段突き fuses only with 居合, which 原田 lacks; learning from him is offered
				string fusion = play.Run(AtTemple("tap ChangeSubScene SkillChange", "tap CharacterCellButton#1.OnClick_CharacterButton",
					"tap SkillChangeSkillCellButton#0.OnClick_ButtonAdd", "tap CharacterCellButton#0.OnClick_CharacterButton",
					"tap SkillChangeMaterialCharacterSelectPanel#0.OnClick_ReturnButon", "tap SkillChangeSkillCellButton#1.OnClick_ButtonAdd",
					"tap CharacterCellButton#0.OnClick_CharacterButton", "show"));
				// The fusion attempt offers nobody; returning and adding to the empty second slot
				// instead offers the summoned character with 突き.
				Assert.Contains("no live CharacterCellButton#0 (0 live)", fusion);
				Assert.Contains("原田 左之助 Lv.1\n突き", fusion);
				// Nothing was consumed: four characters remain, three from registration and one
				// summoned.
				Assert.Equal(4L, Count(play, "trn_character_stack"));
			}
		}

		#endregion

		#region 64 farewell

		[Fact]
		public void FarewellReleasesTheChosenCharactersForCoinsAfterTheSecondWarning()
		{
			using (Play play = new Play())
			{
				long coins = Join(play);
				// Cells 0 and 1 are two party members; the first Yes answers the confirmation, the
				// second the party-member warning.
				string output = play.Run(AtTemple("tap ChangeSubScene Farewell",
					"tap CharacterCellButton#0.OnClick_CharacterButton", "tap CharacterCellButton#1.OnClick_CharacterButton",
					"tap OnClick_Farewell", "show", Yes, "show", Yes, "show"));

				Assert.Contains("合計 銭貨 : 200 枚", output);
				Assert.Contains("部隊に編成中の志士", output);
				Assert.Contains("銭貨 : 200枚", output);
				// Only one character stays, and the balance rises by the total shown.
				Assert.Equal(1L, Count(play, "trn_character_stack"));
				Assert.Equal(coins + 200, Coins(play));
			}
		}

		[Fact]
		public void AutoFarewellPassesOverThePartyLeaderAndADeclinedQuestionChangesNothing()
		{
			using (Play play = new Play())
			{
				long coins = Join(play);
				// Auto picks the two who are not the leader; No drops the choice.
				string output = play.Run(AtTemple("tap ChangeSubScene Farewell", "tap OnClick_AutoFarewellButton", "show", No, "show"));

				Assert.Contains("C　　斎藤 一 Lv.1 C　　沖田 総司 Lv.1 </size>", output);
				Assert.DoesNotContain("近藤 勇", output);
				Assert.Contains("所持数　3/50\nレア\n0\n", output);	// the choice is dropped: nothing to pay
				Assert.Equal(3L, Count(play, "trn_character_stack"));
				// Nothing changed: all three characters and the balance stay.
				Assert.Equal(coins, Coins(play));
			}
		}

		[Fact]
		public void TheSecondWarningNamesARareCharacterOutsideTheParties()
		{
			using (Play play = new Play())
			{
				long coins = Join(play, true);
				// Cell 3 is the summoned R character, fourth in the list after the party's three.
				string output = play.Run(AtTemple("tap ChangeSubScene Farewell", "tap CharacterCellButton#3.OnClick_CharacterButton",
					"tap OnClick_Farewell", "show", Yes, "show", Yes, "show"));

				Assert.Contains("R　　原田 左之助 Lv.1 </size>", output);
				Assert.Contains("旅立ちする志士の中に  <color=yellow>レア R 以上の志士 </color> が含まれています", output);
				// He is in no party, so only the rarity warning comes.
				Assert.DoesNotContain("部隊に編成中の志士", output);
				Assert.Null(play.Query("select id from trn_character_stack where name = '原田 左之助'"));
				Assert.Equal(coins + 300, Coins(play));	// mst_character 106 sale_amount
			}
		}

		#endregion

		#region 65-66 practice

		[Fact]
		public void PracticeHostOpensARoomWhoseNumberTheShareLinkCarries()
		{
			using (Play play = new Play())
			{
				Join(play);
				// Host opens a room, the share button prints the URL the game would open, and
				// coming back to Practice shows the room again.
				string output = play.Run(AtTemple("tap ChangeSubScene Practice", "show", "tap OnClick_HostButton", "show",
					"tap OnClick_TweetButton", "tap OnClick_Close", "tap TopPanel#0.OnClick_ReturnButton", "tap ChangeSubScene Practice", "show"));

				string room = output.Split('\n').First(l => l.StartsWith("部屋番号 ")).Substring("部屋番号 ".Length).Trim();
				Assert.Contains("3/3 回\n――\n――", output);	// no room yet
				Assert.Contains("稽古部屋設置完了", output);
				// The share text carries the room in brackets, URL-escaped the same way.
				Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString("部屋番号【" + room + "】"), output);
				Assert.Equal(2, output.Split("3/3 回\n" + room + "\n").Length - 1);	// shown once hosted, and again on coming back
				Assert.Contains("3/3 回\n" + room + "\n00:59:5", output);	// the 60-minute room counts down in Japan time, whatever the machine's zone
			}
		}

		[Fact]
		public void PracticeGuestFightsAnEqualLeaderEvenlyAndIsRewarded()
		{
			using (Play play = new Play())
			{
				Join(play);
				// The first player hosts a room, which the second will join.
				play.Run(AtTemple("tap ChangeSubScene Practice", "tap OnClick_HostButton"));
				// a second player on the same server (the first one's saved data gone), led by an equal 近藤 勇: the guest
				// sends no level, the server takes its leader's
				foreach (string file in Directory.GetFiles(play.DataPath)) File.Delete(file);
				long coins = Join(play);
				// The guest list's first cell is the other player's room, and Exec starts the
				// fight.
				string output = play.Run(AtTemple("tap ChangeSubScene Practice", "tap OnClick_GuestButton", "show",
					"tap UserCellButton#0.OnClick_Cell", "tap OnClick_ExecButton", "tap PracticeDirectStage#0.AnimationEnd", "show"));

				Assert.Contains("芹沢 鴨", output);	// the data file's rooms listed after the other player's
				Assert.Contains("無名の侍さんに乱稽古を挑み 勝利しました  報酬を受け取りました  銭貨 300枚", output);
				Assert.Equal(coins + 300, Coins(play));
			}
		}

		[Fact]
		public void PracticeRefusesAnUnknownRoomAndEndsTheDayAfterThreeFights()
		{
			using (Play play = new Play())
			{
				long coins = Join(play);
				// One fight: pick the first room, fight, end the animation, close the result.
				string[] fight = { "tap UserCellButton#0.OnClick_Cell", "tap OnClick_ExecButton", "tap PracticeDirectStage#0.AnimationEnd", "tap OnClick_Close" };
				// Searching room 99999 finds nothing; reset and return clear the search before the
				// guest list is opened again for the three fights.
				string output = play.Run(AtTemple(new[] { "tap ChangeSubScene Practice", "tap OnClick_GuestButton",
					"type inputField 99999", "tap OnClick_SearchButton", "show", "tap OnClick_Close", "tap SearchPanel#0.OnClick_ResetButton",
					"tap SearchPanel#0.OnClick_ReturnButton", "tap OnClick_GuestButton" }
					.Concat(fight).Concat(fight).Concat(fight).Concat(new[] { "show" }).ToArray()));

				Assert.Contains("部屋が見つかりません", output);
				// After three fights the day's count reads 0 of 3.
				Assert.Contains("0/3 回", output);
				Assert.Equal(coins + 300, Coins(play));
			}
		}

		#endregion
	}
}
