// Part of the game-server stand-in (the real game server is not available): the boot chain and account endpoints
// (accessurl, register, login, master, sync, party_wait, change-over, names, serial, kouken, payment).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace GameServer
{
	public static class AccountHandlers
	{
		public static void Register(Dictionary<string, Func<Ctx, Row>> routes)
		{
			routes["accessurl/get"] = AccessUrlGet;
			routes["player/register"] = PlayerRegister;
			routes["player/login"] = PlayerLogin;
			routes["master/get"] = MasterGet;
			routes["player/sync"] = PlayerSync;
			routes["player/party_wait"] = PartyWait;
			routes["player/changeover"] = ChangeOver;
			routes["player/load"] = Load;
			routes["player/naming"] = c => Naming(c, "player_name_update_request[soul_name]", "name");
			routes["player/clan_naming"] = c => Naming(c, "player_name_update_request[clan_name]", "clan_name");
			routes["serial/register"] = Serial;
			routes["kouken/get"] = KoukenGet;
			routes["mypage/get"] = MypageGet;
			routes["payment/status"] = c => new Row(Master.Setting("payment_status"));
			routes["payment/verify_receipt_android"] = VerifyReceipt;
			routes["payment/verify_receipt_iphone"] = VerifyReceipt;
		}

		/// <summary>The base URLs, all under the host the request named.</summary>
		static Row AccessUrlGet(Ctx c)
		{
			string root = "http://" + c.Host + "/";
			Row r = Resp.Ok();
			r["access_url"] = new Row
			{
				["web"] = root + "api/",
				["game"] = root + "game/",
				["resource"] = root + "resource/",
				["site"] = root + "site/",
				["store"] = root + "store/",
				["appli_version"] = Master.Server["appli_version"],
				["is_enabled_changeover"] = true,
			};
			return r;
		}

		/// <summary>Names: not empty, not too long, none of ' ` % _ \ , (the client's own check).</summary>
		static string CheckName(string value, string what)
		{
			value = (value ?? "").Trim();
			if (value.Length == 0)
			{
				throw new GameError(what + "を入力してください", 120);
			}
			if (value.Length > R.L(Master.Server, "name_max_length"))
			{
				throw new GameError(what + "が長すぎます", 121);
			}
			if (Regex.IsMatch(value, @"['`%_\\,]"))
			{
				throw new GameError("使用できない文字が含まれています", 122);
			}
			return value;
		}

		static Row PlayerRegister(Ctx c)
		{
			string name = CheckName(c.F("name"), "名前");
			string clan = CheckName(c.F("clan_name"), "一門名");
			// only the date's form is checked: the game proposes today + 7 days by default (month and day are what it uses)
			DateTime birthday;
			if (!DateTime.TryParseExact(c.F("birthday"), "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out birthday))
			{
				throw new GameError("誕生日が正しくありません", 123);
			}

			Row np = Master.Setting("new_player");
			// the player's dice are seeded by what it registered with, so the same requests draw the same results
			int seed = 17;
			foreach (char letter in name + clan + c.F("birthday"))
			{
				seed = seed * 31 + letter;
			}
			var p = Players.Add(new Player(seed));
			var ch = new Changes();
			p.Info = new Row
			{
				["name"] = name,
				["soul_id"] = (100000000 + Players.NextId()).ToString(),
				["clan_type"] = c.L("clan_type"),
				["clan_name"] = clan,
				["birthday"] = c.F("birthday"),
				["level"] = 1L,
				["exp"] = "0",
				["adventure_point"] = R.L(np, "adventure_point"),
				["max_party_number"] = R.L(np, "max_party_number"),
				["max_friend_number"] = R.L(np, "max_friend_number"),
				["greeting_text"] = "",
				["max_quest_order_number"] = R.L(np, "max_quest_order_number"),
				["max_unique_character_number"] = R.L(np, "max_unique_character_number"),
				["free_rg"] = R.L(np, "free_rg"),
				["charge_rg"] = 0L,
				["navi_id"] = R.S(np, "navi_id"),
				["game_coin"] = R.L(np, "game_coin").ToString(),
				["invite_count"] = 0L,
				["invite_present_flg"] = 0L,
				["tutorial_step"] = 0L,
				["story_step"] = 0L,
				["finish_quest_number"] = 0L,
				["login_count"] = 0L,
				["max_storage_value"] = R.L(np, "max_storage_value"),
				["timelimit_dungeon_start_datetime"] = "0000-00-00 00:00:00",
				["login_update_datetime"] = R.Date(c.Now),
			};
			for (int i = 1; i <= R.L(np, "max_party_number"); i++)
			{
				p.Add(ch, "trn_party", new Row { ["id"] = Players.NextId().ToString(), ["name"] = "第" + i + "部隊", ["status"] = 1L });
			}
			foreach (object id in (List<object>)np["characters"])
			{
				p.NewCharacter(ch, (long)id);
			}
			foreach (Row d in Master.Rows("mst_dungeon").Where(d => R.L(d, "initial_flg") == 1))
			{
				p.Release(ch, R.L(d, "id"), c.Now);
			}
			foreach (Row q in Master.List("quests").Where(q => q.ContainsKey("open") && (bool)q["open"]))
			{
				p.Quests[R.L(q, "mst_quest_id")] = Quest.None;
			}
			foreach (Row m in Master.List("welcome_messages"))
			{
				QuestHandlers.Send(p, m, c.Now);
			}

			Row r = Resp.Ok();
			r["player_entry_result"] = new Row
			{
				["login_id"] = p.LoginId,
				["appli_version"] = Master.Server["appli_version"],
				["mst_version"] = Master.Version,
				["trn_player"] = p.Info,
				["trn_party"] = p.T("trn_party").ToArray(),
				["trn_character_stack"] = ch.Stack("trn_character_stack"),
				["trn_player_unit"] = ch.Stack("trn_player_unit"),
				["trn_character_book"] = ch.BookStack(),
			};
			return r;
		}

		/// <summary>A random key (token, session, password): not from the player's dice, so two players never share one.</summary>
		static string NewKey(int length, string chars)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				sb.Append(chars[Random.Shared.Next(chars.Length)]);
			}
			return sb.ToString();
		}

		static Row PlayerLogin(Ctx c)
		{
			Player p = Players.Find(c.F("client_info[login_id]"));
			if (p == null)
			{
				throw new GameError("プレイヤー情報が見つかりません", 2);
			}
			const string hex = "0123456789abcdef";
			p.Token = NewKey(32, hex);
			p.SessionId = NewKey(26, hex);
			p.ValidateId = NewKey(16, hex);
			c.SessionId = p.SessionId;

			// the first login of a day: continued-login bonus, delivered to the present box
			Row bonus = null;
			if (p.LastLogin.Date < c.Now.Date)
			{
				p.ContinueDays = p.LastLogin.Date == c.Now.Date.AddDays(-1) ? p.ContinueDays + 1 : 1;
				R.Add(p.Info, "login_count", 1);
				List<Row> days = Master.List("login_bonus");
				Row today = days[(p.ContinueDays - 1) % days.Count];
				Row next = days[p.ContinueDays % days.Count];
				foreach (Row reward in ((List<object>)today["reward"]).Cast<Row>())
				{
					QuestHandlers.Send(p, new Row
					{
						["title"] = "累計ログイン" + p.ContinueDays + "日目の報酬",
						["context"] = "ログインありがとうございます。",
						["items"] = new List<object> { reward },
					}, c.Now);
				}
				bonus = new Row { ["today"] = BonusDay(today, p.ContinueDays), ["next"] = BonusDay(next, p.ContinueDays + 1) };
			}
			p.LastLogin = c.Now;
			p.Info["login_update_datetime"] = R.Date(c.Now);

			long kishinDungeon = R.L(Master.Server, "kishin_release_dungeon");
			var result = new Row
			{
				// the tables to download: none when the client already has this master version
				["mst_key"] = c.F("client_info[mst_version]") == Master.Version ? new string[0] : Master.TableNames.ToArray(),
				["appli_version"] = Master.Server["appli_version"],
				["mst_version"] = Master.Version,
				["token"] = p.Token,
				["current_datetime"] = R.Date(c.Now),
				["trn_party"] = p.T("trn_party").ToArray(),
				["trn_dungeon_release"] = new Row
				{
					["add"] = p.T("trn_dungeon_release").ToArray(),
					["update"] = new Row[0],
					["delete"] = new Row[0],
				},
				["timelimit_dungeon_minutes"] = R.L(Master.Server, "timelimit_dungeon_minutes").ToString(),
				["kishin_disabled_flg"] = p.Kouken.ContainsKey(kishinDungeon) ? 0 : 1,
			};
			if (bonus != null)
			{
				result["continue_login_bonus"] = bonus;
			}
			Row r = Resp.Ok();
			r["login_result"] = result;
			r["session_data"] = new Row { ["session_id"] = p.SessionId, ["ValidateUniqId"] = p.ValidateId };
			return r;
		}

		static Row BonusDay(Row day, int days)
		{
			return new Row
			{
				["continue_days"] = days,
				["image_name"] = day["image_name"],
				["image_name_2"] = day["image_name_2"],
				["reward"] = day["reward"],
			};
		}

		/// <summary>The rows of the one table asked.</summary>
		static Row MasterGet(Ctx c)
		{
			Player p = c.P;
			string table = c.F("master_request[mst_key]");
			if (table == null || !Master.TableNames.Contains(table))
			{
				throw new GameError("マスタが見つかりません(" + table + ")", 404);
			}
			Row r = Resp.Ok();
			r[table] = Master.Rows(table).ToArray();
			return r;
		}

		/// <summary>One trn table's rows, all as add.</summary>
		static Row PlayerSync(Ctx c)
		{
			Player p = c.P;
			string table = c.F("player_sync[list]");
			var data = new Row();
			if (table == "trn_player")
			{
				data["trn_player"] = p.Info;
			}
			else if (table == "trn_character_book")
			{
				data["trn_character_book"] = new Row { ["add"] = p.Book.ToArray() };
			}
			else if (table != null && p.Trn.ContainsKey(table))
			{
				data[table] = new Row { ["add"] = p.T(table).ToArray(), ["update"] = new Row[0], ["delete"] = new Row[0] };
			}
			else
			{
				throw new GameError("同期できないテーブルです(" + table + ")", 404);
			}
			Row r = Resp.Ok();
			r["sync_data"] = data;
			return r;
		}

		/// <summary>Every party back to waiting (the expeditions are dropped).</summary>
		static Row PartyWait(Ctx c)
		{
			Player p = c.P;
			var ch = new Changes();
			foreach (Row party in p.T("trn_party"))
			{
				R.Set(party, "status", 1);
				ch.Update("trn_party", party);
			}
			p.Sorties.Clear();
			return ch.Into(Resp.Ok(), "trn_party");
		}

		/// <summary>Issues a new change-over password (the previous one stops working).</summary>
		static Row ChangeOver(Ctx c)
		{
			Player p = c.P;
			p.Password = NewKey(10, "ABCDEFGHJKLMNPQRSTUVWXYZ23456789");
			Row r = Resp.Ok();
			r["trn_change_over"] = new Row { ["password"] = p.Password };
			return r;
		}

		/// <summary>Take-over with the password issued by player/changeover: the account gets a new login id.</summary>
		static Row Load(Ctx c)
		{
			string password = c.F("change_over[password]");
			Player p = Players.All.FirstOrDefault(x => x.Password != null && x.Password == password);
			if (p == null)
			{
				throw new GameError("引き継ぎIDが違います", 301);
			}
			Players.ChangeLogin(p);
			p.Password = null;
			Row r = Resp.Ok();
			r["login_id"] = p.LoginId;
			return r;
		}

		static Row Naming(Ctx c, string key, string column)
		{
			Player p = c.P;
			p.Info[column] = CheckName(c.F(key), column == "name" ? "名前" : "一門名");
			Row r = Resp.WithPlayer(p);
			r["player_name_update_result"] = new Row { ["result_flg"] = "1" };
			return r;
		}

		/// <summary>A serial code (the review reward): once per player, its reward goes to the present box.</summary>
		static Row Serial(Ctx c)
		{
			Player p = c.P;
			if (c.F("soul_id") != R.S(p.Info, "soul_id"))
			{
				throw new GameError("プレイヤーが一致しません", 511);
			}
			string code = c.F("serial_code");
			Row serial = Master.List("serials").FirstOrDefault(s => R.S(s, "code") == code);
			if (serial == null)
			{
				throw new GameError("シリアルコードが正しくありません", 510);
			}
			if (!p.Serials.Add(code))
			{
				throw new GameError("このシリアルコードは登録済みです", 514);
			}
			QuestHandlers.Send(p, (Row)serial["message"], c.Now);
			return Resp.Ok();
		}

		/// <summary>The season runs by calendar month.</summary>
		public static DateTime SeasonStart(DateTime now)
		{
			return new DateTime(now.Year, now.Month, 1);
		}

		public static bool IsBeginner(Player p)
		{
			return p.KoukenPoint < R.L(Master.Server, "beginner_kouken_limit");
		}

		static Row KoukenGet(Ctx c)
		{
			Player p = c.P;
			DateTime start = SeasonStart(c.Now);
			Row r = Resp.Ok();
			r["trn_dungeon_kouken"] = p.Kouken.Select(k => new Row { ["mst_dungeon_id"] = k.Key, ["kouken_point"] = k.Value }).ToArray();
			r["kouken_point"] = p.KoukenPoint;
			r["beginner_flg"] = IsBeginner(p) ? 1 : 0;
			r["kouken_season"] = new Row
			{
				["start_datetime"] = R.Date(start),
				["end_datetime"] = R.Date(start.AddMonths(1).AddSeconds(-1)),
				["reward"] = Master.Server["kouken_rewards"],
			};
			return r;
		}

		/// <summary>MyPage: quests ready to claim, unread messages and the news banners showing now (server.information).</summary>
		static Row MypageGet(Ctx c)
		{
			Player p = c.P;
			Row r = Resp.Ok();
			r["can_clear_quest_count"] = p.Quests.Values.Count(f => f == Quest.Complete);
			r["not_read"] = p.Messages.Count(m => R.L(m, "view_flg") == 0);
			r["information_update_flg"] = 0;
			r["current_datetime"] = R.Date(c.Now);
			r["mst_information"] = Master.List("information")
				.Where(i => DateTime.Parse(R.S(i, "start_datetime")) <= c.Now && c.Now <= DateTime.Parse(R.S(i, "end_datetime")))
				.OrderByDescending(i => R.L(i, "priority")).ToArray();
			return r;
		}

		/// <summary>Billing: no store pays this stand-in, so no receipt verifies, from Google Play or the App Store.</summary>
		static Row VerifyReceipt(Ctx c)
		{
			Player p = c.P;
			throw new GameError("レシートの検証に失敗しました", 191);
		}
	}
}
