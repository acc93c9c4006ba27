using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>Jobs 51–55: the gacha hub, the gold shop's gate, summoning, the result screen and buying gold. The
	/// purchase a test pays for and the gate's other answers run the engine in the test's own process (collection "Engine").</summary>
	[Collection("Engine")]
	public class GachaTests
	{
		/// <summary>A first run: register a new player and reach MyPage.</summary>
		static readonly string[] NewPlayer =
		{
			"tap OnClick_StartButton", "tap OnClick_TermsYes", "tap OnClick_Skip", "tap OnClick_RegisterButton",
			"tap OnClick_RegisterYesButton", "tap OnClick_End", "tap OnClick_StartButton",
		};

		/// <summary>A later run: the saved player logs in and reaches MyPage.</summary>
		const string LogIn = "tap OnClick_StartButton";

		/// <summary>mst_summon_series 4 (志士三連召喚, 90 金貨, 3 pulls, a 召喚手形 each time) is the first cell (id desc).</summary>
		static readonly string[] ThreePull = { "tap ChangeSubScene GachaShop", "tap ChangeSubScene Gacha", "tap OnClick_GachaButton 0" };

		/// <summary>
		/// This cast needs Query to return a boxed long, or it throws InvalidCastException. The
		/// table name is put into the SQL text as given.
		/// </summary>
		static long Count(Play play, string table)
		{
			return (long)play.Query("select count(*) from " + table);
		}

		static long Gold(Play play)
		{
			// Gold is the free and the charged amounts added together.
			return (long)play.Query("select free_rg + charge_rg from trn_player");
		}

		[Fact]
		public void HubBadgeCountsTheTicketPullsThatCanBePaid()
		{
			using (Play play = new Play())
			{
				string before = play.Run(Lines(NewPlayer, "tap ChangeSubScene GachaShop", "show"));
				// the three-pull gives one 召喚手形: one pull of 手形召喚; the ended 初夏の手形召喚 takes the same ticket but is not counted
				string after = play.Run(Lines(LogIn, ThreePull, "tap GachaResultScene#0.OnClick_ReturnButton GachaShop", "show"));

				// the badge is the hub's only unpadded number (the menu's balances are right-aligned)
				Assert.Contains("\n0\n", before);
				Assert.Contains("\n1\n", after);
				// The badge must read exactly 1. A 2 would mean the ended series was counted as
				// well.
				Assert.DoesNotContain("\n2\n", after);
			}
		}

		[Fact]
		public void PurchaseButtonOpensTheGoldShopWhenTheStoreIsOpen()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene GachaShop", "tap OnClickPurchaseButton", "show"));

				// the Android products of mst_product, cheapest first; the iOS one is not offered
				Assert.Contains("金貨100枚\n価格：￥120\n金貨500枚\n価格：￥600\n", output);
				Assert.Contains("◆金貨購入", output);
				// No notice appears before the gold shop.
				Assert.DoesNotContain("お知らせ", output);
			}
		}

		[Fact]
		public void SummonStoresTheNewCharactersUnitsBookAndTickets()
		{
			using (Play play = new Play())
			{
				play.Run(NewPlayer);
				// The counts are taken before the summon so that only the three new rows are
				// measured.
				long characters = Count(play, "trn_character_stack"), units = Count(play, "trn_player_unit");

				string output = play.Run(LogIn, "tap ChangeSubScene GachaShop", "tap ChangeSubScene Gacha", "show", "tap OnClick_GachaButton 0", "show");

				// the series in period, newest first (志士三連, 銀貨, 手形 with none held, 志士); the ended 初夏の手形召喚 is not offered
				Assert.Contains("    100\n×90\n×100\n×1   <size=24>所持 0</size>\n0\n×30\n", output);
				Assert.Equal(characters + 3, Count(play, "trn_character_stack"));
				Assert.Equal(units + 3, Count(play, "trn_player_unit"));
				// The left join finds characters that have no book entry. There must be none.
				Assert.Equal(0L, play.Query("select count(*) from trn_character_stack s left join trn_character_book b on b.id = s.mst_character_id where b.id is null"));
				Assert.Equal(1L, play.Query("select count from trn_summon_series where mst_summon_series_id = 4"));
				Assert.Equal(1L, play.Query("select free_count from trn_ticket_stack where mst_ticket_id = 2"));
				// A new player's 100 gold, less the three-pull's 90, leaves 10.
				Assert.Equal(10L, Gold(play));
				// the result screen names the first new character
				string first = (string)play.Query("select name from trn_character_stack order by id limit 1 offset " + characters);
				Assert.Contains("\n" + first + "\n", output);
			}
		}

		[Fact]
		public void ResultStepsThroughEveryPullThenRollsAgainAndReturns()
		{
			using (Play play = new Play())
			{
				play.Run(NewPlayer);
				long before = Count(play, "trn_character_stack");
				// each character's status animation ends (its event calls EndCharacterGet), then 次へ shows the next one
				string output = play.Run(Lines(LogIn, ThreePull, "show",
					"tap EndCharacterGet", "tap OnClick_NextGacha", "show", "tap EndCharacterGet", "tap OnClick_NextGacha", "show",
					"tap EndCharacterGet", "tap OnClick_NextGacha", "wait 1", "tap GetCharacterCell#2.OnClick_CellButton", "show"));

				// the three new characters in turn, then the panel of all three: its third cell opens the third one's status
				string[] names = Enumerable.Range(0, 3)
					.Select(i => (string)play.Query("select name from trn_character_stack order by id limit 1 offset " + (before + i))).ToArray();
				int at = 0;
				// The leading newline lets a name on the output's first line match too.
				output = "\n" + output;
				// names[2] comes twice: once in turn, and once more when the panel's third cell
				// opens its status.
				foreach (string name in names.Append(names[2]))
				{
					at = output.IndexOf("\n" + name + "\n", at);
					Assert.True(at >= 0, name + " not shown in turn");
					// The search moves past each match, so each name must appear after the one
					// before it.
					at++;
				}
				Assert.DoesNotContain("no live GetCharacterCell", output);

				// 銀貨召喚 (series 3, 100 銀貨) rolled again from its result, then back to the gacha list
				long characters = Count(play, "trn_character_stack");
				// Cell 1 is the silver-coin series. The retry pulls it a second time, so two
				// characters are added.
				output = play.Run(LogIn, "tap ChangeSubScene GachaShop", "tap ChangeSubScene Gacha", "tap OnClick_GachaButton 1",
					"tap OnClick_RetryGachaButton", "tap GachaResultScene#0.OnClick_ReturnButton Gacha", "show");
				Assert.Equal(characters + 2, Count(play, "trn_character_stack"));
				Assert.Equal(2L, play.Query("select count from trn_summon_series where mst_summon_series_id = 3"));
				Assert.Equal(300L, play.Query("select adventure_point from trn_player"));
				Assert.Contains("×90\n×100\n", output);
			}
		}

		[Fact]
		public void GoldLackOffersThePurchaseScreenInsteadOfSummoning()
		{
			using (Play play = new Play())
			{
				play.Run(Lines(NewPlayer, ThreePull));
				long characters = Count(play, "trn_character_stack");

				// 10 金貨 left: 志士召喚 (30) from the list, and the three-pull again from its result screen
				// (the question's はい calls ChangePurchaseScene)
				string fromList = play.Run(LogIn, "tap ChangeSubScene GachaShop", "tap ChangeSubScene Gacha", "tap OnClick_GachaButton 3", "show",
					"tap ChangePurchaseScene", "show");
				string fromResult = play.Run(Lines(LogIn, ThreePull, "tap OnClick_RetryGachaButton", "show"));

				Assert.Contains("金貨不足\n<color=#e7bd2c>金貨</color>が不足しています  購入しますか？\n", fromList);
				Assert.Contains("金貨100枚\n価格：￥120\n", fromList);
				Assert.Contains("金貨不足\n<color=#e7bd2c>金貨</color>が不足しています  購入しますか？\n", fromResult);
				Assert.Equal(characters, Count(play, "trn_character_stack"));
				// Neither refused pull added a character or spent gold.
				Assert.Equal(10L, Gold(play));
			}
		}

		[Fact]
		public void BuyingGoldIsDeclinedUnpaidAndNoGoldArrives()
		{
			using (Play play = new Play())
			{
				string output = play.Run(Lines(NewPlayer, "tap ChangeSubScene GachaShop", "tap OnClickPurchaseButton",
					"tap OnClick_PurchaseCell 1", "tap OnClick_Purchase 0", "show"));

				Assert.Contains("購入に失敗しました(2)", output);
				Assert.Contains("PurchaseCallback : PaymentDeclined(2)", output);
				// The store declined, so no receipt was sent for checking.
				Assert.DoesNotContain("verify_receipt", output);
				Assert.Equal(100L, Gold(play));
			}
		}

		/// <summary>The gate on the other answers payment/status can give (the stand-in's store is open, without notice):
		/// a notice is shown first, with its link when it has one, and only an open store goes on to Purchase, after the notice is closed.</summary>
		[Theory]
		[InlineData("{\"status\":\"closed\"}", null, null, false)]
		[InlineData("{\"status\":\"open\",\"notice_text\":\"年末年始は問い合わせの返信が遅れます\"}", "年末年始は問い合わせの返信が遅れます", null, true)]
		[InlineData("{\"status\":\"closed\",\"notice_text\":\"ただいま金貨の販売を停止しています\",\"notice_anchor\":\"詳しくはこちら\",\"notice_href\":\"http://web.app.example/notice\"}", "ただいま金貨の販売を停止しています",
			"http://web.app.example/notice", false)]
		[InlineData("{\"notice_text\":\"\"}", null, null, true)]
		public void StoreStatusGateShowsTheNoticeAndKeepsAClosedStoreShut(string answer, string notice, string link, bool opens)
		{
			// Each run gets a new empty data folder, so the in-process engine starts without saved
			// data.
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-test-").FullName);
			Engine.Reset();
			GameManager.instance.ChangeSubScene("GachaShop");
			Engine.Settle();

			// The answer is given straight to the screen's callback, without any request.
			string shown = Here("tap OnReceivedPaymentStatus " + answer, "show");
			// Rows with no notice cover an empty notice_text and an answer without a status. The
			// last row shows that such an answer still opens the store.
			if (notice != null)
			{
				Assert.Contains("お知らせ\n" + notice + "\n", shown);
				// While the notice is up, the purchase screen is not yet open.
				Assert.Null(UnityEngine.Object.FindObjectOfType<PurchaseScene>());
				Assert.Equal(link != null, shown.Contains("詳しくはこちら\n"));
				if (link != null)
				{
					// OpenURL is written to standard error, so the error writer is swapped out for
					// this tap only. The finally block restores it even if the tap throws.
					TextWriter log = Console.Error;
					StringWriter opened = new StringWriter();
					Console.SetError(opened);
					try { Here("tap Button#0.OnPointerClick"); }	// the link, first in the dialog's frame
					finally { Console.SetError(log); }
					Assert.Contains("OpenURL: " + link + "\n", opened.ToString());
				}
				Here("tap Dialog.ModalDialog#0.OnClick_Close");
			}
			Assert.Equal(opens, UnityEngine.Object.FindObjectOfType<PurchaseScene>() != null);
			Assert.Equal(opens, UnityEngine.Object.FindObjectOfType<GachaShopScene>() == null);
			// The engine is reset so the next test in the "Engine" collection starts clean.
			Engine.Reset();
		}

		/// <summary>The receipt Google Play gives through Unity IAP: Payload = {json: the signed purchase, signature}.</summary>
		static string Receipt(string productId, string orderId)
		{
			// The JSON is built in layers: the purchase is serialized, then put as a string inside
			// the payload, and the payload goes as a string inside the receipt.
			string json = JsonSerializer.Serialize(new { orderId, productId, purchaseToken = "token-" + orderId });
			string payload = JsonSerializer.Serialize(new { json, signature = "c2lnbmVk" });
			return JsonSerializer.Serialize(new { Store = "GooglePlay", TransactionID = orderId, Payload = payload });
		}

		[Fact]
		public void APaidPurchaseIsRefusedByTheServerAndNoGoldArrives()
		{
			using (Play play = new Play())
			{
				// The engine runs in this process, so the next purchase's payment can be set from
				// the test.
				play.StartHere();
				Here("tap OnClick_StartButton", "tap OnClick_TermsYes", "tap OnClick_Skip", "tap OnClick_RegisterButton",
					"tap OnClick_RegisterYesButton", "tap OnClick_End", "tap OnClick_StartButton",
					"tap ChangeSubScene GachaShop", "tap OnClickPurchaseButton");

				// the store pays, but the game server's billing stand-in verifies no receipt
				StoreStandIn.PayNextPurchase(Receipt("jp.example.game.gold500", "GPA.0001"));
				string refused = Here("tap OnClick_PurchaseCell 1", "tap OnClick_Purchase 0", "show");
				Assert.Contains("レシートの検証に失敗しました", refused);
				common.Player player = PlayerDatabase.GetPlayerData();
				// No charged gold arrives, and the free 100 is left as it was.
				Assert.Equal(0, player.charge_rg);
				Assert.Equal(100, player.free_rg);
				Engine.Reset();
			}
		}
	}
}
