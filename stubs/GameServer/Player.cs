// Part of the game-server stand-in (the real game server is not available): the players kept in memory, each with its
// trn_* tables as lists of rows (in the shapes the game's trn classes read), and the changes an answer reports.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Players
	{
		static readonly Dictionary<string, Player> byLogin = new Dictionary<string, Player>();
		static long nextId = 1000;

		public static IEnumerable<Player> All { get { return byLogin.Values; } }

		/// <summary>One id counter for every trn row, so a storage id names one row whatever its table.</summary>
		public static long NextId()
		{
			return ++nextId;
		}

		public static Player Find(string loginId)
		{
			Player p;
			return loginId != null && byLogin.TryGetValue(loginId, out p) ? p : null;
		}

		public static Player Add(Player p)
		{
			p.LoginId = Guid.NewGuid().ToString("N");
			byLogin[p.LoginId] = p;
			return p;
		}

		/// <summary>Take-over: the account moves to a new login id, the old device's id stops working.</summary>
		public static void ChangeLogin(Player p)
		{
			byLogin.Remove(p.LoginId);
			Add(p);
			p.Token = null;
		}
	}

	public class Player
	{
		public static readonly string[] TrnTables =
		{
			"trn_accessory_stack", "trn_boltac_shop", "trn_character_stack", "trn_devotion", "trn_dungeon_release",
			"trn_guard_stack", "trn_item_stack", "trn_jewel_stack", "trn_party", "trn_player_unit", "trn_royal_shop",
			"trn_seed_stack", "trn_summon_series", "trn_ticket_stack", "trn_training_stone_stack", "trn_weapon_stack",
		};

		public string LoginId;
		public string Token;
		public string SessionId;
		public string ValidateId;
		public string Password;

		/// <summary>The trn_player row.</summary>
		public Row Info;
		public readonly Dictionary<string, List<Row>> Trn = new Dictionary<string, List<Row>>();
		/// <summary>trn_character_book: the mst_character ids met.</summary>
		public readonly List<long> Book = new List<long>();

		/// <summary>mst_quest_id → clear_flg of the quests on the board (rewarded ones leave it).</summary>
		public readonly SortedDictionary<long, int> Quests = new SortedDictionary<long, int>();
		public readonly List<Row> Messages = new List<Row>();
		public readonly Dictionary<long, Sortie> Sorties = new Dictionary<long, Sortie>();
		/// <summary>The latest expedition log of each party (dungeon/retry sends it again).</summary>
		public readonly Dictionary<long, Row> Logs = new Dictionary<long, Row>();
		/// <summary>Captures waiting for hobaku/interview, by trn_hobaku_id.</summary>
		public readonly Dictionary<long, Row> Captures = new Dictionary<long, Row>();
		/// <summary>Best kouken points per mst_dungeon_id this season.</summary>
		public readonly SortedDictionary<long, long> Kouken = new SortedDictionary<long, long>();
		public long KoukenPoint;
		public readonly HashSet<string> Serials = new HashSet<string>();

		public DateTime LastLogin;
		public int ContinueDays;
		public DateTime PracticeDay;
		public int PracticeRuns;
		public long RoomNo;
		public DateTime RoomEnd;
		/// <summary>The leader the player's practice room shows (practice/create_room).</summary>
		public Row RoomCharacter;

		public readonly Random Rng;

		public Player(int seed)
		{
			Rng = new Random(seed);
			foreach (string t in TrnTables)
			{
				Trn[t] = new List<Row>();
			}
		}

		public List<Row> T(string table)
		{
			return Trn[table];
		}

		public Row Row(string table, long id)
		{
			return Trn[table].FirstOrDefault(r => R.L(r, "id") == id);
		}

		/// <summary>The row of that id, or the error the server answers for an id the player does not hold.</summary>
		public Row Need(string table, long id)
		{
			Row r = Row(table, id);
			if (r == null)
			{
				throw new GameError("所持していないデータです(" + table + ":" + id + ")", 404);
			}
			return r;
		}

		public Row Unit(long characterId)
		{
			return Trn["trn_player_unit"].FirstOrDefault(r => R.L(r, "trn_character_stack_id") == characterId);
		}

		public void Add(Changes c, string table, Row row)
		{
			Trn[table].Add(row);
			c.Add(table, row);
		}

		public void Remove(Changes c, string table, Row row)
		{
			Trn[table].Remove(row);
			c.Delete(table, row);
		}

		#region money

		public long Coin { get { return R.L(Info, "game_coin"); } }
		public long RG { get { return R.L(Info, "free_rg") + R.L(Info, "charge_rg"); } }

		/// <summary>Takes a price: kind game_coin (銭貨), rg (金貨, free first) or adventure_point (銀貨).</summary>
		public void Pay(string kind, long amount)
		{
			if (amount <= 0)
			{
				return;
			}
			switch (kind)
			{
				case "game_coin":
					if (Coin < amount)
					{
						throw new GameError("銭貨が不足しています", 101);
					}
					R.Add(Info, "game_coin", -amount);
					break;
				case "rg":
					if (RG < amount)
					{
						throw new GameError("金貨が不足しています", 102);
					}
					long free = Math.Min(amount, R.L(Info, "free_rg"));
					R.Add(Info, "free_rg", -free);
					R.Add(Info, "charge_rg", -(amount - free));
					break;
				case "adventure_point":
					if (R.L(Info, "adventure_point") < amount)
					{
						throw new GameError("銀貨が不足しています", 103);
					}
					R.Add(Info, "adventure_point", -amount);
					break;
			}
		}

		#endregion

		#region characters

		public static long ExpFor(long level)
		{
			Row r = Master.Rows("mst_level").FirstOrDefault(l => R.L(l, "level") == level);
			return r == null ? 0 : R.L(r, "exp");
		}

		public static long MaxLevel
		{
			get { return Master.Rows("mst_level").Max(l => R.L(l, "level")); }
		}

		public static long NextExp(long level)
		{
			return ExpFor(Math.Min(level + 1, MaxLevel));
		}

		/// <summary>A new character of that mst_character, its unit row and its book entry.</summary>
		public Row NewCharacter(Changes c, long mstCharacterId)
		{
			Row m = Master.Need("mst_character", mstCharacterId);
			long id = Players.NextId();
			long level = Math.Max(1, R.L(m, "level"));
			var ch = new Row
			{
				["id"] = id.ToString(),
				["mst_character_id"] = mstCharacterId,
				["name"] = R.S(m, "name"),
				["kana"] = R.S(m, "kana"),
				["chara_type"] = R.L(m, "chara_type"),
				["rare"] = R.L(m, "rare"),
				["hp"] = R.L(m, "hp"),
				["str"] = R.L(m, "str"),
				["dex"] = R.L(m, "dex"),
				["vit"] = R.L(m, "vit"),
				["pie"] = R.L(m, "pie"),
				["int"] = R.L(m, "int"),
				["agi"] = R.L(m, "agi"),
				["luk"] = R.L(m, "luk"),
				["level"] = level,
				["exp"] = ExpFor(level).ToString(),
				["skill_count_max"] = R.L(m, "skill_count_max"),
				["organization_id"] = R.L(m, "organization_id"),
				["thought_id"] = R.L(m, "thought_id"),
				["sex"] = R.L(m, "sex"),
				["dead_flg"] = 0L,
				["abnormal_condition"] = "0000000000000000",
				["feelings"] = 0L,
				["next_exp"] = NextExp(level).ToString(),
				["isLock"] = 0L,
				["level_reset_cnt"] = 0L,
			};
			Add(c, "trn_character_stack", ch);

			var unit = new Row { ["trn_character_stack_id"] = id.ToString() };
			foreach (string part in Equip.Parts)
			{
				unit["equipment_" + part] = "0";
			}
			string[] skills = (R.S(m, "skill_id") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
			for (int i = 1; i <= 10; i++)
			{
				long skill = 0;
				if (i <= skills.Length)
				{
					long.TryParse(skills[i - 1].Trim(), out skill);
				}
				unit["skill_" + i] = skill;
			}
			Add(c, "trn_player_unit", unit);

			if (!Book.Contains(mstCharacterId))
			{
				Book.Add(mstCharacterId);
				c.Book.Add(mstCharacterId);
			}
			return ch;
		}

		/// <summary>Adds exp; returns the level before.</summary>
		public static long AddExp(Row ch, long exp)
		{
			long before = R.L(ch, "level");
			long total = R.L(ch, "exp") + exp;
			R.Set(ch, "exp", total);
			long level = before;
			while (level < MaxLevel && total >= ExpFor(level + 1))
			{
				level++;
			}
			R.Set(ch, "level", level);
			R.Set(ch, "next_exp", NextExp(level));
			return before;
		}

		/// <summary>Removes a character: its unit, its devotion row, its party seats; its equipment goes to storage.</summary>
		public void RemoveCharacter(Changes c, Row ch)
		{
			long id = R.L(ch, "id");
			foreach (string table in Equip.Tables)
			{
				foreach (Row e in Trn[table].Where(e => R.L(e, "trn_character_stack_id") == id))
				{
					R.Set(e, "trn_character_stack_id", 0);
					c.Update(table, e);
				}
			}
			Row unit = Unit(id);
			if (unit != null)
			{
				Remove(c, "trn_player_unit", unit);
			}
			Row devotion = Trn["trn_devotion"].FirstOrDefault(d => R.L(d, "trn_character_stack_id") == id);
			if (devotion != null)
			{
				Remove(c, "trn_devotion", devotion);
			}
			Remove(c, "trn_character_stack", ch);
		}

		/// <summary>A character that is out with a party cannot be used by the temple, shop or equipment jobs.</summary>
		public void CheckNotOut(long characterId)
		{
			if (Sorties.Values.Any(s => s.Members.Contains(characterId)))
			{
				throw new GameError("出撃中の志士は選択できません", 110);
			}
		}

		#endregion

		#region goods

		static readonly Dictionary<string, string[]> supplies = new Dictionary<string, string[]>
		{
			// kind → trn table, its mst id column, mst table
			["item"] = new[] { "trn_item_stack", "mst_item_id", "mst_item" },
			["jewel"] = new[] { "trn_jewel_stack", "mst_jewel_id", "mst_jewel" },
			["seed"] = new[] { "trn_seed_stack", "mst_seed_id", "mst_seed" },
			["training_stone"] = new[] { "trn_training_stone_stack", "mst_training_stone_id", "mst_training_stone" },
			["ticket"] = new[] { "trn_ticket_stack", "mst_ticket_id", "mst_ticket" },
		};

		public static bool IsSupply(string kind)
		{
			return supplies.ContainsKey(kind);
		}

		public Row SupplyRow(string kind, long mstId)
		{
			string[] s = supplies[kind];
			return Trn[s[0]].FirstOrDefault(r => R.L(r, s[1]) == mstId);
		}

		public long SupplyCount(string kind, long mstId)
		{
			Row r = SupplyRow(kind, mstId);
			if (r == null)
			{
				return 0;
			}
			return kind == "ticket" ? R.L(r, "free_count") + R.L(r, "charge_count") : R.L(r, "count");
		}

		/// <summary>Adds (or with a negative count uses up) a stacked supply: one row per mst id, deleted at 0.</summary>
		public void Supply(Changes c, string kind, long mstId, long count, bool charged = false)
		{
			string[] s = supplies[kind];
			Master.Need(s[2], mstId);
			Row r = SupplyRow(kind, mstId);
			if (count < 0 && SupplyCount(kind, mstId) < -count)
			{
				throw new GameError(Name(kind, mstId) + "が不足しています", 104);
			}
			if (r == null)
			{
				r = new Row { ["id"] = Players.NextId().ToString(), [s[1]] = mstId };
				if (kind == "ticket")
				{
					r["charge_count"] = 0L;
					r["free_count"] = 0L;
				}
				else
				{
					r["count"] = 0L;
				}
				if (kind == "item")
				{
					r["isLock"] = 0L;
				}
				Add(c, s[0], r);
			}
			else
			{
				c.Update(s[0], r);
			}
			if (kind == "ticket")
			{
				if (count >= 0)
				{
					R.Add(r, charged ? "charge_count" : "free_count", count);
				}
				else
				{
					long free = Math.Min(-count, R.L(r, "free_count"));
					R.Add(r, "free_count", -free);
					R.Add(r, "charge_count", -(-count - free));
				}
			}
			else
			{
				R.Add(r, "count", count);
			}
			if (SupplyCount(kind, mstId) <= 0)
			{
				Remove(c, s[0], r);
			}
		}

		public Row NewEquipment(Changes c, string kind, long mstId)
		{
			Row m = Master.Need("mst_" + kind, mstId);
			var e = new Row
			{
				["id"] = Players.NextId().ToString(),
				["mst_" + kind + "_id"] = mstId,
				["training_value"] = 0L,
			};
			if (kind != "accessory")
			{
				e["max_training_value"] = R.L(m, "max_training_value");
			}
			e["training_count"] = 0L;
			for (int i = 1; i <= 6; i++)
			{
				e["mst_enchant_id_" + i] = R.L(m, "mst_enchant_id_" + i);
			}
			e["trn_character_stack_id"] = "0";
			e["isLock"] = 0L;
			Add(c, "trn_" + kind + "_stack", e);
			return e;
		}

		/// <summary>Equipment rows plus item rows: what the storage limit counts.</summary>
		public int StorageCount
		{
			get { return Equip.Tables.Sum(t => Trn[t].Count) + Trn["trn_item_stack"].Count; }
		}

		public void CheckStorage(int adding)
		{
			if (StorageCount + adding > R.L(Info, "max_storage_value"))
			{
				throw new GameError("所持数が最大数に達しています", 105);
			}
		}

		public void CheckCharacterRoom(int adding)
		{
			if (Trn["trn_character_stack"].Count + adding > R.L(Info, "max_unique_character_number"))
			{
				throw new GameError("志士の所持数が最大数に達しています", 106);
			}
		}

		/// <summary>The name a reward shows ("薬草", "銭貨"...).</summary>
		public static string Name(string kind, long subId)
		{
			switch (kind)
			{
				case "game_coin": return "銭貨";
				case "rg": return "金貨";
				case "adventure_point": return "銀貨";
				case "dungeon_release": return R.S(Master.Find("mst_dungeon", subId), "name");
				case "quest_release": return R.S(Master.Find("mst_quest", subId), "title");
				default: return R.S(Master.Find("mst_" + kind, subId), "name");
			}
		}

		/// <summary>Gives a reward of a kind (see server.reward_type in master.json); returns its line for item_string.</summary>
		public string Give(Changes c, string kind, long subId, long value, DateTime now)
		{
			switch (kind)
			{
				case "game_coin":
				case "free_rg":
				case "rg":
				case "adventure_point":
					R.Add(Info, kind == "rg" ? "free_rg" : kind, value);
					c.PlayerChanged = true;
					return Name(kind, 0) + " " + value + "枚";
				case "weapon":
				case "guard":
				case "accessory":
					for (int i = 0; i < value; i++)
					{
						NewEquipment(c, kind, subId);
					}
					break;
				case "character":
					for (int i = 0; i < value; i++)
					{
						NewCharacter(c, subId);
					}
					break;
				case "dungeon_release":
					Release(c, subId, now);
					return Name(kind, subId) + " 解放";
				case "quest_release":
					Master.Need("mst_quest", subId);
					if (!Quests.ContainsKey(subId))
					{
						Quests[subId] = Quest.None;
					}
					return Name(kind, subId) + " 解放";
				default:
					Supply(c, kind, subId, value);
					break;
			}
			return Name(kind, subId) + " ×" + value;
		}

		/// <summary>Opens a dungeon (trn_dungeon_release) unless it is open already.</summary>
		public void Release(Changes c, long mstDungeonId, DateTime now)
		{
			Row d = Master.Need("mst_dungeon", mstDungeonId);
			if (Trn["trn_dungeon_release"].Any(r => R.L(r, "mst_dungeon_id") == mstDungeonId))
			{
				return;
			}
			Add(c, "trn_dungeon_release", new Row
			{
				["id"] = Players.NextId().ToString(),
				["mst_dungeon_id"] = mstDungeonId,
				["start_datetime"] = R.Date(now),
				["end_datetime"] = R.S(d, "end_datetime") ?? "2099-12-31 23:59:59",
			});
		}

		#endregion
	}

	/// <summary>The add/update/delete lists of each trn table an answer reports (the XxxStack shape).</summary>
	public class Changes
	{
		readonly Dictionary<string, List<Row>[]> stacks = new Dictionary<string, List<Row>[]>();
		public readonly List<long> Book = new List<long>();
		public bool PlayerChanged;

		List<Row>[] Lists(string table)
		{
			List<Row>[] l;
			if (!stacks.TryGetValue(table, out l))
			{
				l = new[] { new List<Row>(), new List<Row>(), new List<Row>() };
				stacks[table] = l;
			}
			return l;
		}

		public void Add(string table, Row row)
		{
			Lists(table)[0].Add(row);
		}

		public void Update(string table, Row row)
		{
			var l = Lists(table);
			if (!l[0].Contains(row) && !l[1].Contains(row))
			{
				l[1].Add(row);
			}
		}

		public void Delete(string table, Row row)
		{
			var l = Lists(table);
			l[1].Remove(row);
			if (!l[0].Remove(row))
			{
				l[2].Add(row);
			}
		}

		public List<Row> Added(string table)
		{
			return Lists(table)[0];
		}

		public List<Row> Updated(string table)
		{
			return Lists(table)[1];
		}

		/// <summary>{add, update, delete} of one table: always all three arrays.</summary>
		public Row Stack(string table)
		{
			var l = Lists(table);
			return new Row { ["add"] = l[0].ToArray(), ["update"] = l[1].ToArray(), ["delete"] = l[2].ToArray() };
		}

		/// <summary>trn_character_book: {add: [mst_character_id...]}.</summary>
		public Row BookStack()
		{
			return new Row { ["add"] = Book.ToArray() };
		}

		/// <summary>Puts the stacks of these tables into an answer.</summary>
		public Row Into(Row answer, params string[] tables)
		{
			foreach (string t in tables)
			{
				answer[t] = Stack(t);
			}
			return answer;
		}

		/// <summary>The response.Reward shape: the 13 stacks, trn_character_book and trn_player.</summary>
		public Row Reward(Player p, Row into = null)
		{
			Row r = into ?? new Row();
			Into(r, "trn_accessory_stack", "trn_character_stack", "trn_dungeon_release", "trn_guard_stack", "trn_item_stack",
				"trn_jewel_stack", "trn_player_unit", "trn_seed_stack", "trn_summon_series", "trn_ticket_stack",
				"trn_training_stone_stack", "trn_weapon_stack");
			r["trn_character_book"] = BookStack();
			r["trn_player"] = p.Info;
			return r;
		}
	}
}
