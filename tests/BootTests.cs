/*
 * Plays the boot and account flows from Title, one Play per test. It checks the text shown between
 * marks, which screens are live, the local database, and the saved PlayerPrefs.json. Screens are
 * told apart by probes: tapping ___probe on ClassName#0 prints that the object has no such method,
 * and IsLive reads that line as a sign the screen is live. Shown cuts the output between two marks
 * so an assertion sees one step's screen. Many tests run FirstRun first, then edit files or rows
 * directly to set up the case the next run meets.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>Boot and account (shared/JOBS.md 1-15): Title, terms, tutorial, register, login, Loading, Start and the
	/// login bonus, played from Title against the game-server stand-in.</summary>
	public class BootTests
	{
		/// <summary>
		/// Taps the second Button, the refusing side of the yes/no question as the sync test uses
		/// it, paired with Yes.
		/// </summary>
		const string No = "tap Button#1.OnPointerClick";

		/// <summary>The first run: terms, slides skipped, the prefilled player registered, back at Title.</summary>
		static readonly string[] FirstRun =
		{
			"tap OnClick_StartButton", "tap OnClick_TermsYes", "tap OnClick_Skip", "tap OnClick_RegisterButton",
			"tap OnClick_RegisterYesButton", "tap OnClick_End",
		};

		/// <summary>What was printed before the mark, since the mark before it.</summary>
		static string Shown(string output, string name)
		{
			// Shown finds marks by the line each one leaves: this text, then the mark's name, then
			// a newline.
			string mark = "no live behaviour has a method ___";
			int end = output.IndexOf(mark + name + "\n", StringComparison.Ordinal);
			// A mark that never printed fails the test here, before Substring could be given −1.
			Assert.True(end >= 0, "mark " + name + " not reached");
			// Searching backward from end − 1 matches only a mark that ends before this one
			// starts, so this finds the previous mark. Math.Max keeps the index valid when this
			// mark opens the output.
			int start = output.LastIndexOf(mark, Math.Max(end - 1, 0), StringComparison.Ordinal);
			// The cut begins after the previous mark's line, or at 0 when there is none. For
			// "…___a", X, Y, "…___b" on successive lines, Shown(output, "b") returns the X and Y
			// lines.
			start = start < 0 ? 0 : output.IndexOf('\n', start) + 1;
			return output.Substring(start, end - start);
		}

		/// <summary>A line that tells whether a behaviour of that class is live (the screen that is open).</summary>
		static string Probe(string className)
		{
			return "tap " + className + "#0.___probe";
		}

		static bool IsLive(string output, string className)
		{
			// Any part of the text counts, so pass a Shown slice when the same screen may have
			// been live earlier in the run.
			return output.Contains(className + "#0 has no method ___probe");
		}

		static long Count(Play play, string sql)
		{
			return Convert.ToInt64(play.Query(sql));
		}

		static string Prefs(Play play)
		{
			// The preferences are read as raw JSON text, so checks match fragments such as
			// "login_id":" rather than parsed values.
			return File.ReadAllText(Path.Combine(play.DataPath, "PlayerPrefs.json"));
		}

		#region 1 server addresses, 8 support and site

		[Fact]
		public void TitleResolvesTheServerAddressesBeforeAnyLink()
		{
			using (Play play = new Play())
			{
				// Both links are tapped on a fresh Title, before any player is registered.
				string output = play.Run("tap OnClick_SiteButton", "tap OnClick_ContactButton");

				// accessurl/get named the site under the server's host: both links lead there
				Assert.Contains("OpenURL: http://web.app.example/site/\n", output);
				Assert.Contains("WebView: http://web.app.example/site/ingame/support\n", output);
			}
		}

		[Fact]
		public void ContactPageMailLinkCarriesThePlayer()
		{
			using (Play play = new Play())
			{
				play.Run(FirstRun);
				// Registering first gives the mail body a player. The two CallFromJS lines act as
				// the page sending its mail(...) and link(...) messages.
				string output = play.Run("tap OnClick_ContactButton", "tap WebViewObject#0.CallFromJS mail(support@example.jp)",
					"tap WebViewObject#0.CallFromJS link(http://example.jp/faq)");

				// Single fails unless exactly one mailto line was printed. The body is
				// percent-encoded, so it is unescaped before its fields are checked.
				string mail = output.Split('\n').Single(l => l.StartsWith("OpenURL: mailto:support@example.jp?subject="));
				string body = Uri.UnescapeDataString(mail);
				Assert.Contains("名前 : 無名の侍", body);
				Assert.Contains("組織 : 無所属", body);
				Assert.Contains("ソウルID : " + play.Query("select soul_id from trn_player"), body);
				Assert.Contains("OpenURL: http://example.jp/faq\n", output);
			}
		}

		#endregion

		#region 3 terms, 9 tutorial slides, 10 register

		[Fact]
		public void FirstStartAsksForTheTermsThenShowsTheSlides()
		{
			using (Play play = new Play())
			{
				// Declining the terms is followed by a probe that must find no tutorial slides.
				// Accepting is probed again under its own mark, so each probe is read on its own
				// slice.
				string output = play.Run("tap OnClick_StartButton", "tap OnClick_OpenTerms", "tap OnClick_No",
					Probe("TutorialSlideScene"), Mark("declined"),
					"tap OnClick_StartButton", "tap OnClick_TermsYes", Probe("TutorialSlideScene"), Mark("accepted"));

				Assert.Contains("WebView: http://web.app.example/site/ingame/agreement\n", output);
				Assert.False(IsLive(Shown(output, "declined"), "TutorialSlideScene"));
				Assert.True(IsLive(Shown(output, "accepted"), "TutorialSlideScene"));
				// With the terms declined and accepted but no registration yet, no login_id has
				// been saved.
				Assert.DoesNotContain("login_id", Prefs(play));
			}
		}

		[Theory]
		[InlineData("tap OnClick_Skip")]
		[InlineData("tap OnClick_Next;tap OnClick_Next")]
		public void TutorialSlidesGoOnToRegistration(string slides)
		{
			using (Play play = new Play())
			{
				// The slides are either skipped or stepped through with two Next taps. Both ways
				// must end on the registration screen showing the prefilled name and clan.
				string output = play.Run(Lines("tap OnClick_StartButton", "tap OnClick_TermsYes", slides.Split(';'),
					Probe("TutorialScene"), "show", Mark("end")));

				Assert.True(IsLive(output, "TutorialScene"));
				Assert.Contains("無名の侍\n無所属\n", output);
				Assert.Contains("\"beginner_hint_progress\":1", Prefs(play));
			}
		}

		[Fact]
		public void RegisterWritesTheNewPlayerAndItsParties()
		{
			using (Play play = new Play())
			{
				// The form is filled in and Register shows the confirmation. Yes sends it, and End
				// returns to Title.
				string output = play.Run("tap OnClick_StartButton", "tap OnClick_TermsYes", "tap OnClick_Skip",
					"type NameIuputField 土方", "type ClanNameInputField 新選組", "type BirthYearInputField 1990",
					"type BirthMonthInputField 4", "type BirthDayInputField 1", "tap OnClick_RegisterButton", "show", Mark("confirm"),
					"tap OnClick_RegisterYesButton", "tap OnClick_End", Probe("TitleScene"), Mark("end"));

				Assert.Contains("土方\n新選組\n4月1日\n", Shown(output, "confirm"));
				Assert.True(IsLive(output, "TitleScene"));
				Assert.Equal("土方", play.Query("select name from trn_player"));
				Assert.Equal("新選組", play.Query("select clan_name from trn_player"));
				Assert.Equal("1990-04-01", play.Query("select birthday from trn_player"));
				// Registration creates 10 parties and 3 characters, and all 3 characters are
				// placed in party slots.
				Assert.Equal(10L, Count(play, "select count(*) from trn_party"));
				Assert.Equal(3L, Count(play, "select count(*) from trn_character_stack"));
				Assert.Equal(3L, Count(play, "select count(*) from local_party_members where character_stack_id <> 0"));
				Assert.Contains("\"login_id\":\"", Prefs(play));
			}
		}

		/// <summary>
		/// The cases are an empty name, an underscore in the clan name, and 30 February. Each is
		/// refused on the screen with its own message, so no request goes out and no login_id is
		/// saved.
		/// </summary>
		[Theory]
		[InlineData("", "新選組", "1990", "4", "1", "入力された文字は不正です")]
		[InlineData("土方", "新_選組", "1990", "4", "1", "使用できない文字が含まれています 再度入力を行ってください")]
		[InlineData("土方", "新選組", "1990", "2", "30", "入力した誕生日が不正です")]
		public void RegisterRefusesBadInputBeforeSending(string name, string clan, string year, string month, string day, string message)
		{
			using (Play play = new Play())
			{
				string output = play.Run("tap OnClick_StartButton", "tap OnClick_TermsYes", "tap OnClick_Skip",
					"type NameIuputField " + name, "type ClanNameInputField " + clan, "type BirthYearInputField " + year,
					"type BirthMonthInputField " + month, "type BirthDayInputField " + day, "tap OnClick_RegisterButton",
					"show", Mark("end"));

				Assert.Contains(message + "\n", Shown(output, "end"));
				Assert.DoesNotContain("login_id", Prefs(play));
			}
		}

		[Fact]
		public void RegisterNameTheServerRefusesKeepsThePlayerUnregistered()
		{
			using (Play play = new Play())
			{
				// a comma passes the screen's check; the server refuses it
				string output = play.Run("tap OnClick_StartButton", "tap OnClick_TermsYes", "tap OnClick_Skip",
					"type NameIuputField 土方,歳三", "tap OnClick_RegisterButton", "tap OnClick_RegisterYesButton", "show", Mark("end"));

				Assert.Contains("サーバーエラー\n使用できない文字が含まれています\n", output);
				Assert.DoesNotContain("login_id", Prefs(play));
			}
		}

		#endregion

		#region 2 login, 11 masters, 13 Start

		[Fact]
		public void FirstLoginDownloadsEveryMasterTable()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(FirstRun, "tap OnClick_StartButton", Probe("StartScene"), Mark("end")));

				Assert.True(IsLive(output, "StartScene"));
				// every table at the server's version, with its rows
				Assert.Equal(37L, Count(play, "select count(*) from mst_version where version = '1'"));
				Assert.Equal(1L, Count(play, "select count(*) from mst_dungeon where name = '江戸市中'"));
				Assert.NotEqual(0L, Count(play, "select count(*) from mst_dungeon_series"));
				Assert.NotEqual(0L, Count(play, "select count(*) from mst_character"));
				// With master_version saved as 1, the next login can skip the download, as the
				// next test checks.
				Assert.Contains("\"master_version\":\"1\"", Prefs(play));
			}
		}

		[Fact]
		public void LoginWithCurrentMastersGoesStraightToStartAndRewritesTheParties()
		{
			using (Play play = new Play())
			{
				// After the first login the masters are current. One dungeon row is removed and
				// every party is marked out, so the second login shows both whether masters
				// download again (the row would return) and whether the parties are rewritten.
				play.Run(Lines(FirstRun, "tap OnClick_StartButton"));
				long dungeons = Count(play, "select count(*) from mst_dungeon");
				play.Query("delete from mst_dungeon where name = '江戸市中'");
				play.Query("update trn_party set status = 2");

				string output = play.Run("tap OnClick_StartButton", Probe("StartScene"), Mark("end"));

				Assert.True(IsLive(output, "StartScene"));
				// nothing downloaded (the masters are current), the parties are the server's again
				Assert.Equal(dungeons - 1, Count(play, "select count(*) from mst_dungeon"));
				Assert.Equal(10L, Count(play, "select count(*) from trn_party where status = 1"));
			}
		}

		[Fact]
		public void LoginOfAnUnknownAccountGoesBackToTitle()
		{
			using (Play play = new Play())
			{
				play.Run(FirstRun);
				string prefs = Path.Combine(play.DataPath, "PlayerPrefs.json");
				// The regex matches the whole quoted login_id value, whatever it was, and replaces
				// it with one the server does not know.
				File.WriteAllText(prefs, Regex.Replace(File.ReadAllText(prefs), "\"login_id\":\"[^\"]*\"", "\"login_id\":\"nobody\""));

				// The error dialog's button leads back to Title. StartScene is probed as well and
				// must not be live anywhere in this run.
				string output = play.Run("tap OnClick_StartButton", "show", Mark("error"), "tap OnClick_DialogToTitle",
					Probe("TitleScene"), Probe("StartScene"), Mark("end"));

				Assert.Contains("サーバーエラー\nプレイヤー情報が見つかりません  タップでタイトル画面に戻ります\n", Shown(output, "error"));
				Assert.True(IsLive(Shown(output, "end"), "TitleScene"));
				Assert.False(IsLive(output, "StartScene"));
			}
		}

		[Fact]
		public void StartShowsTheSeasonStanding()
		{
			using (Play play = new Play())
			{
				// The start screen is read under one mark and the reward list under another. The
				// time left depends on the day the test runs, which is why its check uses a
				// pattern.
				string output = play.Run(Lines(FirstRun, "tap OnClick_StartButton", "show", Mark("start"),
					"tap OnClick_RewardListButton", "show", Mark("rewards")));

				// the season runs to the end of the month: its time left, then the player's points and the next reward
				Assert.Matches("\n<size=60>\\d+</size>(日|時間|分)\n0 ポイント\nあと 100 ポイントで\n金貨10枚 獲得！\n", Shown(output, "start"));
				// the navigator: a leader of the player's parties
				Assert.Contains("近藤 勇\n", Shown(output, "start"));
				// the season's rewards, each with the points it needs
				Assert.Contains("100ポイント 　金貨10枚\n300ポイント 　召喚手形1枚\n1,000ポイント 　金貨100枚\n", Shown(output, "rewards"));
			}
		}

		#endregion

		#region 14 enter, 15 login bonus

		[Fact]
		public void DailyLoginBonusShowsTodayThenTheNextReward()
		{
			using (Play play = new Play())
			{
				// OnClick_StratButton on the start screen enters the game. On the bonus panel, the
				// first tap shows the next reward and the second moves on to MyPage.
				string output = play.Run(Lines(FirstRun, "tap OnClick_StartButton", "tap OnClick_StratButton", "show", Mark("today"),
					"tap ContinuationPanel#0.OnClick_StratButton", "show", Mark("next"),
					"tap ContinuationPanel#0.OnClick_StratButton", Probe("MyPageScene"), Mark("end")));

				Assert.Contains("累計ログイン<size=50>1日</size>報酬\n銭貨×500 獲得！\n", Shown(output, "today"));
				Assert.Contains("現在の累計ログイン<size=80>1</size>日\n召喚手形×1がもらえるまであと1日\n", Shown(output, "next"));
				Assert.True(IsLive(Shown(output, "end"), "MyPageScene"));
				Assert.Contains("\"is_continuation_bonus\":0", Prefs(play));
			}
		}

		[Fact]
		public void StartEntersMyPageOrTheCapturesWaiting()
		{
			using (Play play = new Play())
			{
				// the day's first login carries the bonus; a second one the same day does not
				string first = play.Run(Lines(FirstRun, "tap OnClick_StartButton", "tap OnClick_StratButton",
					Probe("ContinuationBonusScene"), Probe("MyPageScene")));
				Assert.True(IsLive(first, "ContinuationBonusScene"));
				Assert.False(IsLive(first, "MyPageScene"));

				// The second login falls on the same day, so no bonus panel comes and MyPage opens
				// directly.
				string second = play.Run("tap OnClick_StartButton", "tap OnClick_StratButton", Probe("ContinuationBonusScene"),
					Probe("MyPageScene"));
				Assert.False(IsLive(second, "ContinuationBonusScene"));
				Assert.True(IsLive(second, "MyPageScene"));

				// a captured warrior still waiting to be talked to comes first
				play.Query("insert into local_capture_characters (id, mst_character_id, message, sengi, kaiju, shakuhou, boost)"
					+ " values ('1', 1, 'よろしく', 30, 30, 30, 0)");
				// The row inserted above puts a captured warrior in the waiting list, so entering
				// opens CaptureScene instead of MyPage.
				string third = play.Run("tap OnClick_StartButton", "tap OnClick_StratButton", Probe("CaptureScene"), Probe("MyPageScene"));
				Assert.True(IsLive(third, "CaptureScene"));
				Assert.False(IsLive(third, "MyPageScene"));
			}
		}

		#endregion

		#region 4 take-over, 5 sync, 6 full sync, 7 cache, 12 restore

		[Fact]
		public void TakeOverWithTheTransferPasswordRestoresTheAccount()
		{
			using (Play play = new Play())
			{
				// The Option sub-scene issues a transfer password after Yes on its notice, and the
				// password is shown under the mark.
				string issued = play.Run(Lines(FirstRun, "tap OnClick_StartButton", "tap ChangeSubScene Option", ChangeOverButton,
					"tap ChangeOverNoticePanel#0.OnClick_Yes", "show", Mark("password")));
				// The password is taken from a line of exactly ten capital letters or digits. If
				// no such line printed, Value is empty and the next assertion fails.
				string password = Regex.Match(Shown(issued, "password"), "(?m)^([A-Z0-9]{10})$").Groups[1].Value;
				Assert.NotEqual("", password);
				// The soul id and the master row count are kept so the restored account can be
				// compared after the take-over.
				string soul = (string)play.Query("select soul_id from trn_player");
				long dungeons = Count(play, "select count(*) from mst_dungeon");

				// another device: no saved data at all
				foreach (string file in Directory.GetFiles(play.DataPath)) File.Delete(file);
				// TitleScene#0 and TitleChangeOverPanel#0 are named because both have an
				// OnClick_ChangeOverButton. After the loaded message, the first Close starts the
				// sync and the second returns to Title.
				string output = play.Run("tap TitleScene#0.OnClick_ChangeOverButton", "tap OnClick_YesButton",
					"type PasswordInputField " + password, "tap TitleChangeOverPanel#0.OnClick_ChangeOverButton", "show", Mark("loaded"),
					"tap OnClick_Close", "show", Mark("synced"), "tap OnClick_Close", "tap OnClick_StartButton", Probe("StartScene"), Mark("end"));

				Assert.Contains("データ引き継ぎに成功しました タップで同期を開始します\n", Shown(output, "loaded"));
				Assert.Contains("同期が完了しました タップでタイトル画面へ戻ります\n", Shown(output, "synced"));
				Assert.True(IsLive(output, "StartScene"));
				Assert.Equal(soul, play.Query("select soul_id from trn_player"));
				Assert.Equal(3L, Count(play, "select count(*) from trn_character_stack"));
				Assert.Equal(dungeons, Count(play, "select count(*) from mst_dungeon"));
			}
		}

		[Fact]
		public void TakeOverRefusesPasswordsThatAreNotLettersAndDigitsOrUnknown()
		{
			using (Play play = new Play())
			{
				// ABC-123 contains a hyphen and is refused on the form. ABCDE12345 is well formed,
				// but the server does not know it.
				string output = play.Run("tap TitleScene#0.OnClick_ChangeOverButton", "tap OnClick_YesButton",
					"type PasswordInputField ABC-123", "tap TitleChangeOverPanel#0.OnClick_ChangeOverButton", "show", Mark("form"),
					"tap OnClick_Close", "type PasswordInputField ABCDE12345", "tap TitleChangeOverPanel#0.OnClick_ChangeOverButton",
					"show", Mark("unknown"));

				Assert.Contains("入力できるのは半角英数字のみです\n", Shown(output, "form"));
				Assert.Contains("引き継ぎIDが違います\n", Shown(output, "unknown"));
				Assert.DoesNotContain("login_id", Prefs(play));
			}
		}

		[Fact]
		public void SyncAsksFirstAndDoesNothingWhenDeclined()
		{
			using (Play play = new Play())
			{
				play.Run(FirstRun);
				// No answers the question and nothing syncs. The second attempt answers Yes,
				// finishes, and Close returns to Title.
				string output = play.Run("tap OnClick_PlayerSystemButton", "tap OnClick_SyncButton", "show", Mark("question"), No,
					"show", Mark("declined"), "tap OnClick_PlayerSystemButton", "tap OnClick_SyncButton", Yes, "show", Mark("done"),
					"tap OnClick_Close", Probe("TitleScene"), Mark("end"));

				Assert.Contains("同期確認\n本当に同期を行いますか？", Shown(output, "question"));
				Assert.DoesNotContain("同期が完了しました", Shown(output, "declined"));
				Assert.Contains("同期が完了しました タップでタイトル画面へ戻ります\n", Shown(output, "done"));
				Assert.True(IsLive(Shown(output, "end"), "TitleScene"));
				Assert.Contains("\"player_data_sync\":0", Prefs(play));
			}
		}

		[Fact]
		public void SyncRestoresThePlayerDataFromTheServer()
		{
			using (Play play = new Play())
			{
				play.Run(FirstRun);
				// Local data is damaged in four ways that a sync must undo: the characters are
				// gone, coins are set to 1, the parties are marked out, and a stray dungeon log is
				// added.
				play.Query("delete from trn_character_stack");
				play.Query("update trn_player set game_coin = 1");
				play.Query("update trn_party set status = 2");
				play.Query("insert into local_dungeon_logs (id) values (1)");

				string output = play.Run("tap OnClick_PlayerSystemButton", "tap OnClick_SyncButton", Yes, "show", Mark("end"));

				// The progress line at its end reads 18 of 18 steps and 100％.
				Assert.Contains("データ同期中\n18 / 18\n100％\n", output);
				Assert.Equal(3L, Count(play, "select count(*) from trn_character_stack"));
				// The coins are compared as text, so the check holds whichever numeric type the
				// column hands back.
				Assert.Equal("3000", Convert.ToString(play.Query("select game_coin from trn_player")));
				Assert.Equal(10L, Count(play, "select count(*) from trn_party where status = 1"));
				Assert.Equal(0L, Count(play, "select count(*) from local_dungeon_logs"));
				Assert.Equal(3L, Count(play, "select count(*) from local_party_members where character_stack_id <> 0"));
			}
		}

		[Fact]
		public void FullSyncRebuildsTheLocalDatabase()
		{
			using (Play play = new Play())
			{
				play.Run(Lines(FirstRun, "tap OnClick_StartButton"));
				long dungeons = Count(play, "select count(*) from mst_dungeon");
				// Both a master table and a player table are emptied. The test expects the full
				// sync to restore both before Start opens.
				play.Query("delete from mst_dungeon");
				play.Query("delete from trn_player_unit");

				string output = play.Run("tap OnClick_PlayerSystemButton", "tap OnClick_AllSyncButton", "show", Mark("question"), Yes,
					"tap OnClick_Close", "tap OnClick_StartButton", Probe("StartScene"), Mark("end"));

				Assert.Contains("本当にすべて同期を行いますか？", Shown(output, "question"));
				Assert.True(IsLive(output, "StartScene"));
				Assert.Equal(3L, Count(play, "select count(*) from trn_player_unit"));
				Assert.Equal(dungeons, Count(play, "select count(*) from mst_dungeon"));
			}
		}

		[Fact]
		public void CacheClearMakesTheNextLoginDownloadTheBundlesAgain()
		{
			using (Play play = new Play())
			{
				play.Run(Lines(FirstRun, "tap OnClick_StartButton"));
				// The cache file is counted line by line, and a fresh login after the clear must
				// write the same number again.
				string cache = Path.Combine(play.DataPath, "AssetBundleCache.txt");
				int bundles = File.ReadAllLines(cache).Length;
				Assert.NotEqual(0, bundles);

				// The clear deletes the cache file itself, so the next login has to fetch the
				// bundles again and rewrite it.
				string output = play.Run("tap OnClick_PlayerSystemButton", "tap OnClicK_CacheClearButton", "show", Mark("cleared"));
				Assert.Contains("キャッシュをクリアしました\n", Shown(output, "cleared"));
				Assert.False(File.Exists(cache));

				output = play.Run("tap OnClick_StartButton", Probe("StartScene"));
				Assert.True(IsLive(output, "StartScene"));
				Assert.Equal(bundles, File.ReadAllLines(cache).Length);
			}
		}

		#endregion
	}
}
