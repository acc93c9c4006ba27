// Part of the game-server stand-in (the real game server is not available): expeditions (dungeon start, retry, finish,
// give-up, shortcut), capture interviews (hobaku) and the rankings. No battle is simulated: the outcome follows from
// the party's levels against the dungeon's level, the log is a short fixed pattern over mst_dungeon / mst_monster.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	/// <summary>A party that is out: who, where, until when, and the outcome worked out at the start.</summary>
	public class Sortie
	{
		public long PartyId;
		public long DungeonId;
		public List<long> Members = new List<long>();
		public long Discount;
		public long Shorten;
		public DateTime Start;
		public DateTime Return;
		public DateTime End;
		public bool Wiped;
		public string Rank;

		/// <summary>When the client shows the party back (returned or wiped out).</summary>
		public DateTime Back { get { return Wiped ? End : Return; } }
	}

	public static class DungeonHandlers
	{
		public static void Register(Dictionary<string, Func<Ctx, Row>> routes)
		{
			routes["dungeon/start"] = Start;
			routes["dungeon/retry"] = Retry;
			routes["dungeon/finish"] = c => Finish(c, false);
			routes["dungeon/shortcut_finish"] = c => Finish(c, true);
			routes["dungeon/get_shortcut_cost"] = ShortcutCost;
			routes["dungeon/giveup"] = GiveUp;
			routes["hobaku/interview"] = Hobaku;
			routes["dungeonranking/get_term"] = RankingTerm;
			routes["dungeonranking/get_info"] = RankingInfo;
		}

		// mst_dungeon_log_text ids the log uses (rows in master.json)
		const long TitleMain = 100001, TitleSub = 100002, Arrive = 100010, Attack = 100029, Battle = 100042,
			Defeat = 100060, Fallen = 100070, Home = 100090, RankText = 190203;

		static long Ctg(string name)
		{
			return R.L(Master.Setting("log_ctg"), name);
		}

		static readonly string[] ranks = { "C", "B", "A", "S", "SS", "SSS" };

		/// <summary>Rank from the party's power over the dungeon's: below 1 the party is wiped out (C).</summary>
		static string RankOf(double ratio)
		{
			if (ratio >= 3) return "SSS";
			if (ratio >= 2.5) return "SS";
			if (ratio >= 2) return "S";
			if (ratio >= 1.5) return "A";
			if (ratio >= 1) return "B";
			return "C";
		}

		static bool Healthy(Row ch)
		{
			return R.L(ch, "dead_flg") == 0 && R.S(ch, "abnormal_condition").Trim('0').Length == 0;
		}

		static Row Start(Ctx c)
		{
			Player p = c.P;
			long dungeonId = c.L("dungeon_start[mst_dungeon_id]");
			long partyId = c.L("dungeon_start[trn_party_id]");
			Row d = Master.Need("mst_dungeon", dungeonId);
			if (!p.T("trn_dungeon_release").Any(r => R.L(r, "mst_dungeon_id") == dungeonId))
			{
				throw new GameError("解放されていない戦場です", 180);
			}
			DateTime from, to;
			if (DateTime.TryParse(R.S(d, "start_datetime"), out from) && c.Now < from || DateTime.TryParse(R.S(d, "end_datetime"), out to) && c.Now > to)
			{
				throw new GameError("開催期間外の戦場です", 181);
			}
			Row party = p.Need("trn_party", partyId);
			if (p.Sorties.ContainsKey(partyId) || R.L(party, "status") != 1)
			{
				throw new GameError("出撃中の部隊です", 182);
			}
			List<long> memberIds = c.Indexed("dungeon_start[character]", "[trn_character_stack_id]").Select(long.Parse).Distinct().ToList();
			if (memberIds.Count == 0)
			{
				throw new GameError("部隊に志士がいません", 183);
			}
			var members = new List<Row>();
			foreach (long id in memberIds)
			{
				Row ch = p.Need("trn_character_stack", id);
				p.CheckNotOut(id);
				if (!Healthy(ch))
				{
					throw new GameError("治療が必要な志士がいます", 184);
				}
				members.Add(ch);
			}

			var changes = new Changes();
			long tickets = R.L(d, "sp_ticket_num");
			if (tickets > 0)
			{
				p.Supply(changes, "ticket", R.L(Master.Server, "dungeon_ticket_id"), -tickets);
			}
			var s = new Sortie { PartyId = partyId, DungeonId = dungeonId, Members = memberIds };
			long power = members.Sum(m => R.L(m, "level"));
			List<string> items = c.Indexed("dungeon_start[item]", "[id]");
			List<string> costs = c.Indexed("dungeon_start[item]", "[cost_type]");
			for (int i = 0; i < items.Count; i++)
			{
				// carried items: group 1 strengthens the party, 2 shortens the expedition (%), 3 discounts the shortcut (%)
				Row portable = Master.Need("mst_portable", long.Parse(items[i]));
				if (i < costs.Count && costs[i] == "1")
				{
					p.Pay("rg", R.L(portable, "price_rg"));
				}
				else
				{
					p.Pay("adventure_point", R.L(portable, "price_adventure_point"));
				}
				switch (R.L(portable, "group_id"))
				{
					case 1: power += R.L(portable, "value"); break;
					case 2: s.Shorten += R.L(portable, "value"); break;
					case 3: s.Discount += R.L(portable, "value"); break;
				}
			}

			s.Rank = RankOf((double)power / Math.Max(1, R.L(d, "level")));
			s.Wiped = s.Rank == "C";
			s.Start = c.Now.AddTicks(-(c.Now.Ticks % TimeSpan.TicksPerSecond));
			long seconds = Math.Max(1, R.L(d, "log_seconds") * (100 - Math.Min(100, s.Shorten)) / 100);
			s.Return = s.Start.AddSeconds(seconds);
			s.End = s.Wiped ? s.Start.AddSeconds(Math.Max(1, seconds * 2 / 3)) : s.Return;
			p.Sorties[partyId] = s;
			R.Set(party, "status", 2);
			p.Logs[partyId] = Log(s, d, party, members);
			// a time-limited battlefield: entering it starts the player's timelimit_dungeon_minutes unless they are running
			DateTime began;
			if (R.L(d, "dungeon_type") == 2 && !(DateTime.TryParse(R.S(p.Info, "timelimit_dungeon_start_datetime"), out began)
				&& c.Now < began.AddMinutes(R.L(Master.Server, "timelimit_dungeon_minutes"))))
			{
				p.Info["timelimit_dungeon_start_datetime"] = R.Date(c.Now);
			}

			Row r = Resp.WithPlayer(p);
			r["dungeon_log"] = new[] { p.Logs[partyId] };
			r["trn_ticket_stack"] = changes.Stack("trn_ticket_stack");
			return r;
		}

		static Row Detail(long mtid, int no, params string[] s)
		{
			var d = new Row { ["mtid"] = mtid, ["no"] = no };
			for (int i = 0; i < 5; i++)
			{
				d["s" + (i + 1)] = i < s.Length ? s[i] : "";
			}
			return d;
		}

		static Row Title(long mtid, string s1)
		{
			return new Row { ["mtid"] = mtid, ["s1"] = s1, ["s2"] = "", ["s3"] = "", ["s4"] = "", ["s5"] = "" };
		}

		static Row Li(int lno, int floor, long ctg, string title, string sub, Row[] details, long monster = 0)
		{
			return new Row
			{
				["lno"] = lno, ["fno"] = floor, ["bn"] = 0, ["in"] = 0, ["tn"] = 0, ["dn"] = 0, ["ab"] = 0,
				["mid1"] = monster, ["mid2"] = 0, ["mid3"] = 0, ["ctg"] = ctg,
				["tx"] = new Row { ["detail"] = details, ["title"] = new[] { Title(TitleMain, title), Title(TitleSub, sub) } },
			};
		}

		/// <summary>The expedition log: arrival, one battle per floor (log_num - 2), the end with the rank.</summary>
		static Row Log(Sortie s, Row d, Row party, List<Row> members)
		{
			string dungeon = R.S(d, "name");
			var li = new List<Row>();
			li.Add(Li(1, 1, Ctg("arrive"), dungeon, "探索開始", new[] { Detail(Arrive, 1, dungeon) }));
			List<Row> monsters = Master.Rows("mst_monster");
			int battles = Math.Max(1, (int)R.L(d, "log_num") - 2);
			for (int k = 0; k < battles; k++)
			{
				Row monster = monsters[(int)((R.L(d, "level") + k) % monsters.Count)];
				Row member = members[k % members.Count];
				string mon = R.S(monster, "name");
				string who = R.S(member, "name");
				long damage = R.L(member, "level") * 10 + R.L(member, "str");
				bool last = s.Wiped && k == battles - 1;
				li.Add(Li(k + 2, k + 1, Ctg("battle"), "第" + (k + 1) + "階層", mon + "との戦闘", new[]
				{
					Detail(Battle, 1, (k + 1).ToString(), mon),
					Detail(Attack, 2, who, mon, damage.ToString()),
					last ? Detail(Fallen, 3, who) : Detail(Defeat, 3, mon),
				}, R.L(monster, "id")));
			}
			li.Add(Li(battles + 2, battles + 1, Ctg("end"), s.Wiped ? "全滅" : "帰還", "探索評価 " + s.Rank, new[]
			{
				s.Wiped ? Detail(Fallen, 1, R.S(party, "name")) : Detail(Home, 1, R.S(party, "name")),
				Detail(RankText, 2, s.Rank),
			}));
			return new Row
			{
				["tpid"] = s.PartyId,
				["mdid"] = s.DungeonId,
				["sdate"] = R.Date(s.Start),
				["edate"] = R.Date(s.End),
				["ddate"] = R.Date(s.Return),
				["log_seconds"] = (long)(s.Return - s.Start).TotalSeconds,
				["li"] = li.ToArray(),
			};
		}

		/// <summary>The latest log of a party again (the client's copy broke).</summary>
		static Row Retry(Ctx c)
		{
			Player p = c.P;
			long partyId = c.L("dungeon_retry[]");
			Row log;
			if (!p.Logs.TryGetValue(partyId, out log))
			{
				throw new GameError("出撃ログがありません", 185);
			}
			Row r = Resp.Ok();
			r["dungeon_log"] = new[] { log };
			r["trn_ticket_stack"] = new Changes().Stack("trn_ticket_stack");
			return r;
		}

		static Sortie Out(Player p, long partyId)
		{
			Sortie s;
			if (!p.Sorties.TryGetValue(partyId, out s))
			{
				throw new GameError("出撃していない部隊です", 186);
			}
			return s;
		}

		static long Cost(Sortie s)
		{
			long full = R.L(Master.Need("mst_dungeon", s.DungeonId), "shortcut_rg");
			return full * (100 - Math.Min(100, s.Discount)) / 100;
		}

		static Row ShortcutCost(Ctx c)
		{
			Player p = c.P;
			Sortie s = Out(p, c.L("trn_party_id"));
			if (c.Now >= s.Back)
			{
				throw new GameError("既に帰還しています", 187);
			}
			Row r = Resp.Ok();
			r["cost"] = Cost(s);
			r["discount"] = Math.Min(100, s.Discount);
			return r;
		}

		/// <summary>The party comes home (after its time, or at once for gold): rewards, exp, drops, kouken, capture.</summary>
		static Row Finish(Ctx c, bool shortcut)
		{
			Player p = c.P;
			long partyId = c.L("trn_party_id");
			Sortie s = Out(p, partyId);
			if (shortcut)
			{
				if (c.Now >= s.Back)
				{
					throw new GameError("既に帰還しています", 187);
				}
				p.Pay("rg", Cost(s));
			}
			else if (c.Now.AddSeconds(1) < s.Back)
			{
				throw new GameError("まだ帰還していません", 188);
			}

			Row d = Master.Need("mst_dungeon", s.DungeonId);
			Row party = p.Need("trn_party", partyId);
			List<Row> members = s.Members.Select(id => p.Row("trn_character_stack", id)).Where(m => m != null).ToList();
			var ch = new Changes();
			var levelUps = new List<Row>();
			var drops = new List<string>();
			var captures = new List<Row>();
			long gold = 0, exp = 0, gain = 0;
			int rankIndex = Array.IndexOf(ranks, s.Rank);
			if (!s.Wiped)
			{
				long level = R.L(d, "level");
				gold = level * R.L(Master.Server, "gold_per_level") * members.Count;
				exp = level * R.L(Master.Server, "exp_per_level");
				R.Add(p.Info, "game_coin", gold);
				foreach (Row m in members)
				{
					long before = Player.AddExp(m, exp);
					if (R.L(m, "level") != before)
					{
						levelUps.Add(new Row
						{
							["trn_character_stack_id"] = R.S(m, "id"),
							["before_level"] = before.ToString(),
							["current_level"] = R.S(m, "level"),
						});
					}
				}
				foreach (Row drop in Master.List("dungeon_drops").Where(x => R.L(x, "dungeon") == s.DungeonId))
				{
					string kind = QuestHandlers.RewardKind(drop);
					if ((kind == "weapon" || kind == "guard" || kind == "accessory") && p.StorageCount >= R.L(p.Info, "max_storage_value"))
					{
						continue;
					}
					drops.Add(p.Give(ch, kind, R.L(drop, "sub_id"), R.L(drop, "value"), c.Now));
				}
				long next = NextDungeon(d);
				if (next != 0)
				{
					p.Release(ch, next, c.Now);
				}
				QuestHandlers.DungeonCleared(p, s.DungeonId);

				gain = R.L(d, "clear_kouken_point") * rankIndex;
				long best;
				p.Kouken.TryGetValue(s.DungeonId, out best);
				p.Kouken[s.DungeonId] = Math.Max(best, gain);
				p.KoukenPoint += gain;

				foreach (Row cap in Master.List("captures").Where(x => R.L(x, "dungeon") == s.DungeonId))
				{
					Row mc = Master.Need("mst_character", R.L(cap, "mst_character_id"));
					long id = Players.NextId();
					var row = new Row
					{
						["trn_hobaku_id"] = id.ToString(),
						["mst_character_id"] = R.S(cap, "mst_character_id"),
						["name"] = R.S(mc, "name"),
						["words"] = R.S(cap, "words"),
						["probability"] = new Row
						{
							["boost"] = R.S(cap, "boost"),
							["probability"] = new Row { ["kaiju"] = R.S(cap, "kaiju"), ["sengi"] = R.S(cap, "sengi"), ["shakuhou"] = R.S(cap, "shakuhou") },
						},
						// 01 normal, 04 special, 05 rare, 06 very rare, 07 legend
						["state"] = (R.L(mc, "rare") <= 1 ? 1 : R.L(mc, "rare") + 2).ToString("00"),
					};
					p.Captures[id] = row;
					captures.Add(row);
				}
			}
			else
			{
				// wiped out: the ones below half the dungeon's level die (3: revival), the others are hurt (1: treatment)
				foreach (Row m in members)
				{
					R.Set(m, "dead_flg", R.L(m, "level") * 2 < R.L(d, "level") ? 3 : 1);
				}
			}
			p.Sorties.Remove(partyId);
			R.Set(party, "status", 1);

			int battles = Math.Max(1, (int)R.L(d, "log_num") - 2);
			Row result = ch.Reward(p);
			result["party_character"] = new Row { ["add"] = new Row[0], ["update"] = members.ToArray(), ["delete"] = new Row[0] };
			result["result_data"] = new Row
			{
				["reason_no"] = s.Wiped ? "2" : "1",
				["result_rank"] = s.Rank,
				["sum_gold"] = gold.ToString(),
				["sum_exp"] = (exp * members.Count).ToString(),
				["floor_num"] = battles.ToString(),
				["trap_count"] = "0",
				["live_num"] = members.Count(m => R.L(m, "dead_flg") == 0).ToString(),
				["dead_num"] = members.Count(m => R.L(m, "dead_flg") != 0).ToString(),
				["abnormal_num"] = "0",
				["drop_item_num"] = drops.Count.ToString(),
				["monster_num"] = battles.ToString(),
				["book_num"] = "0",
				["level_up_list"] = levelUps.ToArray(),
			};
			result["trn_party"] = party;
			result["drop_item_string"] = string.Join("\n", drops);
			result["capture_stack"] = new Row { ["add"] = captures.ToArray() };
			long dungeonBest;
			p.Kouken.TryGetValue(s.DungeonId, out dungeonBest);
			result["kouken"] = new Row
			{
				["get_kouken_point"] = gain,
				["trn_dungeon_kouken"] = new Row { ["mst_dungeon_id"] = s.DungeonId, ["kouken_point"] = dungeonBest },
				["kouken_point"] = p.KoukenPoint.ToString(),
				["beginner_flg"] = AccountHandlers.IsBeginner(p) ? 1 : 0,
				["season_change_flg"] = "0",
			};
			Row r = Resp.WithPlayer(p);
			r["dungeon_result"] = new[] { result };
			return r;
		}

		/// <summary>The dungeon a clear opens: the next of its series, else the first of the next series of its type.</summary>
		static long NextDungeon(Row d)
		{
			List<Row> all = Master.Rows("mst_dungeon").Where(x => R.L(x, "dungeon_type") == R.L(d, "dungeon_type")).OrderBy(x => R.L(x, "id")).ToList();
			Row next = all.FirstOrDefault(x => R.L(x, "series_id") == R.L(d, "series_id") && R.L(x, "id") > R.L(d, "id"))
				?? all.Where(x => R.L(x, "series_id") > R.L(d, "series_id")).OrderBy(x => R.L(x, "series_id")).ThenBy(x => R.L(x, "id")).FirstOrDefault();
			return next == null ? 0 : R.L(next, "id");
		}

		/// <summary>Withdraws a party: it comes home with nothing, its latest log is dropped.</summary>
		static Row GiveUp(Ctx c)
		{
			Player p = c.P;
			long partyId = c.L("trn_party_id");
			Sortie s = Out(p, partyId);
			Row party = p.Need("trn_party", partyId);
			p.Sorties.Remove(partyId);
			p.Logs.Remove(partyId);
			R.Set(party, "status", 1);
			Row r = Resp.Ok();
			r["trn_character_stack"] = new Row
			{
				["add"] = new Row[0],
				["update"] = s.Members.Select(id => p.Row("trn_character_stack", id)).Where(m => m != null).ToArray(),
				["delete"] = new Row[0],
			};
			r["trn_party"] = new Row { ["add"] = new Row[0], ["update"] = new[] { party }, ["delete"] = new Row[0] };
			return r;
		}

		/// <summary>捕縛: the chosen approach (1 sengi, 2 kaiju, 3 shakuhou) succeeds with its icon level × capture_percent
		/// (× boost); success recruits the character, failure leaves a few coins.</summary>
		static Row Hobaku(Ctx c)
		{
			Player p = c.P;
			long id = c.L("trn_hobaku_id");
			Row cap;
			if (!p.Captures.TryGetValue(id, out cap))
			{
				throw new GameError("捕縛情報が見つかりません", 190);
			}
			string[] choices = { null, "sengi", "kaiju", "shakuhou" };
			long selection = c.L("selection");
			if (selection < 1 || selection > 3)
			{
				throw new GameError("選択肢が正しくありません", 191);
			}
			Row chances = (Row)((Row)cap["probability"])["probability"];
			long level = R.L(chances, choices[selection]);
			if (level == 0)
			{
				throw new GameError("この選択肢は選べません", 192);
			}
			long percent = level * R.L(Master.Server, "capture_percent") * Math.Max(1, R.L((Row)cap["probability"], "boost"));
			bool success = ShopHandlers.Roll(p, percent);
			if (success)
			{
				p.CheckCharacterRoom(1);
			}
			p.Captures.Remove(id);

			var ch = new Changes();
			var result = new Row
			{
				["trn_hobaku_id"] = cap["trn_hobaku_id"],
				["mst_character_id"] = cap["mst_character_id"],
				["name"] = cap["name"],
				["words"] = cap["words"],
				["state"] = cap["state"],
			};
			long coin = 0;
			if (success)
			{
				p.NewCharacter(ch, R.L(cap, "mst_character_id"));
				result["achievement"] = new Row
				{
					["character_stack"] = ch.Added("trn_character_stack").ToArray(),
					["trn_player_unit"] = ch.Added("trn_player_unit").ToArray(),
				};
			}
			else
			{
				coin = R.L(Master.Server, "capture_consolation_coin");
				R.Add(p.Info, "game_coin", coin);
				result["achievement"] = new Row();
			}
			result["move_player_data"] = new Row { ["game_coin"] = coin.ToString(), ["free_rg"] = "0", ["charge_rg"] = "0", ["adventure_point"] = "0" };
			result["trn_character_book"] = ch.BookStack();
			Row r = Resp.WithPlayer(p);
			r["hobaku_result"] = result;
			return r;
		}

		#region ranking

		static Row RankingTerm(Ctx c)
		{
			Player p = c.P;
			DateTime start = AccountHandlers.SeasonStart(c.Now);
			Row r = Resp.Ok();
			r["term"] = new Row { ["start_datetime"] = R.Date(start), ["end_datetime"] = R.Date(start.AddMonths(1).AddSeconds(-1)) };
			return r;
		}

		/// <summary>type 1: this season, every player's kouken points in the series' dungeons (and the data file's rivals);
		/// type 2: the previous season, which this server did not hold (status 0).</summary>
		static Row RankingInfo(Ctx c)
		{
			Player p = c.P;
			long type = c.L("dungeon_ranking[type]");
			long seriesId = c.L("dungeon_ranking[mst_dungeon_series_id]");
			Row series = Master.Need("mst_dungeon_series", seriesId);
			DateTime start = AccountHandlers.SeasonStart(c.Now);
			if (type == 2)
			{
				start = start.AddMonths(-1);
			}
			Row r = Resp.Ok();
			r["start_datetime"] = R.Date(start);
			r["end_datetime"] = R.Date(start.AddMonths(1).AddSeconds(-1));
			r["reward"] = Master.Server["ranking_rewards"];
			if (type != 1 || R.L(series, "ranking_aggregate_flg") != 1)
			{
				r["status"] = 0;
				r["top_ranking"] = new Row[0];
				return r;
			}
			HashSet<long> dungeons = new HashSet<long>(Master.Rows("mst_dungeon").Where(d => R.L(d, "series_id") == seriesId).Select(d => R.L(d, "id")));
			var entries = Players.All
				.Select(x => new { name = R.S(x.Info, "name"), point = x.Kouken.Where(k => dungeons.Contains(k.Key)).Sum(k => k.Value), me = x == p })
				.Where(e => e.point > 0 || e.me)
				.Concat(Master.List("ranking_rivals").Where(x => R.L(x, "series") == seriesId)
					.Select(x => new { name = R.S(x, "name"), point = R.L(x, "kouken_point"), me = false }))
				.OrderByDescending(e => e.point).ToList();
			var rows = entries.Select((e, i) => new Row { ["rank"] = i + 1, ["name"] = e.name, ["kouken_point"] = e.point }).ToList();
			r["status"] = 1;
			r["top_ranking"] = rows.Take(100).ToArray();
			r["my_ranking"] = rows[entries.FindIndex(e => e.me)];
			return r;
		}

		#endregion
	}
}
