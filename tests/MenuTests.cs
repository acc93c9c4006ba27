/*
 * Plays the menu screens end to end, each test sending a Play session a script of taps, typed
 * values, waits and "show" dumps of the screen. Mark lines cut the output into slices that After
 * returns, and each slice stops before the next mark: Job71's "closed" slice lacks the soul id
 * that "again", shown just after it, contains. Checks cover the shown text, the game database
 * through play.Query and the saved PlayerPrefs.json. Many tests call Run twice on one Play, first
 * as a new player and then LoggedIn, so they also check what a later run keeps.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>The mailbox, the encyclopedia, options and settings, the review, the menu bar, the navigator and sorting
	/// (shared/JOBS.md 67-77), played from Title against the game-server stand-in.</summary>
	public class MenuTests
	{
		/// <summary>How many live behaviours of the class there are (the player names the count when the index is past it).</summary>
		static string Count(string className)
		{
			// Taps a member "___" on the instance at index 99, which works as a count only while
			// fewer than 100 of the class are live: the tap then fails and the player prints "no
			// live Name#99 (n live)", which Live reads back.
			return "tap " + className + "#99.___";
		}

		static string Live(string output, string className)
		{
			// The class name goes into the pattern as it stands, which suits the plain identifiers
			// passed here. Example: "no live Button#99 (12 live)" yields group 1 = "12".
			Match m = Regex.Match(output, "no live " + className + "#99 \\((\\d+) live\\)");
			// Fails with a message naming the class when no count line was printed, for example
			// when the script left out its Count line.
			Assert.True(m.Success, "no count of " + className);
			// Returned as text: callers compare it with a literal such as "3" or run int.Parse on
			// it to do arithmetic.
			return m.Groups[1].Value;
		}

		static string Prefs(Play play)
		{
			// Reads the whole file from the session's data path. Callers match fragments such as
			// "volume_bgm":0.2 as substrings, so those checks depend on the exact spacing of the
			// saved JSON.
			return File.ReadAllText(Path.Combine(play.DataPath, "PlayerPrefs.json"));
		}

		#region 67 messages and gifts

		[Fact]
		public void Job67_PresentBoxReceivesAGiftAndPagesOn()
		{
			using (Play play = new Play())
			{
				// Close dismisses the "received" dialog before NextMessageList pages on. Each Mark
				// comes just before the "show" whose dump it labels.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Present", Mark("list"), "show",
					"tap PresentCellButton#0.OnClick", Mark("detail"), "show",
					"tap PresentDetailPanel#0.OnClick_YesButton", Mark("received"), "show",
					Close, "tap NextMessageList", Mark("next"), "show"));

				string list = After(output, "list");	// the first page: the two newest, two not taken
				Assert.Contains("累計ログイン1日目の報酬", list);
				Assert.Contains("お知らせ", list);
				Assert.DoesNotContain("入隊祝い", list);
				Assert.Contains("<color=#FFFFFF>2</color>/100", list);
				string detail = After(output, "detail");
				Assert.Contains("ログインありがとうございます。", detail);
				Assert.Contains("銭貨×500", detail);
				string received = After(output, "received");
				Assert.Contains("贈物を受け取りました", received);
				Assert.Contains("     3,500", received);	// the menu bar's 銭貨
				string next = After(output, "next");	// reloaded, then the second page: the welcome gift
				Assert.Contains("入隊祝い", next);
				Assert.Contains("<color=#FFFFFF>2</color>/100", next);	// the unread notice and the welcome gift
				// Convert.ToInt64 takes whatever numeric type Query returns. 3,500 is the 3,000 銭貨
				// a new player holds (Job75's quest slice) plus the 500 of the login bonus.
				Assert.Equal(3500L, Convert.ToInt64(play.Query("select game_coin from trn_player")));
			}
		}

		[Fact]
		public void Present_BulkTakesEveryGiftListed()
		{
			using (Play play = new Play())
			{
				// Paging once before the bulk button loads both pages, so the bulk takes the gifts
				// from both of them.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Present", "tap NextMessageList",
					"tap OnClick_BulkButton", Yes, Mark("bulk"), "show"));

				string bulk = After(output, "bulk");
				Assert.Contains("贈物を受け取りました", bulk);
				Assert.Contains("銭貨 500枚", bulk);	// the login bonus, on the first page
				Assert.Contains("打刀", bulk);	// the welcome gift, on the second
				Assert.Equal(3500L, Convert.ToInt64(play.Query("select game_coin from trn_player")));
				// sum(count) adds units across every item stack rather than counting rows, so the
				// welcome gift's items all count toward the 5.
				Assert.Equal(5L, Convert.ToInt64(play.Query("select sum(count) from trn_item_stack")));
			}
		}

		[Fact]
		public void Present_AnEmptyLastPageKeepsTheListAndItsCount()
		{
			using (Play play = new Play())
			{
				// Four NextMessageList taps run past the last page, so the slice shows what an
				// empty page leaves behind.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Present",
					"tap NextMessageList", "tap NextMessageList", "tap NextMessageList", "tap NextMessageList", Mark("end"), "show"));

				string end = After(output, "end");
				// Exactly one 入隊祝い shows that the empty pages neither cleared the list nor
				// appended it again.
				Assert.Single(Regex.Matches(end, "入隊祝い"));
				Assert.Contains("<color=#FFFFFF>3</color>/100", end);	// the empty page leaves the count
			}
		}

		[Fact]
		public void Present_ATakenGiftCannotBeTakenAgainAndAReadMessageCountsOnce()
		{
			using (Play play = new Play())
			{
				// Cell #1 is the notice, opened and closed twice. Cell #0 is the gift, taken once
				// and then tapped again after the list reloads.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Present",
					"tap PresentCellButton#1.OnClick", "tap PresentDetailPanel#0.OnClick_CloseButton", Mark("read"), "show",
					"tap PresentCellButton#1.OnClick", "tap PresentDetailPanel#0.OnClick_CloseButton", Mark("again"), "show",
					"tap PresentCellButton#0.OnClick", "tap PresentDetailPanel#0.OnClick_YesButton", Close,
					"tap PresentCellButton#0.OnClick", "tap PresentDetailPanel#0.OnClick_YesButton", Mark("taken"), "show"));	// taken ones list last: the only gift, reloaded

				Assert.Contains("<color=#FFFFFF>1</color>/100", After(output, "read"));	// the notice, read
				Assert.Contains("<color=#FFFFFF>1</color>/100", After(output, "again"));	// read again: no change
				string taken = After(output, "taken");	// the taken gift's Yes is locked: nothing posted, so no server refusal
				Assert.DoesNotContain("受け取れる贈物がありません", taken);
				Assert.Contains("     3,500", taken);
				// 3,500 rather than 4,000 means the 500 was granted once.
				Assert.Equal(3500L, Convert.ToInt64(play.Query("select game_coin from trn_player")));
			}
		}

		#endregion

		#region 68 encyclopedia

		[Fact]
		public void Job68_EncyclopediaShowsOwnedCharactersTheirDetailAndSkills()
		{
			using (Play play = new Play())
			{
				// The Count line comes after the "owned" show, but Live searches the whole output,
				// so its position in the script does not matter.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene CharacterBook", Mark("owned"), "show",
					Count("CharacterBookCellButton"), "tap OnClick_CellButton 0", Mark("detail"), "show"));

				Assert.Contains("◆志士図鑑", After(output, "owned"));
				Assert.Contains("入手済", After(output, "owned"));
				Assert.Equal("3", Live(output, "CharacterBookCellButton"));	// the three first characters of trn_character_book
				string detail = After(output, "detail");
				Assert.Contains("近藤 勇", detail);
				Assert.Contains("読み名：こんどう いさみ", detail);
				Assert.Contains("斬撃", detail);	// mst_character 101's skills 1, 2
				Assert.Contains("突き", detail);
			}
		}

		[Fact]
		public void CharacterBook_AllShowsUnknownCharactersWithoutDetailAndTheChoiceIsKept()
		{
			using (Play play = new Play())
			{
				// OnChange_Display switches to the full list. Cell 7 is the last of the eight, one
				// the new player does not own.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene CharacterBook", "tap OnChange_Display",
					Count("CharacterBookCellButton"), "tap OnClick_CellButton 7", Mark("unknown"), "show"));
				Assert.Equal("8", Live(output, "CharacterBookCellButton"));	// every mst_character
				Assert.Contains("全て", After(output, "unknown"));
				Assert.DoesNotContain("山南 敬助", After(output, "unknown"));	// not owned: no detail

				// A fresh LoggedIn run on the same player: 全て still showing proves the display
				// choice was saved.
				output = play.Run(Lines(LoggedIn, "tap ChangeSubScene CharacterBook", Mark("again"), "show"));
				Assert.Contains("全て", After(output, "again"));
			}
		}

		#endregion

		#region 69 options, 70 transfer password, 71 names

		[Fact]
		public void Job69_OptionOpensHelpTermsAndRatesInTheWebViewAndItsScenes()
		{
			using (Play play = new Play())
			{
				// Each help, terms and rates button logs a WebView line. The run then returns from
				// Setting and opens CharacterBook to show that navigation from Option still works.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Option",
					"tap OnClick_HelpButton", "tap OnClick_AgreementButton", "tap OnClick_PercentageButton",
					"tap ChangeSubScene Setting", Mark("setting"), "show", "tap OnClick_ReturnButton", "tap ChangeSubScene CharacterBook", Mark("book"), "show"));

				// Checked against the whole output, because the WebView lines fall before any
				// mark.
				Assert.Contains("WebView: http://web.app.example/site/ingame/help", output);
				Assert.Contains("WebView: http://web.app.example/site/ingame/agreement", output);
				Assert.Contains("WebView: http://web.app.example/site/ingame/percentage", output);
				Assert.Contains("◆各種設定", After(output, "setting"));
				Assert.Contains("◆志士図鑑", After(output, "book"));
			}
		}

		[Fact]
		public void Job70_TransferPasswordIsIssuedShownAndCopied()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Option",
					ChangeOverButton, "tap OnClick_Yes", Mark("issued"), "show",
					"tap OnClick_CopyButton", Mark("copied"), "show"));
				// The newlines in the pattern require the password to stand on its own line: ten
				// characters from A to Z and 2 to 9.
				Assert.Matches(new Regex("\n[A-Z2-9]{10}\n"), After(output, "issued"));
				Assert.Contains("引き継ぎIDをコピーしました", After(output, "copied"));

				// ChangeOverButton is tapped twice in this run: after the No closes the panel, the
				// same button must open it again.
				output = play.Run(Lines(LoggedIn, "tap ChangeSubScene Option", ChangeOverButton, "tap OnClick_No", Mark("no"), "show",
					ChangeOverButton, "tap OnClick_Yes", Mark("again"), "show"));
				Assert.DoesNotMatch(new Regex("\n[A-Z2-9]{10}\n"), After(output, "no"));	// No issues nothing
				Assert.Matches(new Regex("\n[A-Z2-9]{10}\n"), After(output, "again"));	// the button opens the closed panel again
			}
		}

		[Fact]
		public void Job71_RenamesTheHeroAndTheClan()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Option", PlayerInfoButton, Mark("info"), "show",
					"tap OnClick_EditNameButton", "type NameInputField 土方歳三", "tap OnClick_ChangeName", Mark("name"), "show", Close,
					"tap OnClick_EditClanNameButton", "type ClanNameInputField 試衛館", "tap OnClick_ChangeClan", Mark("clan"), "show", Close,
					"tap PlayerInfo#0.OnClick_ReturnButton", Mark("closed"), "show", PlayerInfoButton, Mark("again"), "show"));

				Assert.Contains("100001", After(output, "info"));	// the soul id
				Assert.DoesNotContain("100001", After(output, "closed"));
				Assert.Contains("100001", After(output, "again"));	// the button opens the closed panel again
				Assert.Contains("局長の名前を変更しました", After(output, "name"));
				// TrimStart drops the blank lines ahead of the menu bar, so the new name must be
				// the slice's first text.
				Assert.StartsWith("土方歳三\n", After(output, "name").TrimStart());	// the menu bar's name first
				Assert.Contains("組織名を変更しました", After(output, "clan"));
				Assert.Contains("試衛館", After(output, "clan"));
			}
		}

		[Theory]
		[InlineData("新選組_", "使用できない文字が含まれています", false)]	// the client's own check: nothing posted
		[InlineData("無所属", null, false)]	// unchanged: nothing posted, nothing said
		[InlineData("京都守護職御預新選組", "組織名を変更しました", false)]	// ten letters: the longest name the server takes
		[InlineData("京都守護職御預新選組隊", "一門名が長すぎます", true)]	// the server's check
		public void Rename_ChecksTheNameBeforeAndAfterPosting(string clan, string message, bool serverError)
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Option", PlayerInfoButton,
					"tap OnClick_EditClanNameButton", "type ClanNameInputField " + clan, "tap OnClick_ChangeClan", Mark("done"), "show"));

				string done = After(output, "done");
				if (message != null) Assert.Contains(message, done);
				else Assert.DoesNotContain("変更しました", done);
				// Only the eleven-letter name reaches the server and is refused there. The other
				// cases never show a server error.
				Assert.Equal(serverError, done.Contains("サーバーエラー"));
				// The database takes the new name only in the accepted case. Otherwise it keeps
				// the default 無所属, which the menu bar also shows in Job75.
				Assert.Equal(message == "組織名を変更しました" ? clan : "無所属", play.Query("select clan_name from trn_player"));
			}
		}

		#endregion

		#region 72 settings, 73 force return

		[Fact]
		public void Job72_SettingsAreKeptAndResetToDefaults()
		{
			using (Play play = new Play())
			{
				// Typing into the slider does not call its handler, so OnValueChange_BGMVolume is
				// tapped explicitly before the pointer-up. The two clicks on EventTrigger #3 and
				// #4 switch those two toggles off.
				play.Run(Lines(NewPlayer, "tap ChangeSubScene Setting", "type bgmSlider 0.2", "tap OnValueChange_BGMVolume",
					"tap EventTrigger#0.OnPointerUp", "tap EventTrigger#3.OnPointerClick", "tap EventTrigger#4.OnPointerClick"));
				Assert.Contains("\"volume_bgm\":0.2", Prefs(play));

				string output = play.Run(Lines(LoggedIn, "tap ChangeSubScene Setting", Mark("kept"), "show",
					"tap OnClick_ResetSettingButton", Mark("reset"), "show"));
				// The three lines after the size tag read 入 切 切 after the two clicks. After the
				// reset all three read 入 again, and the prefs show volume 0.5 and shake 1.
				Assert.Contains("</size>\n入\n切\n切\n", After(output, "kept"));	// notification, failed-battle log, shake
				Assert.Contains("</size>\n入\n入\n入\n", After(output, "reset"));
				Assert.Contains("\"volume_bgm\":0.5", Prefs(play));
				Assert.Contains("\"device_shake\":1", Prefs(play));
			}
		}

		/// <summary>
		/// Sends the first party out from the first normal dungeon. The final wait lets time pass
		/// after the sortie animation ends.
		/// </summary>
		static readonly string[] Sortie =
		{
			"tap OnClick_SortieButton", "tap BattleFieldNormalDungeonSeriesButton#0.OnPointerClick", "tap OnClick_DungeonButton 0",
			"tap BattleFieldMapCheckDungeonPanel#0.OnClick_SortieButton", "tap AnimationEnd", "wait 1.1",
		};

		[Fact]
		public void Job73_ForceReturnBringsEveryPartyHomeAfterTheWarning()
		{
			using (Play play = new Play())
			{
				play.Run(Lines(NewPlayer, Sortie));
				long party = Convert.ToInt64(play.Query("select min(id) from trn_party"));
				Assert.NotEqual(1L, Convert.ToInt64(play.Query("select status from trn_party where id=" + party)));
				// The sortie writes one local dungeon log, and the force return must clear it.
				Assert.Equal(1L, Convert.ToInt64(play.Query("select count(*) from local_dungeon_logs")));

				play.Run(Lines(LoggedIn, "tap ChangeSubScene Setting", "tap OnClick_ForceReturnButton", "tap Button#1.OnPointerClick"));
				Assert.NotEqual(1L, Convert.ToInt64(play.Query("select status from trn_party where id=" + party)));	// No: still out

				string output = play.Run(Lines(LoggedIn, "tap ChangeSubScene Setting",
					"tap OnClick_ForceReturnButton", Mark("warning"), "show", Yes, Mark("done"), "show"));
				Assert.Contains("本当に部隊の強制帰還を行いますか？", After(output, "warning"));
				Assert.Contains("全部隊を強制帰還しました", After(output, "done"));
				Assert.Equal(0L, Convert.ToInt64(play.Query("select count(*) from trn_party where status<>1")));
				Assert.Equal(0L, Convert.ToInt64(play.Query("select count(*) from local_dungeon_logs")));
			}
		}

		#endregion

		#region 74 review

		[Fact]
		public void Job74_FiveStarsRegisterTheReviewAndLeadToTheStore()
		{
			using (Play play = new Play())
			{
				// Star index 4 is the fifth star, since indexes start at 0. Opening the present
				// box afterwards checks that the reward arrived.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Option", "tap OnClick_ReviewButton", Mark("asked"), "show",
					"tap OnClick_StarButton 4", "tap ReviewDialog#0.OnClick_ReviewButton", Mark("rated"), "show", "tap OnClick_StoreButton",
					"tap ChangeSubScene Present", Mark("box"), "show"));

				Assert.Contains("このゲームを評価してください", After(output, "asked"));
				Assert.Contains("ストアでもぜひ評価をお願いします", After(output, "rated"));
				Assert.Contains("OpenURL: http://web.app.example/store/", output);
				Assert.Contains("ご評価のお礼", After(output, "box"));	// the serial's reward
				Assert.Contains("\"register_flag\":2", Prefs(play));
			}
		}

		[Fact]
		public void Review_LessThanFiveStarsRegistersNothingAndARegisteredReviewShowsItsButton()
		{
			using (Play play = new Play())
			{
				// Counts the live Buttons before the first review, so the later count can show
				// exactly one added button.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Option", Count("Button"),
					"tap OnClick_ReviewButton", "tap OnClick_StarButton 3", "tap ReviewDialog#0.OnClick_ReviewButton", Mark("four"), "show",
					"tap ChangeSubScene Present", Mark("box"), "show"));
				string before = Live(output, "Button");
				Assert.Contains("ご評価ありがとうございました", After(output, "four"));
				Assert.DoesNotContain("ご評価のお礼", After(output, "box"));	// four stars: not registered

				// The middle run gives five stars and registers the review. The third run then
				// counts the buttons and rates again.
				play.Run(Lines(LoggedIn, "tap ChangeSubScene Option", "tap OnClick_ReviewButton", "tap OnClick_StarButton 4",
					"tap ReviewDialog#0.OnClick_ReviewButton"));
				output = play.Run(Lines(LoggedIn, "tap ChangeSubScene Option", Count("Button"),
					"tap OnClick_ReviewButton", "tap OnClick_StarButton 4", "tap ReviewDialog#0.OnClick_ReviewButton", Mark("again"), "show"));
				// One Button more than before: the review button, which Option shows once a review
				// is registered.
				Assert.Equal(int.Parse(before) + 1, int.Parse(Live(output, "Button")));	// the review button, once registered
				Assert.Contains("ストアでもぜひ評価をお願いします", After(output, "again"));
			}
		}

		#endregion

		#region 75 menu bar

		[Fact]
		public void Job75_MenuBarMovesBetweenScreensAndKeepsTheBalancesCurrent()
		{
			using (Play play = new Play())
			{
				// The quest slice is taken before the gift is received, and the temple slice after
				// it, so the balance goes from 3,000 to 3,500.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Quest", Mark("quest"), "show",
					"tap ChangeSubScene Shop", Mark("shop"), "show", "tap ChangeSubScene Option",
					"tap ChangeSubScene Present", "tap PresentCellButton#0.OnClick", "tap PresentDetailPanel#0.OnClick_YesButton", Close,
					"tap ChangeSubScene Temple", Mark("temple"), "show"));

				Assert.Contains("     3,000", After(output, "quest"));
				Assert.Contains("職人町", After(output, "shop"));
				string temple = After(output, "temple");
				Assert.StartsWith("無名の侍\n無所属\n     3,500\n   500\n    100\n", temple.TrimStart());	// name, clan, 銭貨, 銀貨, 金貨
			}
		}

		#endregion

		#region 76 navigator

		[Fact]
		public void Job76_NavigatorSpeaksByItsConditionsAndCountsWhatWasRead()
		{
			using (Play play = new Play())
			{
				// Shop is opened, left for Temple and opened again, so the second visit shows
				// which lines can repeat. Tapping the balloon then asks for another line.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Shop", Mark("first"), "show",
					"tap ChangeSubScene Temple", "tap ChangeSubScene Shop", Mark("second"), "show",
					"tap OnClickFukidashi", Mark("tapped"), "show"));

				Assert.Contains("いらっしゃいませ、無名の侍様。初めてのお越しですね", After(output, "first"));	// priority 2, read once at most
				string second = After(output, "second");
				Assert.DoesNotContain("初めてのお越しですね", second);
				Assert.Matches("お梅\n(装備を整えましょう|刀の手入れを忘れずに)\n", second);
				Assert.Matches("お梅\n(装備を整えましょう|刀の手入れを忘れずに|いらっしゃいませ、無名の侍様。初めてのお越しですね)\n", After(output, "tapped"));
				// recorder_count stays at 1, so a line read once is counted once even though the
				// balloon was tapped.
				Assert.Equal(1L, Convert.ToInt64(play.Query("select recorder_count from local_navigator_talk where id=12")));
				Assert.Equal(1L, Convert.ToInt64(play.Query("select recorder_count from local_navigator_talk where id=3")));	// the temple's line
			}
		}

		#endregion

		#region 77 sorting

		[Fact]
		public void Job77_SortDialogSortsTheListAndTheChoiceIsKeptPerList()
		{
			using (Play play = new Play())
			{
				// Picks sort button #5 and order -1 (high first), then decides. The list then
				// orders 撃剣 14, 13, 12, and the prefs keep the order for this list only.
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene Farewell", "tap OnClick_SortOpenButton", Mark("dialog"), "show",
					"tap SortButton#5.OnClickSortButton", "tap OnClick_OrderButton -1", "tap OnClick_DecideButton", Mark("sorted"), "show"));
				Assert.Contains("レベル\n入手\n体力\n撃剣\n", After(output, "dialog"));
				Assert.Contains("\n14\n13\n12\n所持数　3/50\n撃剣\n", After(output, "sorted"));	// 撃剣 (str) of 沖田, 斎藤, 近藤, high first
				Assert.Contains("\"sort_chara_farewell_order\":-1", Prefs(play));

				output = play.Run(Lines(LoggedIn, "tap ChangeSubScene Farewell", Mark("kept"), "show",
					"tap OnClick_SortOpenButton", "tap SortButton#1.OnClickSortButton", "tap OnClick_OrderButton 1", "tap OnClick_Close", Mark("cancelled"), "show",
					"tap ChangeSubScene Treatment", Mark("other"), "show"));
				Assert.Contains("\n14\n13\n12\n所持数　3/50\n撃剣\n", After(output, "kept"));
				Assert.Contains("\n14\n13\n12\n所持数　3/50\n撃剣\n", After(output, "cancelled"));	// 戻る keeps the choice
				Assert.DoesNotContain("撃剣", After(output, "other"));	// another list keeps its own
			}
		}

		#endregion
	}
}
