/*
 * Reads consumable stacks (tickets, training stones, jewels, seeds) with their master rows from
 * SQLite and wraps each result row in a Supply-derived object or an mst_ master object. GetStack
 * picks a query by SupplyType and hands tickets to GetTicketStack. These per-item queries start
 * from the master table and left join the player's stack, so an item never held still returns its
 * master data with a count of zero. GetJewelStacks and GetTrainingStoneStacks list only stacks
 * with a positive count that fit one kind of equipment, and the three master getters share
 * GetMasterRow.
 */
using System.Collections.Generic;
using System.Data;
using mst;

/// <summary>
/// 消耗品（チケット・鍛錬石・勾玉・精霊の種）のDB関係のクラス
/// </summary>
public class SupplyDatabase
{
    #region 所持数

    /// <summary>
    /// 消耗品をマスターの情報と所持数付きで返す（未所持なら所持数 0）
    /// </summary>
    /// <param name="type">消耗品の種類</param>
    /// <param name="mst_id">消耗品のマスターのid</param>
    /// <returns>種類に応じた Ticket / TrainingStone / Jewel / Seed（マスターにない場合は空のもの）</returns>
    public static Supply GetStack(def.SupplyType type, int mst_id)
    {
        string query;
        switch (type)
        {
            case def.SupplyType.ticket:
                return GetTicketStack(mst_id);
            case def.SupplyType.training_stone:
                // The master table is on the left of the join, so a stone without a stack row
                // still yields one row, with ifnull turning the missing id and count into 0.
                query = string.Format(
                    "select ifnull(t.id, 0) as id, m.id as mst_training_stone_id, ifnull(t.count, 0) as count,\n" +
                    "  m.name, m.kind, m.value_1, m.value_2, m.value_3, m.value_4, m.value_5,\n" +
                    "  m.value_6, m.value_7, m.value_8, m.value_9, m.value_10, m.description, m.asset_bundle_id\n" +
                    "  from mst_training_stone as m left join trn_training_stone_stack as t on t.mst_training_stone_id=m.id\n" +
                    "  where m.id={0};",
                    mst_id);
                break;
            case def.SupplyType.jewel:
                query = string.Format(
                    "select ifnull(t.id, 0) as id, m.id as mst_jewel_id, ifnull(t.count, 0) as count,\n" +
                    "  m.name, m.description, m.asset_bundle_id\n" +
                    "  from mst_jewel as m left join trn_jewel_stack as t on t.mst_jewel_id=m.id\n" +
                    "  where m.id={0};",
                    mst_id);
                break;
            case def.SupplyType.seed:
                query = string.Format(
                    "select ifnull(t.id, 0) as id, m.id as mst_seed_id, ifnull(t.count, 0) as count,\n" +
                    "  m.name, m.description, m.success_percent, m.asset_bundle_id\n" +
                    "  from mst_seed as m left join trn_seed_stack as t on t.mst_seed_id=m.id\n" +
                    "  where m.id={0};",
                    mst_id);
                break;
            default:
                // Any type other than the four handled here returns null before a query runs.
                return null;
        }

        DataTable dt;
        DataRow row = null;
        // row stays null when the query fails or the master has no row with this id; the switch
        // below then builds an empty object of the requested type.
        if (SqliteManager.ExecuteQuery(query, out dt) && dt.Rows.Count > 0)
        {
            row = dt.Rows[0];
        }

        switch (type)
        {
            case def.SupplyType.training_stone:
                return row != null ? new TrainingStone(row) : new TrainingStone();
            case def.SupplyType.jewel:
                return row != null ? new Jewel(row) : new Jewel();
            // Only training_stone, jewel and seed can reach this switch, so default stands for
            // seed.
            default:
                return row != null ? new Seed(row) : new Seed();
        }
    }

    /// <summary>
    /// チケットをマスターの情報と所持枚数付きで返す（未所持なら 0 枚）
    /// </summary>
    /// <param name="mst_ticket_id">チケットのマスターのid</param>
    public static Ticket GetTicketStack(int mst_ticket_id)
    {
        // With no stack row, charge_count + free_count is null and ifnull turns it into 0; SQL
        // also gives null for the sum when either count is null in an existing row, so count is 0
        // then too.
        var query = string.Format(
            "select m.id as mst_ticket_id, ifnull(t.charge_count, 0) as charge_count, ifnull(t.free_count, 0) as free_count,\n" +
            "  ifnull(t.charge_count + t.free_count, 0) as count, m.name, m.description, m.asset_bundle_id\n" +
            "  from mst_ticket as m left join trn_ticket_stack as t on t.mst_ticket_id=m.id\n" +
            "  where m.id={0};",
            mst_ticket_id);

        DataTable dt;
        if (SqliteManager.ExecuteQuery(query, out dt) && dt.Rows.Count > 0)
        {
            return new Ticket(dt.Rows[0]);
        }

        // When the query fails or the ticket has no master row, an empty Ticket is returned that
        // still carries the requested mst_ticket_id.
        var ticket = new Ticket();
        ticket.mst_ticket_id = mst_ticket_id;
        return ticket;
    }

    /// <summary>
    /// 装備の改良に使える所持勾玉の一覧を返す
    /// 使える勾玉は mst_shop_enchant_lot の kind（改良の送信と同じ GoodsType + 1）で決まる
    /// </summary>
    /// <param name="equipment">改良する装備</param>
    public static List<Jewel> GetJewelStacks(Equipment equipment)
    {
        var list = new List<Jewel>();
        // The kind is the equipment's goodsType value plus one; for example, a goodsType whose
        // value is 1 looks up kind 2. The inner join and count>0 leave out stacks with no master
        // row or none left, and rows come back in jewel id order.
        var query = string.Format(
            "select t.id, t.mst_jewel_id, t.count, m.name, m.description, m.asset_bundle_id\n" +
            "  from trn_jewel_stack as t join mst_jewel as m on t.mst_jewel_id=m.id\n" +
            "  where t.count>0 and t.mst_jewel_id in (select jewel_id from mst_shop_enchant_lot where kind={0})\n" +
            "  order by t.mst_jewel_id;",
            (int)equipment.goodsType + 1);

        DataTable dt;
        // A failed query returns the empty list rather than null.
        if (SqliteManager.ExecuteQuery(query, out dt))
        {
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new Jewel(row));
            }
        }
        return list;
    }

    /// <summary>
    /// 装備の種類に使える所持鍛錬石の一覧を返す（武器用・防具用の石のみ。アクセサリは鍛錬できない）
    /// </summary>
    /// <param name="goodsType">鍛錬する装備の種類</param>
    public static List<TrainingStone> GetTrainingStoneStacks(def.GoodsType goodsType)
    {
        var list = new List<TrainingStone>();

        int kind1, kind2;
        // Each supported equipment type maps to two stone kinds, a normal status-up kind and an
        // over-limit kind; any other type returns an empty list without querying.
        switch (goodsType)
        {
            case def.GoodsType.Weapon:
                kind1 = TrainingStone.TrainingStoneType.STATUS_UP;
                kind2 = TrainingStone.TrainingStoneType.OVER_LIMIT_STATUS_UP;
                break;
            case def.GoodsType.Guard:
                kind1 = TrainingStone.TrainingStoneType.GUARD_STATUS_UP;
                kind2 = TrainingStone.TrainingStoneType.GUARD_OVER_LIMIT;
                break;
            default:
                return list;
        }

        // Ordering by kind first keeps stones of the same kind together, sorted by master id
        // within each kind.
        var query = string.Format(
            "select t.id, t.mst_training_stone_id, t.count,\n" +
            "  m.name, m.kind, m.value_1, m.value_2, m.value_3, m.value_4, m.value_5,\n" +
            "  m.value_6, m.value_7, m.value_8, m.value_9, m.value_10, m.description, m.asset_bundle_id\n" +
            "  from trn_training_stone_stack as t join mst_training_stone as m on t.mst_training_stone_id=m.id\n" +
            "  where t.count>0 and m.kind in ({0}, {1})\n" +
            "  order by m.kind, t.mst_training_stone_id;",
            kind1, kind2);

        DataTable dt;
        if (SqliteManager.ExecuteQuery(query, out dt))
        {
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new TrainingStone(row));
            }
        }
        return list;
    }

    #endregion

    #region マスター

    /// <summary>
    /// 勾玉のマスターを返す
    /// </summary>
    public static mst_Jewel GetJewelMaster(int mst_jewel_id)
    {
        DataRow row = GetMasterRow("mst_jewel", mst_jewel_id);
        return row != null ? new mst_Jewel(row) : null;
    }

    /// <summary>
    /// 精霊の種のマスターを返す
    /// </summary>
    public static mst_Seed GetSeedMaster(int mst_seed_id)
    {
        DataRow row = GetMasterRow("mst_seed", mst_seed_id);
        return row != null ? new mst_Seed(row) : null;
    }

    /// <summary>
    /// 鍛錬石のマスターを返す
    /// </summary>
    public static mst_TrainingStone GetTrainingStoneMaster(int mst_training_stone_id)
    {
        DataRow row = GetMasterRow("mst_training_stone", mst_training_stone_id);
        return row != null ? new mst_TrainingStone(row) : null;
    }

    private static DataRow GetMasterRow(string table, int id)
    {
        // table is formatted straight into the SQL, so callers pass only the fixed table names
        // used above; null comes back when the query fails or no row has this id.
        var query = string.Format("select * from {0} where id={1};", table, id);
        DataTable dt;
        if (!SqliteManager.ExecuteQuery(query, out dt))
        {
            return null;
        }
        if (dt.Rows.Count == 0)
        {
            return null;
        }
        return dt.Rows[0];
    }

    #endregion
}
