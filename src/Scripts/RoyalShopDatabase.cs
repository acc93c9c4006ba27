/*
 * Reads the royal-shop product list from the local SQLite database and applies a purchase response
 * to the local tables. GetRoyalShopList turns a list type into a WHERE clause and left-joins
 * purchase counts, so never-bought items read 0. It wraps each row in common.RoyalShop. IsSpecial
 * reuses that list to test whether any stock-limited item is inside its sale window. Buy writes
 * each non-null part of the response through Write in a fixed order and returns false at the first
 * failure, without running the later writes.
 */
using System.Collections.Generic;
using System.Data;

using trn;

/// <summary>
/// 御用達のDB関係のクラス
/// </summary>
public class RoyalShopDatabase
{
	public RoyalShopDatabase()
	{
	}

	#region 商品一覧

	/// <summary>
	/// 限定の商品（在庫数が決まっている商品）が販売期間中にあるか
	/// </summary>
	public static bool IsSpecial()
	{
		// The Special list holds every item with stock above 0, whatever its sale period; the
		// period is tested row by row below.
		common.RoyalShop[] royalShop = GetRoyalShopList(def.RoyalShopType.Special);
		// For the Special type, null can only come from a failed query, and it is read as "no
		// special item".
		if (royalShop == null)
		{
			return false;
		}
		for (int i = 0; i < royalShop.Length; i++)
		{
			// Returns true at the first item whose start/end window contains the current time; an
			// empty array falls through to false.
			if (GameManager.instance.IsInPeriod(royalShop[i].Start_datetime, royalShop[i].End_datetime))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 御用達の商品一覧を取得する（購入数は trn_royal_shop から、未購入なら 0）
	/// 限定は在庫数が決まっている商品（stock > 0）、道具・志士・装備はカテゴリで分ける（限定の商品も含む）
	/// </summary>
	/// <param name="type">一覧の種類（def.RoyalShopType）</param>
	public static common.RoyalShop[] GetRoyalShopList(int type)
	{
		string where;
		// Only Special filters on stock; the other three types filter on category alone, so
		// stock-limited items also appear in their category list.
		if (type == def.RoyalShopType.Special)
		{
			where = "m.stock>0";
		}
		else if (type == def.RoyalShopType.Item)
		{
			where = string.Format("m.category in ({0}, {1}, {2}, {3}, {4})",
				(int)def.RoyalShopCategory.Item, (int)def.RoyalShopCategory.Ticket, (int)def.RoyalShopCategory.TrainingStone,
				(int)def.RoyalShopCategory.Jewel, (int)def.RoyalShopCategory.Seed);
		}
		else if (type == def.RoyalShopType.Character)
		{
			where = string.Format("m.category={0}", (int)def.RoyalShopCategory.Character);
		}
		else if (type == def.RoyalShopType.Equipment)
		{
			where = string.Format("m.category in ({0}, {1}, {2})",
				(int)def.RoyalShopCategory.Weapon, (int)def.RoyalShopCategory.Guard, (int)def.RoyalShopCategory.Accessory);
		}
		else
		{
			// An unknown type gives null rather than an empty array, so callers must null-check.
			return null;
		}

		// ifnull turns a missing trn_royal_shop row into buy_num 0. Ordering by sort and then id
		// keeps the order fixed when sort values tie.
		var query = string.Format("select m.*, ifnull(t.buy_num, 0) as buy_num\nfrom mst_royal_shop as m left join trn_royal_shop as t on t.mst_royal_shop_id=m.id\nwhere {0}\norder by m.sort, m.id;", where);
		DataTable dt;
		// A failed query returns null; a successful query with no rows returns an empty array.
		if (!SqliteManager.ExecuteQuery(query, out dt))
		{
			return null;
		}

		var list = new List<common.RoyalShop>();
		foreach (DataRow row in dt.Rows)
		{
			list.Add(new common.RoyalShop(row));
		}
		return list.ToArray();
	}

	#endregion

	#region 通信結果の反映

	/// <summary>
	/// 購入結果をDBに反映する（依存関係を考慮した順番：キャラクター → ユニット → 物品）
	/// </summary>
	/// <param name="rrsb">御用達 購入のレスポンス</param>
	public static bool Buy(response.response_RoyalShopBuy rrsb)
	{
		//キャラクター図鑑
		if (rrsb.trn_character_book != null && !rrsb.trn_character_book.InsertDatabase())
		{
			// A null section is skipped. The first failing section returns false, and the tables
			// after it in this sequence are not written.
			return false;
		}
		//キャラクター
		if (rrsb.trn_character_stack != null && !Write<trn_CharacterStack>(rrsb.trn_character_stack.add, rrsb.trn_character_stack.update, rrsb.trn_character_stack.delete))
		{
			return false;
		}
		//プレイヤーユニット
		if (rrsb.trn_player_unit != null && !Write<trn_PlayerUnit>(rrsb.trn_player_unit.add, rrsb.trn_player_unit.update, rrsb.trn_player_unit.delete))
		{
			return false;
		}
		//武器
		if (rrsb.trn_weapon_stack != null && !Write<trn_WeaponStack>(rrsb.trn_weapon_stack.add, rrsb.trn_weapon_stack.update, rrsb.trn_weapon_stack.delete))
		{
			return false;
		}
		//防具
		if (rrsb.trn_guard_stack != null && !Write<trn_GuardStack>(rrsb.trn_guard_stack.add, rrsb.trn_guard_stack.update, rrsb.trn_guard_stack.delete))
		{
			return false;
		}
		//アクセサリ
		if (rrsb.trn_accessory_stack != null && !Write<trn_AccessoryStack>(rrsb.trn_accessory_stack.add, rrsb.trn_accessory_stack.update, rrsb.trn_accessory_stack.delete))
		{
			return false;
		}
		//アイテム
		if (rrsb.trn_item_stack != null && !Write<trn_ItemStack>(rrsb.trn_item_stack.add, rrsb.trn_item_stack.update, rrsb.trn_item_stack.delete))
		{
			return false;
		}
		//勾玉
		if (rrsb.trn_jewel_stack != null && !Write<trn_JewelStack>(rrsb.trn_jewel_stack.add, rrsb.trn_jewel_stack.update, rrsb.trn_jewel_stack.delete))
		{
			return false;
		}
		//鍛錬石
		if (rrsb.trn_training_stone_stack != null && !Write<trn_TrainingStoneStack>(rrsb.trn_training_stone_stack.add, rrsb.trn_training_stone_stack.update, rrsb.trn_training_stone_stack.delete))
		{
			return false;
		}
		//精霊の種
		if (rrsb.trn_seed_stack != null && !Write<trn_SeedStack>(rrsb.trn_seed_stack.add, rrsb.trn_seed_stack.update, rrsb.trn_seed_stack.delete))
		{
			return false;
		}
		//チケット
		if (rrsb.trn_ticket_stack != null && !Write<trn_TicketStack>(rrsb.trn_ticket_stack.add, rrsb.trn_ticket_stack.update, rrsb.trn_ticket_stack.delete))
		{
			return false;
		}
		//御用達の購入数
		if (rrsb.trn_royal_shop != null && !Write<trn_RoyalShop>(rrsb.trn_royal_shop.add, rrsb.trn_royal_shop.update, rrsb.trn_royal_shop.delete))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// スタックの追加・更新・削除をDBに反映する
	/// </summary>
	private static bool Write<T>(T[] add, T[] update, T[] delete) where T : TrnBase
	{
		// && short-circuits: if the insert fails, update and delete are not attempted, and if the
		// update fails, the delete is skipped. The arrays go to TrnManager exactly as received
		// from the response.
		return TrnManager.Insert<T>(add) && TrnManager.Update<T>(update) && TrnManager.Delete<T>(delete);
	}

	#endregion
}
