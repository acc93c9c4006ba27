// Part of the game-server stand-in (the real game server is not available): quests (inquire, start, destroy, reward)
// and the message/present box (get_message, get_item).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	/// <summary>trn_quest.clear_flg values (server.quest_status in master.json).</summary>
	public static class Quest
	{
		public static int None { get { return R.I(Master.Setting("quest_status"), "none"); } }
		public static int Progress { get { return R.I(Master.Setting("quest_status"), "progress"); } }
		public static int Complete { get { return R.I(Master.Setting("quest_status"), "complete"); } }
	}

	public static class QuestHandlers
	{
		public static void Register(Dictionary<string, Func<Ctx, Row>> routes)
		{
			routes["questinquire/inquire"] = Inquire;
			routes["queststart/start"] = Start;
			routes["questdestroy/destroy"] = Destroy;
			routes["questreward/reward"] = Reward;
			routes["messagebox/get_message"] = GetMessage;
			routes["messagebox/get_item"] = GetItem;
		}

		static Row QuestRow(long id, int flag)
		{
			return new Row { ["mst_quest_id"] = id, ["clear_flg"] = flag };
		}

		static Row Rule(long questId)
		{
			return Master.List("quests").FirstOrDefault(q => R.L(q, "mst_quest_id") == questId);
		}

		static long OnBoard(Ctx c, Player p, string key, int mustBe, string wrong)
		{
			long id = c.L(key);
			int flag;
			if (!p.Quests.TryGetValue(id, out flag))
			{
				throw new GameError("受注できない依頼です", 130);
			}
			if (flag != mustBe)
			{
				throw new GameError(wrong, 131);
			}
			return id;
		}

		static Row Inquire(Ctx c)
		{
			Player p = c.P;
			Row r = Resp.Ok();
			r["trn_quest"] = p.Quests.Select(q => QuestRow(q.Key, q.Value)).ToArray();
			return r;
		}

		static Row Start(Ctx c)
		{
			Player p = c.P;
			long id = OnBoard(c, p, "quest_request[mst_quest_id]", Quest.None, "既に受注している依頼です");
			if (p.Quests.Values.Count(f => f == Quest.Progress) >= R.L(p.Info, "max_quest_order_number"))
			{
				throw new GameError("一度に受けられる依頼を超えているため受注できません", 132);
			}
			p.Quests[id] = Quest.Progress;
			Row r = Resp.Ok();
			r["trn_quest"] = QuestRow(id, Quest.Progress);
			return r;
		}

		static Row Destroy(Ctx c)
		{
			Player p = c.P;
			long id = OnBoard(c, p, "quest_destroy[mst_quest_id]", Quest.Progress, "受注していない依頼です");
			p.Quests[id] = Quest.None;
			Row r = Resp.Ok();
			r["trn_quest"] = QuestRow(id, Quest.None);
			return r;
		}

		/// <summary>A completed quest's rewards; it leaves the board and opens the quests its rule names.</summary>
		static Row Reward(Ctx c)
		{
			Player p = c.P;
			long id = OnBoard(c, p, "quest_reward[mst_quest_id]", Quest.Complete, "まだ達成していない依頼です");
			Row rule = Rule(id);
			var ch = new Changes();
			foreach (Row reward in Rewards(rule))
			{
				p.Give(ch, RewardKind(reward), R.L(reward, "sub_id"), R.L(reward, "value"), c.Now);
			}
			p.Quests.Remove(id);
			R.Add(p.Info, "finish_quest_number", 1);
			if (rule != null && rule.ContainsKey("opens"))
			{
				foreach (object next in (List<object>)rule["opens"])
				{
					p.Give(ch, "quest_release", (long)next, 1, c.Now);
				}
			}
			Row r = Resp.WithPlayer(p);
			r["trn_quest"] = QuestRow(id, Quest.Complete);
			r["reward"] = ch.Reward(p);
			return r;
		}

		/// <summary>Quests in progress whose rule is this dungeon become complete.</summary>
		public static void DungeonCleared(Player p, long mstDungeonId)
		{
			foreach (long id in p.Quests.Keys.ToList())
			{
				Row rule = Rule(id);
				if (p.Quests[id] == Quest.Progress && rule != null && R.L(rule, "dungeon") == mstDungeonId)
				{
					p.Quests[id] = Quest.Complete;
				}
			}
		}

		public static IEnumerable<Row> Rewards(Row holder)
		{
			object list;
			if (holder == null || !holder.TryGetValue("rewards", out list))
			{
				return new Row[0];
			}
			return ((List<object>)list).Cast<Row>();
		}

		/// <summary>The kind (weapon, item, game_coin ...) of a {reward_type, sub_id, value} row (server.reward_type).</summary>
		public static string RewardKind(Row reward)
		{
			string kind = R.S(Master.Setting("reward_type"), R.L(reward, "reward_type").ToString());
			if (kind == null)
			{
				throw new GameError("報酬の種類が正しくありません", 500);
			}
			return kind;
		}

		#region message box

		/// <summary>Puts a message into the player's box: with items it is a present (reward 1), else a message (0).</summary>
		public static void Send(Player p, Row m, DateTime now)
		{
			object items;
			m.TryGetValue("items", out items);
			p.Messages.Insert(0, new Row
			{
				["message_id"] = Players.NextId(),
				["title"] = R.S(m, "title"),
				["context"] = R.S(m, "context"),
				["items"] = items ?? new List<object>(),
				["reward"] = items != null && ((List<object>)items).Count > 0 ? 1 : 0,
				["view_flg"] = 0,
				["regist_date"] = R.Date(now),
			});
		}

		static Row Box(Row m)
		{
			return new Row
			{
				["message_id"] = m["message_id"],
				["title"] = m["title"],
				["reward"] = m["reward"],
				["view_flg"] = m["view_flg"],
				["regist_date"] = m["regist_date"],
			};
		}

		/// <summary>Messages a page of the list (server.message_page_size).</summary>
		static int PageSize { get { return R.I(Master.Server, "message_page_size"); } }

		/// <summary>page (from 1): the list; message_id: one message's detail, which marks it read.</summary>
		static Row GetMessage(Ctx c)
		{
			Player p = c.P;
			Row r = Resp.Ok();
			if (c.F("page") != null)
			{
				long page = c.L("page");
				r["message_list"] = new Row
				{
					["page"] = page.ToString(),
					["item"] = p.Messages.Skip((int)(page - 1) * PageSize).Take(PageSize).Select(Box).ToArray(),
				};
				return r;
			}
			long id = c.L("message_id");
			Row m = p.Messages.FirstOrDefault(x => R.L(x, "message_id") == id);
			if (m == null)
			{
				throw new GameError("メッセージが見つかりません", 140);
			}
			if (R.L(m, "view_flg") == 0)
			{
				m["view_flg"] = 1;
			}
			r["message_detail"] = new Row
			{
				["context"] = m["context"],
				["item"] = ((List<object>)m["items"]).Cast<Row>().Select(i => new Row
				{
					["name"] = Player.Name(RewardKind(i), R.L(i, "sub_id")),
					["count"] = R.L(i, "value"),
				}).ToArray(),
				["view_flg"] = m["view_flg"],
			};
			return r;
		}

		/// <summary>Receives presents (message_id or a comma list in message_ids): their items, then view_flg 2.</summary>
		static Row GetItem(Ctx c)
		{
			Player p = c.P;
			string ids = c.F("message_ids") ?? c.F("message_id") ?? "";
			var lines = new List<string>();
			var ch = new Changes();
			foreach (string s in ids.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				long id;
				long.TryParse(s.Trim(), out id);
				Row m = p.Messages.FirstOrDefault(x => R.L(x, "message_id") == id);
				if (m == null)
				{
					throw new GameError("贈物が見つかりません", 141);
				}
				if (R.L(m, "reward") != 1 || R.L(m, "view_flg") == 2)
				{
					continue;
				}
				foreach (Row item in ((List<object>)m["items"]).Cast<Row>())
				{
					lines.Add(p.Give(ch, RewardKind(item), R.L(item, "sub_id"), R.L(item, "value"), c.Now));
				}
				m["view_flg"] = 2;
			}
			if (lines.Count == 0)
			{
				throw new GameError("受け取れる贈物がありません", 142);
			}
			Row result = ch.Reward(p);
			result["result_flg"] = 1;
			result["item_string"] = string.Join("\n", lines);
			Row r = Resp.WithPlayer(p);
			r["message_item_get_result"] = result;
			return r;
		}

		#endregion
	}
}
