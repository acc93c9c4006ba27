// Part of the game-server stand-in (the real game server is not available): Boltac's shop (buy, sell), the royal
// purveyor, the blacksmith (training), enchanting, the gacha (summon) and equipment changes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	/// <summary>Equipment slots of trn_player_unit and the part ids the game sends (StatusScene.partIds).</summary>
	public static class Equip
	{
		public static readonly string[] Parts =
		{
			"weapon_1", "weapon_2", "shield", "helmet", "armor", "gloves", "foot", "mantle", "accessories_1", "accessories_2", "accessories_3",
		};

		public static readonly string[] Tables = { "trn_weapon_stack", "trn_guard_stack", "trn_accessory_stack" };

		/// <summary>part id → slot: 1 weapon_1, 2 weapon_2, 3 shield, 4 helmet, 5 armor, 6 gloves, 7 foot, 8 mantle, 9-11 accessories.</summary>
		static readonly string[] byPartId = { null, "weapon_1", "weapon_2", "shield", "helmet", "armor", "gloves", "foot", "mantle", "accessories_1", "accessories_2", "accessories_3" };

		/// <summary>mst_guard.type that fits each guard slot (StatusScene.getGuardType).</summary>
		static readonly Dictionary<string, long> guardType = new Dictionary<string, long>
		{
			["helmet"] = 1, ["gloves"] = 2, ["armor"] = 3, ["mantle"] = 4, ["foot"] = 5, ["shield"] = 6,
		};

		public static string Part(long partId)
		{
			if (partId < 1 || partId >= byPartId.Length)
			{
				throw new GameError("装備部位が正しくありません", 150);
			}
			return byPartId[partId];
		}

		public static string Kind(string part)
		{
			return part.StartsWith("weapon") ? "weapon" : part.StartsWith("accessories") ? "accessory" : "guard";
		}

		/// <summary>boltac_shop_kind / enchant_kind (goodsType + 1): 1 weapon, 2 guard, 3 accessory, 4 item.</summary>
		public static string KindOf(long kind)
		{
			switch (kind)
			{
				case 1: return "weapon";
				case 2: return "guard";
				case 3: return "accessory";
				case 4: return "item";
				default: throw new GameError("種類が正しくありません", 151);
			}
		}

		/// <summary>The equipment row of a storage id, whichever of the three tables holds it.</summary>
		public static Row Find(Player p, long id, out string kind)
		{
			foreach (string k in new[] { "weapon", "guard", "accessory" })
			{
				Row r = p.Row("trn_" + k + "_stack", id);
				if (r != null)
				{
					kind = k;
					return r;
				}
			}
			throw new GameError("所持していない装備です", 404);
		}

		/// <summary>Puts storage ids into slots of one character (0 empties a slot); the items they replace go to storage.</summary>
		public static void SetSlots(Player p, Changes c, long characterId, Dictionary<string, long> slots)
		{
			p.Need("trn_character_stack", characterId);
			p.CheckNotOut(characterId);
			Row unit = p.Unit(characterId);
			foreach (var slot in slots)
			{
				long current = R.L(unit, "equipment_" + slot.Key);
				if (current != 0)
				{
					Row old = p.Row("trn_" + Kind(slot.Key) + "_stack", current);
					if (old != null)
					{
						R.Set(old, "trn_character_stack_id", 0);
						c.Update("trn_" + Kind(slot.Key) + "_stack", old);
					}
					R.Set(unit, "equipment_" + slot.Key, 0);
				}
			}
			foreach (var slot in slots.Where(s => s.Value != 0))
			{
				string kind = Kind(slot.Key);
				string table = "trn_" + kind + "_stack";
				Row item = p.Need(table, slot.Value);
				long owner = R.L(item, "trn_character_stack_id");
				if (owner != 0 && owner != characterId)
				{
					throw new GameError("他の志士が装備しています", 152);
				}
				if (kind == "guard" && R.L(Master.Need("mst_guard", R.L(item, "mst_guard_id")), "type") != guardType[slot.Key])
				{
					throw new GameError("この部位には装備できません", 153);
				}
				foreach (string other in Parts.Where(x => x != slot.Key && Kind(x) == kind && R.L(unit, "equipment_" + x) == slot.Value))
				{
					R.Set(unit, "equipment_" + other, 0);
				}
				R.Set(item, "trn_character_stack_id", characterId);
				R.Set(unit, "equipment_" + slot.Key, slot.Value);
				c.Update(table, item);
			}
			c.Update("trn_player_unit", unit);
		}
	}

	public static class ShopHandlers
	{
		public static void Register(Dictionary<string, Func<Ctx, Row>> routes)
		{
			routes["boltacshop/buy"] = BoltacBuy;
			routes["boltacshop/sell"] = BoltacSell;
			routes["royalshop/buy"] = c => RoyalBuy(c, false);
			routes["royalshop/buy_adeventure"] = c => RoyalBuy(c, true);
			routes["training/training"] = Training;
			routes["boltacenchantgrant/enchantgrant"] = Enchant;
			routes["gacha/do_summon"] = Summon;
			routes["equipment/equip"] = EquipOne;
			routes["equipment/remove_all"] = RemoveAll;
			routes["equipment/equip_all"] = EquipAll;
		}

		static void CheckPeriod(Row m, string start, string end, DateTime now)
		{
			DateTime from, to;
			if (DateTime.TryParse(R.S(m, start), out from) && now < from || DateTime.TryParse(R.S(m, end), out to) && now > to)
			{
				throw new GameError("販売期間外です", 160);
			}
		}

		static readonly string[] goodsTables = { "trn_weapon_stack", "trn_guard_stack", "trn_accessory_stack", "trn_item_stack" };

		/// <summary>Boltac's shop: price × count in 銭貨 from mst_boltac_shop, stock per player, storage limit.</summary>
		static Row BoltacBuy(Ctx c)
		{
			Player p = c.P;
			long shopId = c.L("shop_stacks_update_request[item][0][mst_boltac_shop_id]");
			long count = c.L("shop_stacks_update_request[item][0][count]");
			Row m = Master.Need("mst_boltac_shop", shopId);
			if (count < 1)
			{
				throw new GameError("購入数が正しくありません", 161);
			}
			CheckPeriod(m, "start_datetime", "end_datetime", c.Now);
			Row bought = p.T("trn_boltac_shop").FirstOrDefault(r => R.L(r, "mst_boltac_shop_id") == shopId);
			long stock = R.L(m, "stock");
			if (stock > 0 && R.L(bought, "buy_num") + count > stock)
			{
				throw new GameError("売り切れです", 162);
			}
			string kind = Equip.KindOf(R.L(m, "kind"));
			long sub = R.L(m, "sub_id");
			if (kind == "item")
			{
				if (p.SupplyCount("item", sub) + count > 9999)
				{
					throw new GameError("所持数が9999個を超えて購入することは出来ません", 163);
				}
				p.CheckStorage(p.SupplyRow("item", sub) == null ? 1 : 0);
			}
			else
			{
				p.CheckStorage((int)count);
			}
			p.Pay("game_coin", R.L(m, "price") * count);

			var ch = new Changes();
			p.Give(ch, kind, sub, count, c.Now);
			if (bought == null)
			{
				bought = new Row { ["id"] = Players.NextId().ToString(), ["mst_boltac_shop_id"] = shopId, ["buy_num"] = 0L };
				p.Add(ch, "trn_boltac_shop", bought);
			}
			else
			{
				ch.Update("trn_boltac_shop", bought);
			}
			R.Add(bought, "buy_num", count);
			return ch.Into(Resp.WithPlayer(p), "trn_weapon_stack", "trn_guard_stack", "trn_accessory_stack", "trn_item_stack", "trn_boltac_shop");
		}

		/// <summary>Sells storage rows for their mst sale_price (an item row sells its whole count); equipped ones refuse.</summary>
		static Row BoltacSell(Ctx c)
		{
			Player p = c.P;
			List<string> kinds = c.Indexed("sale_stacks_update_request[item]", "[boltac_shop_kind]");
			List<string> ids = c.Indexed("sale_stacks_update_request[item]", "[trn_storage_stack_id]");
			if (ids.Count == 0 || ids.Count != kinds.Count)
			{
				throw new GameError("売却する品物がありません", 164);
			}
			var ch = new Changes();
			long total = 0;
			for (int i = 0; i < ids.Count; i++)
			{
				string kind = Equip.KindOf(long.Parse(kinds[i]));
				string table = "trn_" + kind + "_stack";
				Row row = p.Need(table, long.Parse(ids[i]));
				if (kind != "item" && R.L(row, "trn_character_stack_id") != 0)
				{
					throw new GameError("装備中の品物は売却できません", 165);
				}
				Row m = Master.Need("mst_" + kind, R.L(row, "mst_" + kind + "_id"));
				total += R.L(m, "sale_price") * (kind == "item" ? R.L(row, "count") : 1);
				p.Remove(ch, table, row);
			}
			R.Add(p.Info, "game_coin", total);
			return ch.Into(Resp.WithPlayer(p), "trn_weapon_stack", "trn_guard_stack", "trn_accessory_stack", "trn_item_stack");
		}

		/// <summary>The royal purveyor: price_rg paid in 金貨, or in 銀貨 for adventure_point_flg lines (buy_adeventure).</summary>
		static Row RoyalBuy(Ctx c, bool adventure)
		{
			Player p = c.P;
			long shopId = c.L("royal_shop[mst_royal_shop_id]");
			Row m = Master.Need("mst_royal_shop", shopId);
			if ((R.L(m, "adventure_point_flg") == 1) != adventure)
			{
				throw new GameError("この商品は" + (adventure ? "金貨" : "銀貨") + "で購入してください", 166);
			}
			CheckPeriod(m, "start_datetime", "end_datetime", c.Now);
			Row bought = p.T("trn_royal_shop").FirstOrDefault(r => R.L(r, "mst_royal_shop_id") == shopId);
			long stock = R.L(m, "stock");
			if (stock > 0 && R.L(bought, "buy_num") >= stock)
			{
				throw new GameError("売り切れです", 162);
			}
			// category numbers are the reward_type numbers (def.RoyalShopCategory = def.RewardType)
			string kind = R.S(Master.Setting("reward_type"), R.L(m, "category").ToString());
			if (kind == null)
			{
				throw new GameError("商品の種類が正しくありません", 167);
			}
			long quantity = Math.Max(1, R.L(m, "quantity"));
			if (kind == "character")
			{
				p.CheckCharacterRoom((int)quantity);
			}
			else if (kind == "weapon" || kind == "guard" || kind == "accessory")
			{
				p.CheckStorage((int)quantity);
			}
			else if (kind == "item" && p.SupplyRow("item", R.L(m, "mst_id")) == null)
			{
				p.CheckStorage(1);
			}
			p.Pay(adventure ? "adventure_point" : "rg", R.L(m, "price_rg"));

			var ch = new Changes();
			p.Give(ch, kind, R.L(m, "mst_id"), quantity, c.Now);
			if (bought == null)
			{
				bought = new Row { ["id"] = Players.NextId().ToString(), ["mst_royal_shop_id"] = shopId, ["buy_num"] = 0L };
				p.Add(ch, "trn_royal_shop", bought);
			}
			else
			{
				ch.Update("trn_royal_shop", bought);
			}
			R.Add(bought, "buy_num", 1);
			Row r = ch.Into(Resp.WithPlayer(p), "trn_character_stack", "trn_player_unit", "trn_weapon_stack", "trn_guard_stack",
				"trn_accessory_stack", "trn_item_stack", "trn_jewel_stack", "trn_training_stone_stack", "trn_seed_stack",
				"trn_ticket_stack", "trn_royal_shop");
			r["trn_character_book"] = ch.BookStack();
			return r;
		}

		/// <summary>An index (1-based) drawn by the weights value_1..value_n of a master row.</summary>
		public static int Draw(Player p, Row m, int n)
		{
			long sum = 0;
			for (int i = 1; i <= n; i++)
			{
				sum += R.L(m, "value_" + i);
			}
			if (sum <= 0)
			{
				return 1;
			}
			long roll = p.Rng.NextInt64(sum);
			for (int i = 1; i <= n; i++)
			{
				roll -= R.L(m, "value_" + i);
				if (roll < 0)
				{
					return i;
				}
			}
			return n;
		}

		public static bool Roll(Player p, long percent)
		{
			return p.Rng.Next(100) < percent;
		}

		/// <summary>鍛錬: a stone of kind &lt; 3 raises training_value (up to max_training_value), kind &gt;= 3 raises
		/// max_training_value (up to the highest mst_training_status.training); cost and chance from mst_training.</summary>
		static Row Training(Ctx c)
		{
			Player p = c.P;
			long stoneId = c.L("equipment_training[mst_training_stone_id]");
			string kind;
			Row item = Equip.Find(p, c.L("equipment_training[trn_storage_stack_id]"), out kind);
			Row stone = Master.Need("mst_training_stone", stoneId);
			if (p.SupplyCount("training_stone", stoneId) < 1)
			{
				throw new GameError(R.S(stone, "name") + "が不足しています", 104);
			}
			bool raiseLimit = R.L(stone, "kind") >= 3;
			long mstId = R.L(item, "mst_" + kind + "_id");
			long limit = Master.Rows("mst_training_status").Where(s => R.L(s, "sub_id") == mstId).Select(s => R.L(s, "training")).DefaultIfEmpty(0).Max();
			long value = R.L(item, raiseLimit ? "max_training_value" : "training_value");
			if (raiseLimit ? kind == "accessory" || value >= limit : value >= R.L(item, "max_training_value"))
			{
				throw new GameError("これ以上鍛錬できません", 170);
			}
			Row mst = Master.Rows("mst_training").FirstOrDefault(t => R.L(t, "training") == value);
			if (mst == null)
			{
				throw new GameError("これ以上鍛錬できません", 170);
			}
			p.Pay("game_coin", R.L(mst, raiseLimit ? "game_coin_2" : "game_coin_1"));

			var ch = new Changes();
			p.Supply(ch, "training_stone", stoneId, -1);
			bool success = Roll(p, R.L(mst, raiseLimit ? "success_percent_2" : "success_percent"));
			if (success)
			{
				long add = Draw(p, stone, 10);
				if (raiseLimit)
				{
					R.Set(item, "max_training_value", Math.Min(limit, value + add));
				}
				else
				{
					R.Set(item, "training_value", Math.Min(R.L(item, "max_training_value"), value + add));
				}
			}
			R.Add(item, "training_count", 1);
			ch.Update("trn_" + kind + "_stack", item);
			Row r = ch.Into(Resp.WithPlayer(p), "trn_training_stone_stack", "trn_weapon_stack", "trn_guard_stack", "trn_accessory_stack");
			r["training_result"] = new Row { ["status"] = success ? 1 : 0 };
			return r;
		}

		/// <summary>改良: the jewel gives one of the enchants mst_shop_enchant_lot lists for (kind, jewel_id) — its
		/// category column is the mst_enchant id — into the first empty of the three slots the game shows (Equipment.GetEnchants).</summary>
		static Row Enchant(Ctx c)
		{
			Player p = c.P;
			long kindNo = c.L("enchant_request[enchant_kind]");
			string kind = Equip.KindOf(kindNo);
			long jewelId = c.L("enchant_request[mst_jewel_id]");
			Row item = p.Need("trn_" + kind + "_stack", c.L("enchant_request[trn_storage_stack_id]"));
			Master.Need("mst_jewel", jewelId);
			List<long> lots = Master.Rows("mst_shop_enchant_lot")
				.Where(l => R.L(l, "kind") == kindNo && R.L(l, "jewel_id") == jewelId)
				.Select(l => R.L(l, "category")).ToList();
			if (lots.Count == 0)
			{
				throw new GameError("この宝玉はこの装備に使えません", 171);
			}
			int slot = Enumerable.Range(1, 3).FirstOrDefault(i => R.L(item, "mst_enchant_id_" + i) == 0);
			if (slot == 0)
			{
				throw new GameError("これ以上改良できません", 172);
			}
			var ch = new Changes();
			p.Supply(ch, "jewel", jewelId, -1);
			long enchant = lots[p.Rng.Next(lots.Count)];
			Master.Need("mst_enchant", enchant);
			R.Set(item, "mst_enchant_id_" + slot, enchant);
			ch.Update("trn_" + kind + "_stack", item);
			Row r = ch.Into(Resp.WithPlayer(p), "trn_jewel_stack", "trn_weapon_stack", "trn_guard_stack", "trn_accessory_stack");
			r["enchant_result"] = new Row { ["status"] = 1 };
			return r;
		}

		/// <summary>召喚: pays by pay_type (server.gacha_pay_type), draws play_count characters among mst_character
		/// get_flg 1; door = each one's rarity; every bonus_play_count pulls gives bonus tickets.</summary>
		static Row Summon(Ctx c)
		{
			Player p = c.P;
			long seriesId = c.L("summon_series[mst_summon_series_id]");
			Row m = Master.Need("mst_summon_series", seriesId);
			CheckPeriod(m, "start_date", "end_date", c.Now);
			long count = Math.Max(1, R.L(m, "play_count"));
			p.CheckCharacterRoom((int)count);

			var ch = new Changes();
			switch (R.S(Master.Setting("gacha_pay_type"), R.L(m, "pay_type").ToString()))
			{
				case "rg":
					p.Pay("rg", R.L(m, "use_point"));
					break;
				case "adventure_point":
					p.Pay("adventure_point", R.L(m, "use_point"));
					break;
				case "ticket":
					p.Supply(ch, "ticket", R.L(m, "mst_ticket_id"), -Math.Max(1, R.L(m, "use_ticket_count")));
					break;
			}
			List<Row> pool = Master.Rows("mst_character").Where(x => R.L(x, "get_flg") == 1).ToList();
			var doors = new List<long>();
			for (int i = 0; i < count; i++)
			{
				Row pick = pool[p.Rng.Next(pool.Count)];
				p.NewCharacter(ch, R.L(pick, "id"));
				doors.Add(R.L(pick, "rare"));
			}

			Row series = p.T("trn_summon_series").FirstOrDefault(s => R.L(s, "mst_summon_series_id") == seriesId);
			if (series == null)
			{
				series = new Row { ["id"] = Players.NextId().ToString(), ["mst_summon_series_id"] = seriesId, ["count"] = 0L };
				p.Add(ch, "trn_summon_series", series);
			}
			else
			{
				ch.Update("trn_summon_series", series);
			}
			R.Add(series, "count", 1);
			long bonusEvery = R.L(m, "bonus_play_count");
			if (bonusEvery > 0 && R.L(series, "count") % bonusEvery == 0 && R.L(m, "bonus_ticket_id") != 0)
			{
				p.Supply(ch, "ticket", R.L(m, "bonus_ticket_id"), R.L(m, "bonus_ticket_count"));
			}

			Row r = ch.Into(Resp.WithPlayer(p), "trn_character_stack", "trn_player_unit", "trn_summon_series", "trn_ticket_stack",
				"trn_weapon_stack", "trn_guard_stack", "trn_accessory_stack");
			r["door"] = doors.ToArray();
			r["trn_character_book"] = ch.BookStack();
			return r;
		}

		static Row EquipAnswer(Player p, Changes ch)
		{
			return ch.Into(Resp.Ok(), "trn_player_unit", "trn_weapon_stack", "trn_guard_stack", "trn_accessory_stack");
		}

		static Row EquipOne(Ctx c)
		{
			Player p = c.P;
			var ch = new Changes();
			string part = Equip.Part(c.L("equipment[part]"));
			Equip.SetSlots(p, ch, c.L("equipment[trn_character_stack_id]"),
				new Dictionary<string, long> { [part] = c.L("equipment[trn_storage_stack_id]") });
			return EquipAnswer(p, ch);
		}

		static Row RemoveAll(Ctx c)
		{
			Player p = c.P;
			var ch = new Changes();
			List<string> ids = c.Indexed("equipment[trn_character_stack_id]", "");
			foreach (string id in ids)
			{
				Equip.SetSlots(p, ch, long.Parse(id), Equip.Parts.ToDictionary(x => x, x => 0L));
			}
			return EquipAnswer(p, ch);
		}

		static Row EquipAll(Ctx c)
		{
			Player p = c.P;
			var ch = new Changes();
			var slots = new Dictionary<string, long>();
			foreach (string part in Equip.Parts)
			{
				if (c.F("equipment[equipment_" + part + "]") != null)
				{
					slots[part] = c.L("equipment[equipment_" + part + "]");
				}
			}
			Equip.SetSlots(p, ch, c.L("equipment[trn_character_stack_id]"), slots);
			return EquipAnswer(p, ch);
		}
	}
}
