/*
 * Reads and writes party data: trn_party rows, the local_party_members slot table keyed by
 * local_party_id, party_index and position, and the local_party_items prices. Parties are numbered
 * by party_index, the zero-based rank of a party's id among all trn_party ids. This is computed in
 * SQL as a count of parties with a smaller id, and InitPartyMembers fills the slot table in that
 * same ascending id order. Position 0 in a party is its leader, and character_stack_id 0 marks an
 * empty slot, so most queries join on trn_character_stack and drop empty slots that way. Methods
 * return null, -1, 0, false or empty results when a query fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using common;
using local;
using trn;

public class PartyDatabase
{
    /// <summary>
    /// Returns the smallest trn_party id, cast to a number for ordering, so it is the party at
    /// party_index 0. Returns -1 when there are no parties or the query fails.
    /// </summary>
    public static int GetFirstPartyID()
    {
        string query = string.Format(
            "select id from trn_party order by cast(id as unsigend) asc limit 1;");
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return -1;
        }
        if (dataTable.Rows.Count == 0)
        {
            return -1;
        }
        return int.Parse(dataTable.Rows[0]["id"].ToString());
    }

    /// <summary>
    /// Adds a computed party_index column to the party row before building Party. With ids 3, 7 and
    /// 20, party 20 gets index 2.
    /// </summary>
    public static Party GetPartyData(long id)
    {
        var query = string.Format(
            "select *, (select count(*) from trn_party as q1\n" +
            "  where cast(q2.id as unsigned)>cast(q1.id as unsigend)) as party_index\n" +
            "  from trn_party as q2 where q2.id={0}",
            id);

        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }

        if (dataTable.Rows.Count == 0)
        {
            return null;
        }

        return new Party(dataTable.Rows[0]);
    }

    /// <summary>
    /// Returns every party with its computed party_index, or null on failure or when there are no
    /// parties. It never returns an empty array.
    /// </summary>
    public static Party[] GetPartyDatas()
    {
        var query = string.Format(
            "select *, (select count(*)\n" +
            "from trn_party as q1\n" +
            "where cast(q2.id as unsigned)>cast(q1.id as unsigend)) as party_index\n" +
            "from trn_party as q2;");

        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }

        if (dataTable.Rows.Count == 0)
        {
            return null;
        }

        var array = new Party[dataTable.Rows.Count];
        for (int i = 0; i < dataTable.Rows.Count; ++i)
        {
            array[i] = new Party(dataTable.Rows[i]);
        }
        return array;
    }

    /// <summary>
    /// Slots come back in position order, so element 0 is the leader slot. Empty slots (stack id 0)
    /// are included here because there is no join.
    /// </summary>
    public static local_party_members[] GetPartyMembers(long local_party_id)
    {
        var query = string.Format(
            "select * from local_party_members where local_party_id={0} order by position asc;",
            local_party_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }
        if (dataTable.Rows.Count == 0)
        {
            return null;
        }
        var array = new local_party_members[dataTable.Rows.Count];
        for (int i = 0; i < dataTable.Rows.Count; ++i)
        {
            array[i] = new local_party_members(dataTable.Rows[i]);
        }
        return array;
    }

    /// <summary>
    /// Maps each non-empty slot's character stack id to its party index. Dictionary.Add throws on a
    /// repeated key, so each stack is expected in at most one slot.
    /// </summary>
    public static Dictionary<long, int> GetAllPartyMembers()
    {
        string query = string.Format(
            "select party_index, character_stack_id from local_party_members where character_stack_id>0;");

        var result = new Dictionary<long, int>();
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return result;
        }

        for (int i = 0; i < dataTable.Rows.Count; ++i)
        {
            int partyIndex = int.Parse(dataTable.Rows[i]["party_index"].ToString());
            long characterId = long.Parse(dataTable.Rows[i]["character_stack_id"].ToString());
            result.Add(characterId, partyIndex);
        }
        return result;
    }

    public static bool UpdatePartyMember(long local_party_id, int position, long @base = 0, long material = 0)
    {
        string query1 = string.Format(
            "update local_party_members set character_stack_id={0} where character_stack_id={1};",
            @base, material);
        string query2 = string.Format(
            "update local_party_members set character_stack_id={0} where local_party_id={1} and position={2};",
            material, local_party_id, position);
        if (material == 0)
        {
            return SqliteManager.ExecuteNonQuery(query2);
        }
        if (!SqliteManager.ExecuteNonQuery(query1))
        {
            return false;
        }
        if (!SqliteManager.ExecuteNonQuery(query2))
        {
            return false;
        }
        return true;
    }

    public static bool UpdateStatus(long id, int status)
    {
        string query = string.Format(
            "update trn_party set status={0} where id={1};",
            status, id);
        return SqliteManager.ExecuteNonQuery(query);
    }

    /// <summary>
    /// Removes every slot row for all parties; InitPartyMembers rebuilds them.
    /// </summary>
    public static bool DeletePartyMembers()
    {
        string query = "delete from local_party_members";
        return SqliteManager.ExecuteNonQuery(query);
    }

    /// <summary>
    /// Rebuilds the slot table with one multi-row INSERT holding 7 positions for each party, in
    /// ascending party id order, so party_index i matches the party's rank. Only party_index 0 gets
    /// members: its positions take the first stack ids in ascending order, and every other slot
    /// gets 0. For example, with 2 parties and 3 stacks this writes 14 rows, party 0 positions 0 to
    /// 2 hold the three stack ids, and the rest hold 0.
    /// </summary>
    public static void InitPartyMembers()
    {
        var query = "select id from trn_party order by cast(id as unsigend) ASC;";
        DataTable dt1;
        SqliteManager.ExecuteQuery(query, out dt1);

        query = "select id from trn_character_stack order by cast(id as unsigend) ASC;";
        DataTable dt2;
        SqliteManager.ExecuteQuery(query, out dt2);

        query = "INSERT INTO local_party_members (local_party_id, party_index, position, character_stack_id) VALUES";
        for (int i = 0; i < dt1.Rows.Count; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                string element = "(";
                element += dt1.Rows[i]["id"].ToString() + ", ";
                element += i + ", ";
                element += j + ", ";
                if (i == 0 && j < dt2.Rows.Count)
                {
                    element += dt2.Rows[j]["id"].ToString() + ")";
                }
                else
                {
                    element += 0 + ")";
                }
                query += element + ", ";
            }
        }
        // Each element is followed by ", ", so the last two characters are cut off before the
        // closing semicolon.
        query = query.Substring(0, query.Length - 2) + ";";
        SqliteManager.ExecuteNonQuery(query);
    }

    /// <summary>
    /// Returns the leader's trn_character_stack row, plus the asset_bundle_id copied from
    /// mst_character, as a Character. Null when slot 0 is empty or the query fails.
    /// </summary>
    public static Character GetPartyLeader(long trn_party_id)
    {
        var query = string.Format(
            "select tb2.*, mst_character.asset_bundle_id as asset_bundle_id from\n" +
            "	(select trn_character_stack.* from \n" +
            "		(select character_stack_id from local_party_members where local_party_id={0} and position=0) as tb1\n" +
            "	join trn_character_stack on tb1.character_stack_id = trn_character_stack.id) as tb2\n" +
            "  join mst_character on tb2.mst_character_id = mst_character.id;",
            trn_party_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }

        if (dataTable.Rows.Count == 0)
        {
            return null;
        }
        return new Character(dataTable.Rows[0]);
    }

    /// <summary>
    /// Same as GetPartyLeader but selects by party_index 0 instead of by party id, so no party id
    /// lookup is needed.
    /// </summary>
    public static Character GetFirstPartyLeader()
    {
        var query = "select tb2.*, mst_character.asset_bundle_id as asset_bundle_id from\n" +
            "	(select trn_character_stack.* from \n" +
            "		(select character_stack_id from local_party_members where party_index=0 and position=0) as tb1\n" +
            "	join trn_character_stack on tb1.character_stack_id = trn_character_stack.id) as tb2\n" +
            "  join mst_character on tb2.mst_character_id = mst_character.id;";
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }

        if (dataTable.Rows.Count == 0)
        {
            return null;
        }
        return new Character(dataTable.Rows[0]);
    }

    /// <summary>
    /// Scans the party's occupied slots and returns a code by precedence: 2 if any dead_flg is "3",
    /// else 1 if any dead_flg is non-zero, else 3 if any abnormal_condition differs from the
    /// sixteen-zero string, else 0. For example, one member with dead_flg 3 and another with an
    /// abnormal condition gives 2. A failed query also gives 0.
    /// </summary>
    public static int GetSortieError(long trn_party_id)
    {
        var query = string.Format(
            "select trn_character_stack.dead_flg, trn_character_stack.abnormal_condition\n" +
            "from local_party_members join trn_character_stack on local_party_members.character_stack_id = trn_character_stack.id\n" +
            "where local_party_members.local_party_id = {0};",
            trn_party_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return 0;
        }
        bool hasInjured = false;
        bool hasAbnormal = false;
        bool hasDead = false;
        for (int i = 0; i < dataTable.Rows.Count; ++i)
        {
            var dataRow = dataTable.Rows[i];
            if (dataRow["dead_flg"].ToString() == "3")
            {
                hasDead = true;
            }
            if (dataRow["dead_flg"].ToString() != "0")
            {
                hasInjured = true;
            }
            if (dataRow["abnormal_condition"].ToString() != "0000000000000000")
            {
                hasAbnormal = true;
            }
        }
        if (hasDead)
        {
            return 2;
        }
        if (hasInjured)
        {
            return 1;
        }
        if (hasAbnormal)
        {
            return 3;
        }
        return 0;
    }

    /// <summary>
    /// Returns a flag per party_index, true where any occupied slot has a non-zero dead_flg or a
    /// non-zero abnormal_condition string. The array has 10 entries and party_index is used
    /// directly as the position, so indexes must stay below 10.
    /// </summary>
    public static bool[] GetSortieErrors()
    {
        bool[] errors = new bool[10];
        string query = string.Format(
            "select distinct local_party_members.party_index from local_party_members join \n" +
            "  trn_character_stack on local_party_members.character_stack_id = trn_character_stack.id and \n" +
            "    (trn_character_stack.dead_flg!=0 or trn_character_stack.abnormal_condition!='0000000000000000');");

        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return errors;
        }

        if (dataTable.Rows.Count == 0)
        {
            return errors;
        }
        for (int i = 0; i < dataTable.Rows.Count; ++i)
        {
            int index = int.Parse(dataTable.Rows[i]["party_index"].ToString());
            errors[index] = true;
        }

        return errors;
    }

    /// <summary>
    /// 削除された冒険者をパーティから除外する
    /// </summary>
    /// <param name="delete">削除された冒険者</param>
    public static bool UpdateRemoveMembers(trn_CharacterStack[] delete)
    {
        if (delete == null)
        {
            return true;
        }
        string[] deleteID = new string[delete.Length];
        for (int i = 0; i < delete.Length; i++)
        {
            deleteID[i] = delete[i].ID.ToString();
        }
        string query = string.Format(
            "update local_party_members set character_stack_id=0\n" +
            "  where character_stack_id in({0});",
            string.Join(",", deleteID));
        return SqliteManager.ExecuteNonQuery(query);
    }

    /// <summary>
    /// Aggregates the levels of the party's occupied slots (count, average truncated to int by the
    /// cast, max, min) and adds the given dungeon id. When the query fails, the dictionary comes
    /// back empty.
    /// </summary>
    public static Dictionary<string, int> GetAnalyticsPartyData(int mst_dungeon_id, long trn_party_id)
    {
        Dictionary<string, int> ret = new Dictionary<string, int>();
        string query = @"
select
	count(*) as count, cast(avg(level) as int) as average_level, max(level) as max_level, min(level) as min_level
from
	local_party_members as lpm
inner join
	trn_character_stack as tcs
on
	lpm.character_stack_id = tcs.id
where
	lpm.local_party_id = " + trn_party_id;

        DataTable dataTable;
        if (SqliteManager.ExecuteQuery(query, out dataTable))
        {
            ret.Add("mst_dungeon_id", mst_dungeon_id);
            ret.Add("count", int.Parse(dataTable.Rows[0]["count"].ToString()));
            ret.Add("max_level", int.Parse(dataTable.Rows[0]["max_level"].ToString()));
            ret.Add("min_level", int.Parse(dataTable.Rows[0]["min_level"].ToString()));
            ret.Add("average_level", int.Parse(dataTable.Rows[0]["average_level"].ToString()));
        }

        return ret;
    }

    /// <summary>
    /// True when the party has no slot with a stack id above 0. A failed query returns false, which
    /// reads as not empty.
    /// </summary>
    public static bool IsEmpty(long trn_party_id)
    {
        var query = string.Format(
            "select * from local_party_members where local_party_id={0} and character_stack_id>0;",
            trn_party_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }
        return dataTable.Rows.Count == 0;
    }

    /// <summary>
    /// Empties every slot of the party except the one at party_index 0, position 0, which keeps its
    /// member. Only the first party's leader is kept; other parties lose their leaders too.
    /// </summary>
    public static bool ResetMembers(long trn_party_id)
    {
        var query = string.Format(
            "update local_party_members set character_stack_id=0\n" +
            "  where local_party_id={0} and not(party_index=0 and position=0);",
            trn_party_id);
        return SqliteManager.ExecuteNonQuery(query);
    }

    /// <summary>
    /// Reads the party's item row, where the array position plus one is used as group_id. Values 1
    /// to 3 are priced in silver with class_id equal to the value; values of 4 and above are priced
    /// in gold with class_id equal to the value minus 3; 0 is skipped. For example, Items {2, 0, 5}
    /// sums silver for group 1 class 2 and gold for group 3 class 2. Returns false when there is no
    /// item row or a query fails.
    /// </summary>
    public static bool GetPartyItemPrice(long trn_party_id, out int gold, out int silver)
    {
        gold = 0;
        silver = 0;
        string query = string.Format("select * from local_party_items where local_party_id={0};", trn_party_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }
        if (dataTable.Rows.Count == 0)
        {
            return false;
        }

        int[] itemIDs = new local_party_items(dataTable.Rows[0]).Items;

        query = "select sum(price_adventure_point) as silver from mst_portable where ";
        bool hasSilverItem = false;
        for (int i = 0; i < itemIDs.Length; i++)
        {
            int id = itemIDs[i];
            if (id == 0 || id > 3)
            {
                continue;
            }
            hasSilverItem = true;
            query += "(group_id=" + (i + 1) + " and class_id=" + id + ") or ";
        }
        if (hasSilverItem)
        {
            // Each condition ends with " or ", so the last four characters are removed before the
            // semicolon.
            query = query.Substring(0, query.Length - 4) + ";";
            if (!SqliteManager.ExecuteQuery(query, out dataTable))
            {
                return false;
            }
            if (dataTable.Rows.Count == 0)
            {
                return false;
            }
            silver = int.Parse(dataTable.Rows[0]["silver"].ToString());
        }

        query = "select sum(price_rg) as gold from mst_portable where ";
        bool hasGoldItem = false;
        for (int j = 0; j < itemIDs.Length; j++)
        {
            int id2 = itemIDs[j];
            if (id2 == 0 || id2 < 4)
            {
                continue;
            }
            hasGoldItem = true;
            query = query + "(group_id=" + (j + 1) + " and class_id=" + (id2 - 3) + ") or ";
        }
        if (hasGoldItem)
        {
            query = query.Substring(0, query.Length - 4) + ";";
            if (!SqliteManager.ExecuteQuery(query, out dataTable))
            {
                return false;
            }
            if (dataTable.Rows.Count == 0)
            {
                return false;
            }
            gold = int.Parse(dataTable.Rows[0]["gold"].ToString());
        }
        return true;
    }

    /// <summary>
    /// Returns the party index of the first slot holding this stack, or -1 when it is in no party
    /// or the query fails.
    /// </summary>
    public static int GetPartyIndex(long trn_character_stack_id)
    {
        string query = string.Format("select party_index from local_party_members where character_stack_id={0};", trn_character_stack_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return -1;
        }
        if (dataTable.Rows.Count == 0)
        {
            return -1;
        }
        return int.Parse(dataTable.Rows[0]["party_index"].ToString());
    }

    /// <summary>
    /// Reverse of the party_index calculation: finds the trn_party whose count of smaller ids
    /// equals partyIndex. Returns -1 when no party has that rank or the query fails.
    /// </summary>
    public static long GetTrnPartyID(int partyIndex)
    {
        var query = string.Format(
"select id, (select count(*) from trn_party as q1\n" +
"  where cast(q2.id as unsigned)>cast(q1.id as unsigend)) as party_index\n" +
"  from trn_party as q2 where party_index={0}",
partyIndex);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return -1;
        }
        if (dataTable.Rows.Count == 0)
        {
            return -1;
        }
        return int.Parse(dataTable.Rows[0]["id"].ToString());
    }

}
