/*
 * Reads the shop and summon master data and the player's ticket holdings from the local SQLite
 * database through SqliteManager, and writes a summon result into the local tables. Each reader
 * builds a query, turns every row into a model object, and falls back to an empty list, default
 * object or zero when the query fails. The exception is the ticket-summon reader, which returns
 * null instead. The write path applies the response's sections in a fixed order and stops at the
 * first failure.
 */
using System.Collections.Generic;

/// <summary>
/// ガチャ・ショップのDB関係のクラス
/// </summary>
public class GachaShopDatabase {

	/// <summary>
	/// 購入データの一覧を取得する
	/// </summary>
	public static List<Purchase> GetPurchaseList() {
		List<Purchase> purchase_list = new List<Purchase>();

		// プラットフォーム別のプロダクト取得
		int device_type = 1;
		// iPhone builds read device_type 1, and every other platform, including the editor, reads
		// 2.
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			device_type = 1;
		} else {
			device_type = 2;
		}

		// プロダクトを一覧で取得する
		string product_query = string.Format(
			"select * from mst_product where device_type = {0} order by price asc;", device_type);
		DataTable product_table = null;
		// A failed query leaves the list empty, so callers cannot tell a failure from an empty
		// catalog; products arrive cheapest first.
		if (SqliteManager.ExecuteQuery(product_query, out product_table)) {
			foreach (DataRow data_row in product_table.Rows) {
				Purchase purchase = new Purchase(data_row);
				purchase_list.Add(purchase);
			}
		}

		return purchase_list;
	}

	/// <summary>
	/// ガチャ情報を返す
	/// </summary>
	public static List<Gacha> GetSummonSeries() {
		List<Gacha> gacha_series = new List<Gacha>();
		// マスタから読む
		string query = "select * from mst_summon_series order by id desc;";
		DataTable table;
		if (SqliteManager.ExecuteQuery(query, out table)) {
			foreach (DataRow row in table.Rows) {
				gacha_series.Add(new Gacha(row));
			}
		}
		return gacha_series;
	}
	/// <summary>
	/// ガチャ情報を返す
	/// </summary>
	public static Gacha GetSummonSeries(int mst_summon_series_id) {
		string query = "select * from mst_summon_series where id = " + mst_summon_series_id;
		DataTable table;
		// Takes only the first row; when there is no row or the query fails, a default-constructed
		// Gacha is returned rather than null.
		if (SqliteManager.ExecuteQuery(query, out table) && table.Rows.Count != 0) {
			return new Gacha(table.Rows[0]);
		}
		return new Gacha();
	}

	/// <summary>
	/// Writes a summon response into the local tables: the book first, then stacks, units, series
	/// and tickets, weapons, guards and accessories, each as add, update, then delete. It returns
	/// false at the first failing step, and this method does not undo the steps that already
	/// succeeded.
	/// </summary>
	public static bool Gacha(response.response_GachaDoSummon gds) {
		// GachaDoSummon.book
		if (!gds.trn_character_book.InsertDatabase()) {
			return false;
		}
		// GachaDoSummon.stack
		if (!TrnManager.Insert<trn.trn_CharacterStack>(gds.trn_character_stack.add)) {
			return false;
		}
		// GachaDoSummon.unit
		if (!TrnManager.Insert<trn.trn_PlayerUnit>(gds.trn_player_unit.add)) {
			return false;
		}
		// GachaDoSummon.tmp 追加
		if (!TrnManager.Insert<trn.trn_SummonSeries>(gds.trn_summon_series.add)) {
			return false;
		}
		// GachaDoSummon.tmp 更新
		if (!TrnManager.Update<trn.trn_SummonSeries>(gds.trn_summon_series.update)) {
			return false;
		}
		// GachaDoSummon.tmp 削除
		if (!TrnManager.Delete<trn.trn_SummonSeries>(gds.trn_summon_series.delete) ){
			return false;
		}
		// GachaDoSummon.TicketStack 追加
		if (!TrnManager.Insert<trn.trn_TicketStack>(gds.trn_ticket_stack.add)) {
			return false;
		}
		// GachaDoSummon.TicketStack 更新
		if (!TrnManager.Update<trn.trn_TicketStack>(gds.trn_ticket_stack.update)) {
			return false;
		}
		// GachaDoSummon.TicketStack 削除
		if (!TrnManager.Delete<trn.trn_TicketStack>(gds.trn_ticket_stack.delete)) {
			return false;
		}
		// GachaDoSummon.WeaponStack 追加
		if (!TrnManager.Insert<trn.trn_WeaponStack>(gds.trn_weapon_stack.add)) {
			return false;
		}
		// GachaDoSummon.WeaponStack 更新
		if (!TrnManager.Update<trn.trn_WeaponStack>(gds.trn_weapon_stack.update)) {
			return false;
		}
		// GachaDoSummon.WeaponStack 削除
		if (!TrnManager.Delete<trn.trn_WeaponStack>(gds.trn_weapon_stack.delete)) {
			return false;
		}
		// GachaDoSummon.GuardStack 追加
		if (!TrnManager.Insert<trn.trn_GuardStack>(gds.trn_guard_stack.add)) {
			return false;
		}
		// GachaDoSummon.GuardStack 更新
		if (!TrnManager.Update<trn.trn_GuardStack>(gds.trn_guard_stack.update)) {
			return false;
		}
		// GachaDoSummon.GuardStack 削除
		if (!TrnManager.Delete<trn.trn_GuardStack>(gds.trn_guard_stack.delete)) {
			return false;
		}
		// GachaDoSummon.AccessoryStack 追加
		if (!TrnManager.Insert<trn.trn_AccessoryStack>(gds.trn_accessory_stack.add)) {
			return false;
		}
		// GachaDoSummon.AccessoryStack 更新
		if (!TrnManager.Update<trn.trn_AccessoryStack>(gds.trn_accessory_stack.update)) {
			return false;
		}
		// GachaDoSummon.AccessoryStack 削除
		if (!TrnManager.Delete<trn.trn_AccessoryStack>(gds.trn_accessory_stack.delete)) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// チケットIDから保持枚数を取得する
	/// </summary>
	public static int GetTicketCount(int mst_ticket_id) {
		int count = 0;
		string query = string.Format("select * from trn_ticket_stack where mst_ticket_id = {0};"
			, mst_ticket_id);
		DataTable table;
		if (SqliteManager.ExecuteQuery(query, out table)) {
			// Only the first matching row counts; with no row, or a failed query, the result stays
			// 0.
			if (table.Rows.Count != 0) {
				var ticket_stack = new trn.trn_TicketStack(table.Rows[0]);
				// The held total is paid plus free tickets, for example charge_count 3 and
				// free_count 2 give 5.
				count = ticket_stack.charge_count + ticket_stack.free_count;
			}
		}
		return count;
	}

	/// <summary>
	/// チケットを使用するガチャを取得する
	/// </summary>
	public static List<DataRow> GetTicketGachaData() {
		// Joins the pay_type 3 summon series to the player's ticket stacks by ticket id, so a
		// series appears only if a stack row exists for its ticket; possession carries the summed
		// ticket count.
		string query = "select tb1.*, charge_count+free_count possession\n"
			+ "  from trn_ticket_stack tts join (select * from mst_summon_series where pay_type=3) tb1\n"
			+ "  on tts.mst_ticket_id=tb1.mst_ticket_id;";
		DataTable table;
		if (!SqliteManager.ExecuteQuery(query, out table)) {
			// Unlike the other readers, a failed query here yields null, so callers must check for
			// it.
			return null;
		}
		return table.Rows;
	}
}
