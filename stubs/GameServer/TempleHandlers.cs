// Part of the game-server stand-in (the real game server is not available): the temple's jobs (devotion with seeds,
// treatment, revival, level reset, skill learn / composite / forget, farewell) and the practice rooms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class TempleHandlers
	{
		public static void Register(Dictionary<string, Func<Ctx, Row>> routes)
		{
			routes["devotion/devote"] = Devote;
			routes["templeabnormal/abnormal"] = Treatment;
			routes["templerevive/revive"] = Revive;
			routes["levelreset/get"] = c => LevelReset(c, false);
			routes["levelreset/reset"] = c => LevelReset(c, true);
			routes["soul/learn"] = c => Soul(c, "learn");
			routes["soul/composite"] = c => Soul(c, "composite");
			routes["soul/forget"] = c => Soul(c, "forget");
			routes["gilgameshindependence/independence"] = Independence;
			routes["practice/get_top"] = PracticeTop;
			routes["practice/create_room"] = PracticeCreate;
			routes["practice/get_recruit_room"] = PracticeRooms;
			routes["practice/run"] = PracticeRun;
		}

		static readonly string[] stats = { null, "str", "vit", "dex", "pie", "agi", "int", "luk", "hp" };
		const string Healthy = "0000000000000000";

		static Row Character(Player p, long id)
		{
			Row ch = p.Need("trn_character_stack", id);
			p.CheckNotOut(id);
			return ch;
		}

		/// <summary>mst_cost_rate of a job type (1 treatment, 2 revival, 3 learn, 4 composite, 7 same-character bonus) and rarity.</summary>
		static Row CostRate(long type, long rare, bool required = true)
		{
			Row r = Master.Rows("mst_cost_rate").FirstOrDefault(x => R.L(x, "type") == type && R.L(x, "rare") == rare);
			if (r == null && required)
			{
				throw new GameError("料金の設定がありません", 200);
			}
			return r;
		}

		static Row Level(long level)
		{
			Row r = Master.Rows("mst_level").FirstOrDefault(l => R.L(l, "level") == level);
			if (r == null)
			{
				throw new GameError("レベルの設定がありません", 201);
			}
			return r;
		}

		/// <summary>精進: the seed is used up; with mst_seed.success_percent one stat (mst_seed_effect.type) rises by
		/// initial_value + rise × (stars - 1), stars drawn by value_1..5, up to the character's max.</summary>
		static Row Devote(Ctx c)
		{
			Player p = c.P;
			long seedId = c.L("character_devotion[mst_seed_id]");
			Row ch = Character(p, c.L("character_devotion[trn_character_stack_id]"));
			Row seed = Master.Need("mst_seed", seedId);
			Row effect = Master.Rows("mst_seed_effect").FirstOrDefault(e => R.L(e, "mst_seed_id") == seedId);
			if (effect == null || R.L(effect, "type") < 1 || R.L(effect, "type") > 8)
			{
				throw new GameError("この種は使えません", 210);
			}
			string stat = stats[R.L(effect, "type")];
			long max = R.L(Master.Need("mst_character", R.L(ch, "mst_character_id")), "max_" + stat);
			if (R.L(ch, stat) >= max)
			{
				throw new GameError("これ以上上昇しません", 211);
			}
			var changes = new Changes();
			p.Supply(changes, "seed", seedId, -1);
			bool success = ShopHandlers.Roll(p, R.L(seed, "success_percent"));
			if (success)
			{
				int stars = ShopHandlers.Draw(p, effect, 5);
				long gain = Math.Min(max - R.L(ch, stat), R.L(effect, "initial_value") + R.L(effect, "rise") * (stars - 1));
				R.Add(ch, stat, gain);
				changes.Update("trn_character_stack", ch);
				Row devotion = p.T("trn_devotion").FirstOrDefault(d => R.L(d, "trn_character_stack_id") == R.L(ch, "id"));
				if (devotion == null)
				{
					devotion = new Row { ["trn_character_stack_id"] = R.S(ch, "id") };
					foreach (string s in stats.Skip(1))
					{
						devotion[s] = 0L;
					}
					p.Add(changes, "trn_devotion", devotion);
				}
				else
				{
					changes.Update("trn_devotion", devotion);
				}
				R.Add(devotion, stat, gain);
			}
			Row r = changes.Into(Resp.Ok(), "trn_seed_stack", "trn_character_stack", "trn_devotion");
			r["devotion_result"] = new Row { ["status"] = success ? "1" : "2" };
			return r;
		}

		/// <summary>治療: injured (dead_flg 1-2) or afflicted characters are healed for abnormal_cost × rate each (free for beginners).</summary>
		static Row Treatment(Ctx c)
		{
			Player p = c.P;
			List<string> ids = c.Indexed("character_abnormal_restore", "[trn_character_stack_id]");
			if (ids.Count == 0)
			{
				throw new GameError("志士が選択されていません", 154);
			}
			var targets = new List<Row>();
			long cost = 0;
			foreach (string id in ids)
			{
				Row ch = Character(p, long.Parse(id));
				if (R.L(ch, "dead_flg") >= 3)
				{
					throw new GameError(R.S(ch, "name") + "は施術が必要です", 212);
				}
				if (R.L(ch, "dead_flg") == 0 && R.S(ch, "abnormal_condition") == Healthy)
				{
					throw new GameError(R.S(ch, "name") + "は治療の必要がありません", 213);
				}
				cost += (long)(R.L(Level(R.L(ch, "level")), "abnormal_cost") * R.D(CostRate(1, R.L(ch, "rare")), "rate") + 0.9999);
				targets.Add(ch);
			}
			if (!AccountHandlers.IsBeginner(p))
			{
				p.Pay("game_coin", cost);
			}
			var changes = new Changes();
			var results = new List<Row>();
			foreach (Row ch in targets)
			{
				R.Set(ch, "dead_flg", 0);
				ch["abnormal_condition"] = Healthy;
				changes.Update("trn_character_stack", ch);
				results.Add(new Row { ["id"] = R.S(ch, "id"), ["status"] = "1", ["dead_flg"] = "0", ["abnormal_condition"] = Healthy });
			}
			Row r = changes.Into(Resp.WithPlayer(p), "trn_character_stack");
			r["abnormal_result"] = results.ToArray();
			return r;
		}

		/// <summary>施術: a dead (dead_flg 3) character, 1-5 healthy donors who are used up, revive_cost × rate; the chance
		/// is the sum of the mst_revival rows (type 1 donor level, 3 donor rarity, 2 donor count), at most 100.</summary>
		static Row Revive(Ctx c)
		{
			Player p = c.P;
			Row target = Character(p, c.L("character_revive[trn_character_stack_id]"));
			if (R.L(target, "dead_flg") < 3)
			{
				throw new GameError("施術の必要がありません", 214);
			}
			List<long> donorIds = c.Indexed("character_revive[sacrifice]", "").Select(long.Parse).Distinct().ToList();
			if (donorIds.Count < 1 || donorIds.Count > 5)
			{
				throw new GameError("ドナー志士は1～5人選んでください", 215);
			}
			var donors = new List<Row>();
			foreach (long id in donorIds)
			{
				Row d = Character(p, id);
				if (id == R.L(target, "id") || R.L(d, "dead_flg") != 0)
				{
					throw new GameError("ドナーにできない志士です", 216);
				}
				donors.Add(d);
			}
			p.Pay("game_coin", (long)(R.L(Level(R.L(target, "level")), "revive_cost") * R.D(CostRate(2, R.L(target, "rare")), "rate") + 0.9999));

			List<Row> revival = Master.Rows("mst_revival");
			Func<long, long, long> per = (type, value) =>
				R.L(revival.FirstOrDefault(x => R.L(x, "type") == type && value >= R.L(x, "min") && value <= R.L(x, "max")), "value");
			long percent = donors.Sum(d => per(1, R.L(d, "level")) + per(3, R.L(d, "rare"))) + per(2, donors.Count);
			bool success = ShopHandlers.Roll(p, Math.Min(100, percent));

			var changes = new Changes();
			foreach (Row d in donors)
			{
				p.RemoveCharacter(changes, d);
			}
			if (success)
			{
				R.Set(target, "dead_flg", 0);
				target["abnormal_condition"] = Healthy;
			}
			changes.Update("trn_character_stack", target);
			Row r = changes.Into(Resp.WithPlayer(p), "trn_character_stack", "trn_weapon_stack", "trn_guard_stack", "trn_accessory_stack", "trn_devotion");
			r["character_revive_result"] = new Row { ["dead_flg"] = R.S(target, "dead_flg") };
			return r;
		}

		/// <summary>寄進: a character above Lv.1 goes back to Lv.1 for (level - 1) × rare × level_reset_point kouken
		/// points, and gains a skill slot (up to 10).</summary>
		static Row LevelReset(Ctx c, bool reset)
		{
			Player p = c.P;
			Row ch = Character(p, c.L("level_reset[trn_character_stack_id]"));
			long level = R.L(ch, "level");
			if (level <= 1)
			{
				throw new GameError("Lv.1の志士は寄進できません", 220);
			}
			long points = (level - 1) * Math.Max(1, R.L(ch, "rare")) * R.L(Master.Server, "level_reset_point");
			Row r = Resp.Ok();
			if (!reset)
			{
				r["kouken_point"] = points;
				return r;
			}
			p.KoukenPoint += points;
			R.Set(ch, "level", 1);
			R.Set(ch, "exp", Player.ExpFor(1));
			R.Set(ch, "next_exp", Player.NextExp(1));
			R.Add(ch, "level_reset_cnt", 1);
			if (R.L(ch, "skill_count_max") < 10)
			{
				R.Add(ch, "skill_count_max", 1);
			}
			var changes = new Changes();
			changes.Update("trn_character_stack", ch);
			changes.Into(r, "trn_character_stack");
			r["kouken_point"] = p.KoukenPoint;
			return r;
		}

		static int SkillSlot(Row unit, long skill)
		{
			return Enumerable.Range(1, 10).FirstOrDefault(i => R.L(unit, "skill_" + i) == skill);
		}

		/// <summary>付加 (learn): a material's skill into an empty slot of the base; 昇魂 (composite): the base's skill
		/// becomes mst_composite_skill.result_skill_id; 忘却 (forget): a base's skill is removed. The material is used up.</summary>
		static Row Soul(Ctx c, string job)
		{
			Player p = c.P;
			string prefix = job == "learn" ? "learn_request" : job == "composite" ? "composite_request" : "forget_request";
			long baseId = c.L(prefix + "[base_character_stack_id]");
			long materialId = c.L(prefix + "[material_character_stack_id]");
			if (baseId == materialId)
			{
				throw new GameError("同じ志士は素材にできません", 230);
			}
			Row baseChar = Character(p, baseId);
			Row material = Character(p, materialId);
			Row baseUnit = p.Unit(baseId);
			Row materialUnit = p.Unit(materialId);
			long rare = R.L(material, "rare");

			int slot;
			long newSkill;
			long cost;
			long percent;
			if (job == "forget")
			{
				long skill = c.L(prefix + "[mst_class_skill_id]");
				slot = SkillSlot(baseUnit, skill);
				if (skill == 0 || slot == 0)
				{
					throw new GameError("習得していないスキルです", 231);
				}
				Row forget = Master.Rows("mst_soul_forget").FirstOrDefault(f => R.L(f, "rare") == rare);
				if (forget == null)
				{
					throw new GameError("料金の設定がありません", 200);
				}
				newSkill = 0;
				cost = R.L(forget, "game_coin");
				percent = R.L(forget, "success_percent");
			}
			else
			{
				Row costRate = CostRate(job == "learn" ? 3 : 4, rare);
				double rate = R.D(costRate, "rate");
				long bonus = 0;
				double sp;
				if (job == "learn")
				{
					newSkill = c.L(prefix + "[mst_class_skill_id]");
					Row skill = Master.Need("mst_class_skill", newSkill);
					if (SkillSlot(materialUnit, newSkill) == 0)
					{
						throw new GameError("素材の志士が持っていないスキルです", 232);
					}
					if (SkillSlot(baseUnit, newSkill) != 0)
					{
						throw new GameError("既に習得しているスキルです", 233);
					}
					slot = SkillSlot(baseUnit, 0);
					if (slot == 0 || slot > R.L(baseChar, "skill_count_max"))
					{
						throw new GameError("空いているスキル枠がありません", 234);
					}
					Row learn = Master.Rows("mst_soul_learn").FirstOrDefault(l => R.L(l, "rank") == R.L(skill, "rank"));
					sp = R.D(learn, "success_percent");
				}
				else
				{
					Row comp = Master.Need("mst_composite_skill", c.L(prefix + "[mst_composite_skill_id]"));
					slot = SkillSlot(baseUnit, R.L(comp, "base_skill_id"));
					if (slot == 0 || SkillSlot(materialUnit, R.L(comp, "material_skill_id")) == 0)
					{
						throw new GameError("この組み合わせでは昇魂できません", 235);
					}
					newSkill = R.L(comp, "result_skill_id");
					long Rank(long id) => R.L(Master.Need("mst_class_skill", id), "rank");
					Row lot = Master.Rows("mst_composite_skill_lot").FirstOrDefault(l => R.L(l, "base_rank") == Rank(R.L(comp, "base_skill_id"))
						&& R.L(l, "material_rank") == Rank(R.L(comp, "material_skill_id")) && R.L(l, "result_rank") == Rank(newSkill));
					sp = R.D(lot, "success_percent");
					if (R.L(baseChar, "mst_character_id") == R.L(material, "mst_character_id"))
					{
						bonus = R.L(CostRate(7, rare, false), "success_percent");
					}
				}
				// as the confirm panel shows it: (int)(sp × rate × 10 + 0.9) / 10 + bonus
				percent = (long)(sp * rate * 10 + 0.9) / 10 + bonus;
				cost = R.L(costRate, "cost");
			}
			p.Pay("game_coin", cost);

			var changes = new Changes();
			bool success = ShopHandlers.Roll(p, Math.Min(100, percent));
			if (success)
			{
				R.Set(baseUnit, "skill_" + slot, newSkill);
			}
			changes.Update("trn_character_stack", baseChar);
			changes.Update("trn_player_unit", baseUnit);
			p.RemoveCharacter(changes, material);
			Row r = changes.Into(Resp.WithPlayer(p), "trn_character_stack", "trn_player_unit", "trn_weapon_stack", "trn_guard_stack",
				"trn_accessory_stack", "trn_devotion");
			r["soul_result"] = new Row { ["status"] = success ? "1" : "2" };
			return r;
		}

		/// <summary>旅立ち: the characters leave for mst_character.sale_amount 銭貨 each; one must stay.</summary>
		static Row Independence(Ctx c)
		{
			Player p = c.P;
			List<long> ids = c.Indexed("character_stacks_update[item]", "[character_stack_id]").Select(long.Parse).Distinct().ToList();
			if (ids.Count == 0)
			{
				throw new GameError("志士が選択されていません", 154);
			}
			if (ids.Count >= p.T("trn_character_stack").Count)
			{
				throw new GameError("全ての志士を旅立たせることはできません", 240);
			}
			var leaving = ids.Select(id => Character(p, id)).ToList();
			var changes = new Changes();
			foreach (Row ch in leaving)
			{
				R.Add(p.Info, "game_coin", R.L(Master.Need("mst_character", R.L(ch, "mst_character_id")), "sale_amount"));
				p.RemoveCharacter(changes, ch);
			}
			return changes.Into(Resp.WithPlayer(p), "trn_character_stack", "trn_player_unit", "trn_weapon_stack", "trn_guard_stack",
				"trn_accessory_stack", "trn_devotion");
		}

		#region practice

		static Row JoinCount(Player p, DateTime now)
		{
			if (p.PracticeDay != now.Date)
			{
				p.PracticeDay = now.Date;
				p.PracticeRuns = 0;
			}
			long max = R.L(Master.Server, "practice_join_max");
			return new Row { ["rest"] = Math.Max(0, max - p.PracticeRuns), ["max"] = max };
		}

		static Row Room(Player p, DateTime now)
		{
			bool open = p.RoomNo != 0 && p.RoomEnd > now;
			return new Row
			{
				["no"] = open ? p.RoomNo : 0,
				["end_datetime"] = open ? new DateTimeOffset(p.RoomEnd, R.Japan).ToUnixTimeSeconds().ToString() : "0",
			};
		}

		static Row PracticeTop(Ctx c)
		{
			Player p = c.P;
			Row r = Resp.Ok();
			r["join_count"] = JoinCount(p, c.Now);
			r["room"] = Room(p, c.Now);
			return r;
		}

		static readonly string[] practiceStats = { "hp", "str", "vit", "dex", "pie", "agi", "int", "luk", "level" };

		static Row Fighter(Ctx c, long mstCharacterId)
		{
			var f = new Row { ["mst_character_id"] = mstCharacterId };
			foreach (string s in practiceStats)
			{
				long v;
				long.TryParse(c.F("practice[" + s + "]"), out v);
				f[s] = v;
			}
			return f;
		}

		/// <summary>Opens the player's room with its first party leader for practice_room_minutes.</summary>
		static Row PracticeCreate(Ctx c)
		{
			Player p = c.P;
			if (p.RoomNo != 0 && p.RoomEnd > c.Now)
			{
				throw new GameError("既に部屋を設置しています", 250);
			}
			long mstId = c.L("practice[mst_character_id]");
			Master.Need("mst_character", mstId);
			p.RoomCharacter = Fighter(c, mstId);
			p.RoomNo = 10000 + Players.NextId() % 90000;
			p.RoomEnd = c.Now.AddMinutes(R.L(Master.Server, "practice_room_minutes"));
			Row r = Resp.Ok();
			r["join_count"] = JoinCount(p, c.Now);
			r["room"] = Room(p, c.Now);
			return r;
		}

		/// <summary>Open rooms of the other players and the data file's rooms, as PracticeRoomDetail rows.</summary>
		static List<Row> OpenRooms(Player me, DateTime now)
		{
			var rooms = Players.All.Where(x => x != me && x.RoomNo != 0 && x.RoomEnd > now).Select(x => new Row
			{
				["no"] = x.RoomNo.ToString("00000"),
				["name"] = R.S(x.Info, "name"),
				["clan_name"] = R.S(x.Info, "clan_name"),
				["kouken_point"] = x.KoukenPoint,
				["character"] = x.RoomCharacter,
				["last_login"] = R.Date(x.LastLogin),
			}).ToList();
			foreach (Row room in Master.List("practice_rooms"))
			{
				var copy = new Row(room);
				copy["last_login"] = R.Date(now.Date);
				rooms.Add(copy);
			}
			return rooms;
		}

		static Row FindRoom(Ctx c, Player p, out List<Row> rooms)
		{
			rooms = OpenRooms(p, c.Now);
			string no = (c.F("practice[room_no]") ?? "").Trim();
			if (no == "" || no == "0")
			{
				return null;
			}
			Row room = rooms.FirstOrDefault(x => R.S(x, "no") == no.PadLeft(5, '0'));
			if (room == null)
			{
				throw new GameError("部屋が見つかりません", 251);
			}
			return room;
		}

		static Row PracticeRooms(Ctx c)
		{
			Player p = c.P;
			List<Row> rooms;
			Row room = FindRoom(c, p, out rooms);
			Row r = Resp.Ok();
			r["room"] = room != null ? new[] { room } : rooms.ToArray();
			return r;
		}

		static long Power(Row f)
		{
			return practiceStats.Sum(s => R.L(f, s));
		}

		/// <summary>乱稽古: the sum of the leader's stats and level against the room's; a win gives more coins; practice_join_max a day.
		/// The guest sends its leader's stats but no level: the leader is the player's own character of those stats.</summary>
		static Row PracticeRun(Ctx c)
		{
			Player p = c.P;
			List<Row> rooms;
			Row room = FindRoom(c, p, out rooms);
			if (room == null)
			{
				throw new GameError("部屋が選択されていません", 252);
			}
			Row count = JoinCount(p, c.Now);
			if (R.L(count, "rest") <= 0)
			{
				throw new GameError("本日の参加回数が残っていません", 253);
			}
			Row sent = Fighter(c, 0);
			Row leader = p.T("trn_character_stack").FirstOrDefault(ch => practiceStats.All(s => s == "level" || R.L(ch, s) == R.L(sent, s)));
			if (leader == null)
			{
				throw new GameError("部隊長が見つかりません", 254);
			}
			bool victory = Power(leader) >= Power((Row)room["character"]);
			p.PracticeRuns++;
			Row reward = Master.Setting("practice_reward");
			var changes = new Changes();
			string line = p.Give(changes, "game_coin", 0, R.L(reward, victory ? "win" : "lose"), c.Now);
			Row r = Resp.WithPlayer(p);
			r["victory"] = victory ? 1 : 0;
			r["reward"] = changes.Reward(p);
			r["item_string"] = line;
			r["join_count"] = JoinCount(p, c.Now);
			return r;
		}

		#endregion
	}
}
