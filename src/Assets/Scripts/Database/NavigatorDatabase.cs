/*
 * Answers yes/no and lookup questions for the navigator character by running SQLite queries
 * through SqliteManager and turning the returned DataTable rows into mst_, local_ or Character
 * objects, booleans or plain values. Most checks start from a party's leader, which is the
 * local_party_members row at position 0 joined to trn_character_stack, and then look at that
 * leader's skills, equipment, level, dead_flg or the party's status. Talk history is kept in
 * local_navigator_talk and leader overrides in local_navigator_party; Clear empties both. Party
 * indexes are computed in SQL as the number of trn_party rows with a smaller id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using common;
using def;
using local;
using mst;
using trn;
using util;

public class NavigatorDatabase
{
    /// <summary>
    /// Returns the trn_character_stack id in slot 0 of the given party, or 0 when the query fails
    /// or the slot has no matching stack row. IsNaviEquipment and IsNaviNotEquipmentOtherEquipment
    /// use this value as their leader id.
    /// </summary>
    public static long GetPartyLeaderID(long trn_party_id)
    {
        var query = string.Format(
            "select trn_character_stack.id as id from\r\n" +
            " local_party_members join trn_character_stack on\r\n" +
            " local_party_members.character_stack_id=trn_character_stack.id\r\n" +
            " where local_party_members.local_party_id={0} and local_party_members.position=0;",
            trn_party_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return 0;
        }
        if (dataTable.Rows.Count == 0)
        {
            return 0;
        }

        return long.Parse(dataTable.Rows[0]["id"].ToString());
    }

    /// <summary>
    /// Same leader lookup as GetPartyLeaderID, but the inner select yields the leader's
    /// mst_character_id, and the outer join turns it into the full mst_character row. Returns null
    /// on query failure or when there is no leader.
    /// </summary>
    public static mst_Character GetPartyLeader(long trn_party_id)
    {
        var query = string.Format(
            "select mst_character.* from\r\n" +
            " (select trn_character_stack.mst_character_id from\r\n" +
            " local_party_members join trn_character_stack on\r\n" +
            " local_party_members.character_stack_id = trn_character_stack.id\r\n" +
            " where local_party_members.local_party_id={0} and local_party_members.position=0) as tb1\r\n" +
            " join mst_character on tb1.mst_character_id=mst_character.id;",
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

        return new mst_Character(dataTable.Rows[0]);
    }

    /// <summary>
    /// Pools slot 0 across every party, skipping empty slots (character_stack_id 0), shuffles the
    /// rows with SQLite random() and keeps the first row. Two calls can return different leaders;
    /// null when no party has a leader.
    /// </summary>
    public static mst_Character GetRandomPartyLeader()
    {
        var query = string.Format(
            "select mst_character.* from \r\n" +
            "(select trn_character_stack.mst_character_id from local_party_members \r\n" +
            "join trn_character_stack on local_party_members.character_stack_id=trn_character_stack.id \r\n" +
            "where local_party_members.position=0 and local_party_members.character_stack_id>0) as tb1 \r\n" +
            "join mst_character on tb1.mst_character_id = mst_character.id\r\n" +
            "order by random();");
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }
        if (dataTable.Rows.Count == 0)
        {
            return null;
        }

        return new mst_Character(dataTable.Rows[0]);
    }

    /// <summary>
    /// Builds the navigator master record from the first row for this id; a failed query returns
    /// null.
    /// </summary>
    public static mst_Navigator GetMstNavigator(int mst_navigator_id)
    {
        var query = string.Format("select * from mst_navigator where id={0}", mst_navigator_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }
        return new mst_Navigator(dataTable.Rows[0]);
    }

    /// <summary>
    /// Rows with words_type 0 are always included, along with rows matching the current
    /// GameManager.NavigatorWordsType. Highest priority comes first, so callers can take element 0
    /// as the preferred line. On query failure this returns null; with no match it returns an empty
    /// array.
    /// </summary>
    public static mst_NavigatorWords[] GetNavigatorWords(int mst_navigator_id, NavigatorPlace navigatorPlace)
    {
        var query = string.Format(
            "select * from mst_navigator_words\r\n" +
            "  where mst_navigator_id={0} and place={1} and (words_type=0 or words_type={2})\r\n" +
            "  order by priority desc;",
            mst_navigator_id, (int)navigatorPlace, GameManager.instance.NavigatorWordsType);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }
        var array = new mst_NavigatorWords[dataTable.Rows.Count];
        for (int i = 0; i < dataTable.Rows.Count; ++i)
        {
            array[i] = new mst_NavigatorWords(dataTable.Rows[i]);
        }
        return array;
    }

    /// <summary>
    /// The navigator id is matched against the character_id column, the same column that Talk and
    /// IsWordsMe write and read.
    /// </summary>
    public static local_navigator_talk[] GetNavigatorTalk(int mst_navigator_id)
    {
        var query = string.Format("select * from local_navigator_talk where character_id={0};", mst_navigator_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }
        var array = new local_navigator_talk[dataTable.Rows.Count];
        for (int i = 0; i < dataTable.Rows.Count; ++i)
        {
            array[i] = new local_navigator_talk(dataTable.Rows[i]);
        }
        return array;
    }

    /// <summary>
    /// Wipes both navigator-only local tables, the leader overrides that ChangePartyLeader writes
    /// and the talk counts that Talk writes.
    /// </summary>
    public static void Clear()
    {
        string query = "delete from local_navigator_party;";
        SqliteManager.ExecuteNonQuery(query);
        query = "delete from local_navigator_talk";
        SqliteManager.ExecuteNonQuery(query);
    }

    /// <summary>
    /// Returns only the words text of rows with content=1, filtered by the same words_type rule as
    /// GetNavigatorWords. MyPage and Party both query places 11 and 12 together, so the two screens
    /// draw from one shared pool. Every other place filters on its own numeric value.
    /// </summary>
    public static List<string> GetNavigatorRandomWords(int mst_navigator_id, NavigatorPlace navigatorPlace)
    {
        string query = string.Empty;
        switch (navigatorPlace)
        {
            case NavigatorPlace.MyPage:
            case NavigatorPlace.Party:
                query = string.Format(
                    "select words from mst_navigator_words \r\n" +
                    "  where mst_navigator_id={0} and (place=11 or place=12) and content=1 and (words_type=0 or words_type={1});",
                    mst_navigator_id, GameManager.instance.NavigatorWordsType);
                break;
            default:
                query = string.Format(
                    "select words from mst_navigator_words \r\n" +
                    "  where mst_navigator_id={0} and place={1} and content=1 and (words_type=0 or words_type={2});",
                    mst_navigator_id, (int)navigatorPlace, GameManager.instance.NavigatorWordsType);
                break;
        }

        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }
        var result = new List<string>();
        for (int i = 0; i < dataTable.Rows.Count; ++i)
        {
            result.Add(dataTable.Rows[i]["words"].ToString());
        }

        return result;
    }

    /// <summary>
    /// First works out the party's zero-based index. For example, with trn_party ids 5, 8 and 12,
    /// party 8 has one smaller id, so partyIndex is 1. It then writes a local_navigator_party row
    /// with priority 99999999.
    /// </summary>
    public static bool ChangePartyLeader(int mst_character_id, long trn_party_id)
    {
        int partyIndex = -1;
        var query = string.Format(
            "select *, (select count(*)\n" +
            "from trn_party as q1\n" +
            "where cast(q2.id as unsigend) > cast(q1.id as unsigend) ) as partyIndex\n" +
            "from trn_party as q2\n" +
            "where q2.id = {0}",
            trn_party_id);

        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }

        // Rows[0] is the requested party itself; partyIndex is the count produced by the
        // correlated subquery.
        partyIndex = int.Parse(dataTable.Rows[0]["partyIndex"].ToString());

        // Uses REPLACE rather than INSERT, so writing again for the same key overwrites the
        // earlier override instead of adding a second row.
        query = string.Format(
            "replace into local_navigator_party (mst_character_id, party_index, priority) \r\n" +
            "values ({0}, {1}, 99999999)",
            mst_character_id, partyIndex);

        return SqliteManager.ExecuteNonQuery(query);
    }

    /// <summary>
    /// Counts how many times the talk entry id has been used with this character. The first call
    /// inserts recorder_count 1, and each later call adds 1, so the select must run before the
    /// write to choose insert or update.
    /// </summary>
    public static bool Talk(int id, int mst_character_id)
    {
        var query = string.Format(
            "select id from local_navigator_talk where id={0} and character_id={1};",
            id, mst_character_id);

        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }

        if (dataTable.Rows.Count == 0)
        {
            query = string.Format(
                "insert into local_navigator_talk(id, character_id, recorder_count) values({0}, {1}, 1);",
                id, mst_character_id);
        }
        else
        {
            query = string.Format(
                "update local_navigator_talk set recorder_count=recorder_count+1 where id={0} and character_id={1};",
                id, mst_character_id);
        }
        return SqliteManager.ExecuteNonQuery(query);
    }

    /// <summary>
    /// Collects the zero-based party indexes of every trn_party row with status 3, using the same
    /// smaller-id count as ChangePartyLeader. On query failure it returns an empty array, not null.
    /// </summary>
    public static int[] GetReturnPartyIndexes()
    {
        var query = "select q3.partyIndex as party_index from\n" +
            "(select *, (select count(*) from trn_party as q1\n" +
            "where cast(q2.id as unsigned)>cast(q1.id as unsigend) ) as partyIndex\n" +
            "from trn_party as q2 where status = 3\n" +
            ") as q3;";
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return new int[0];
        }
        var array = new int[dataTable.Rows.Count];
        for (int i = 0; i < dataTable.Rows.Count; ++i)
        {
            array[i] = int.Parse(dataTable.Rows[i]["party_index"].ToString());
        }
        return array;
    }

    /// <summary>
    /// Finds members whose abnormal_condition differs from the sixteen-zero string, or whose
    /// dead_flg is above 0. Sorting by party_index ascending makes the result the lowest such party
    /// index; -1 means none or a failed query.
    /// </summary>
    public static int GetAbnormalPartyIndex()
    {
        var query = "select local_party_members.party_index, trn_character_stack.*\r\n" +
            "from local_party_members join trn_character_stack\r\n" +
            "on local_party_members.character_stack_id = trn_character_stack.id\r\n" +
            "where abnormal_condition != '0000000000000000' or dead_flg > 0\r\n" +
            "order by party_index asc;";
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
    /// Reads the mst_character_id of every stack in the party's slots and compares them in C#.
    /// Empty slots (stack id 0) drop out in the join, and a failed query counts as not a member.
    /// </summary>
    public static bool IsPartyMember(long trn_party_id, int mst_character_id)
    {
        var query = string.Format(
            "select trn_character_stack.mst_character_id from \r\n" +
            "(select * from local_party_members where local_party_id={0}) as tb1 \r\n" +
            "join trn_character_stack on tb1.character_stack_id=trn_character_stack.id;",
            trn_party_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }

        for (int i = 0; i < dataTable.Rows.Count; ++i)
        {
            if (int.Parse(dataTable.Rows[i]["mst_character_id"].ToString()) == mst_character_id)
            {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// True only when the character is outside this party yet at least one trn_character_stack row
    /// uses it. A failed query inside IsNotCharacterStack returns false there, so that case also
    /// counts as owning a stack.
    /// </summary>
    public static bool IsNotPartyMemberCharacterStack(long trn_party_id, int mst_character_id)
    {
        if (IsPartyMember(trn_party_id, mst_character_id))
        {
            return false;
        }
        if (IsNotCharacterStack(mst_character_id))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True when no trn_character_stack row uses this mst_character_id. A failed query returns
    /// false, which callers cannot tell apart from the character being owned.
    /// </summary>
    public static bool IsNotCharacterStack(int mst_character_id)
    {
        var query = string.Format(
            "select mst_character_id from trn_character_stack where mst_character_id={0};",
            mst_character_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }
        return dataTable.Rows.Count == 0;
    }

    /// <summary>
    /// True when the talk entry id has a row for this very character, meaning Talk has been called
    /// for that pair at least once.
    /// </summary>
    public static bool IsWordsMe(int id, int mst_character_id)
    {
        var query = string.Format(
            "select id from local_navigator_talk where id={0} and character_id={1};",
            id, mst_character_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }
        return dataTable.Rows.Count > 0;
    }

    /// <summary>
    /// Counterpart of IsWordsMe: true when some other character has a row under the same talk id.
    /// </summary>
    public static bool IsWordsOther(int id, int mst_character_id)
    {
        var query = string.Format(
            "select id from local_navigator_talk where id={0} and character_id!={1};",
            id, mst_character_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }
        return dataTable.Rows.Count > 0;

    }

    /// <summary>
    /// Loads the leader's trn_player_unit row by its character stack id and asks
    /// Character.IsSkillExist. A party without a leader, or with no unit row, gives false.
    /// </summary>
    public static bool IsNaviSkill(long trn_party_id, int mst_skill_id)
    {
        var query = string.Format(
            "select trn_player_unit.* from trn_player_unit join\r\n" +
            "(select * from local_party_members where local_party_id={0} and position=0) as tb1 \r\n" +
            "on trn_player_unit.trn_character_stack_id=tb1.character_stack_id;",
            trn_party_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }

        if (dataTable.Rows.Count == 0)
        {
            return false;
        }
        return new Character(dataTable.Rows[0]).IsSkillExist(mst_skill_id);
    }

    /// <summary>
    /// Decides by id range which table to check for the leader's stacks: below 20000 uses
    /// trn_weapon_stack, below 30000 trn_guard_stack, below 40000 trn_accessory_stack. Ids of 40000
    /// and above return false. When there is no leader, leaderId is 0 and the stacks are searched
    /// for owner 0.
    /// </summary>
    public static bool IsNaviEquipment(long trn_party_id, int mst_equipment_id)
    {
        long leaderId = GetPartyLeaderID(trn_party_id);

        string query;
        DataTable dataTable;
        if (mst_equipment_id < 20000)
        {
            query = string.Format("select mst_weapon_id from trn_weapon_stack where trn_character_stack_id={0};", leaderId);
            if (!SqliteManager.ExecuteQuery(query, out dataTable))
            {
                return false;
            }
            if (dataTable.Rows.Count == 0)
            {
                return false;
            }
            // Only the first weapon row is compared. The guard and accessory branches below scan
            // every row instead, so they match any of the leader's pieces.
            return int.Parse(dataTable.Rows[0]["mst_weapon_id"].ToString()) == mst_equipment_id;

        }
        else if (mst_equipment_id < 30000)
        {
            query = string.Format("select mst_guard_id from trn_guard_stack where trn_character_stack_id={0};", leaderId);
            if (!SqliteManager.ExecuteQuery(query, out dataTable))
            {
                return false;
            }
            if (dataTable.Rows.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < dataTable.Rows.Count; ++i)
            {
                if (int.Parse(dataTable.Rows[i]["mst_guard_id"].ToString()) == mst_equipment_id)
                {
                    return true;
                }
            }
            return false;
        }
        else if (mst_equipment_id < 40000)
        {
            query = string.Format("select mst_accessory_id from trn_accessory_stack where trn_character_stack_id={0};", leaderId);
            if (!SqliteManager.ExecuteQuery(query, out dataTable))
            {
                return false;
            }
            if (dataTable.Rows.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < dataTable.Rows.Count; ++i)
            {
                if (int.Parse(dataTable.Rows[i]["mst_accessory_id"].ToString()) == mst_equipment_id)
                {
                    return true;
                }
            }

            return false;
        }
        return false;
    }

    /// <summary>
    /// True when any stack row exists for this equipment id, whoever holds it, using the same id
    /// ranges as IsNaviEquipment to pick the table.
    /// </summary>
    public static bool IsEquipmentStack(int mst_equipment_id)
    {
        string query = string.Empty;
        if (mst_equipment_id < 20000)
        {
            query = string.Format(
                "select mst_weapon_id from trn_weapon_stack where mst_weapon_id={0};",
                mst_equipment_id);
        }
        else if (mst_equipment_id < 30000)
        {
            query = string.Format(
                "select mst_guard_id from trn_guard_stack where mst_guard_id={0};",
                mst_equipment_id);
        }
        else if (mst_equipment_id < 40000)
        {
            query = string.Format(
                "select mst_accessory_id from trn_accessory_stack where mst_accessory_id={0};",
                mst_equipment_id);
        }

        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }
        return dataTable.Rows.Count > 0;
    }

    /// <summary>
    /// True when the item is owned somewhere but the leader does not carry it. Ownership is checked
    /// first, so an unowned id is false without querying the leader.
    /// </summary>
    public static bool IsNaviNotEquipmentButStack(long trn_party_id, int mst_equipment_id)
    {
        if (!IsEquipmentStack(mst_equipment_id))
        {
            return false;
        }

        return !IsNaviEquipment(trn_party_id, mst_equipment_id);
    }

    /// <summary>
    /// True when a stack of this id is held by a character other than the leader. The
    /// trn_character_stack_id&gt;0 condition leaves out unassigned stacks, so an item sitting only
    /// in storage gives false.
    /// </summary>
    public static bool IsNaviNotEquipmentOtherEquipment(int mst_equipment_id, long trn_party_id)
    {
        long leaderId = GetPartyLeaderID(trn_party_id);
        string query = string.Empty;
        if (mst_equipment_id < 20000)
        {
            query = string.Format(
                "select * from trn_weapon_stack\r\n" +
                "  where mst_weapon_id={0} and trn_character_stack_id>0 and trn_character_stack_id!={1};",
                mst_equipment_id, leaderId);

        }
        else if (mst_equipment_id < 30000)
        {
            query = string.Format(
                "select * from trn_guard_stack\r\n" +
                "  where mst_guard_id={0} and trn_character_stack_id>0 and trn_character_stack_id!={1};",
                mst_equipment_id, leaderId);
        }
        else if (mst_equipment_id < 40000)
        {
            query = string.Format(
                "select * from trn_accessory_stack\r\n" +
                "  where mst_accessory_id={0} and trn_character_stack_id>0 and trn_character_stack_id!={1};",
                mst_equipment_id, leaderId);
        }

        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }
        return dataTable.Rows.Count > 0;
    }

    /// <summary>
    /// Compares the leader's dead_flg for an exact match with the given value; no leader, or a
    /// failed query, gives false.
    /// </summary>
    public static bool IsLeaderDeadFlg(long trn_party_id, int dead_flg)
    {
        var query = string.Format(
            "select trn_character_stack.* from\r\n" +
            "(select * from local_party_members where local_party_id={0} and position=0) as tb1\r\n" +
            "join trn_character_stack on tb1.character_stack_id=trn_character_stack.id;",
            trn_party_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }
        if (dataTable.Rows.Count == 0)
        {
            return false;
        }
        return new Character(dataTable.Rows[0]).dead_flg == dead_flg;
    }

    /// <summary>
    /// Inclusive comparison, so a leader at exactly the given level passes. For example, level 10
    /// against 10 is true and 9 against 10 is false.
    /// </summary>
    public static bool IsNaviLevelMore(long trn_party_id, int level)
    {
        var query = string.Format(
            "select trn_character_stack.* from\r\n" +
            "(select * from local_party_members where local_party_id={0} and position=0) as tb1\r\n" +
            "join trn_character_stack on tb1.character_stack_id=trn_character_stack.id;",
            trn_party_id);
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }
        if (dataTable.Rows.Count == 0)
        {
            return false;
        }
        return new Character(dataTable.Rows[0]).level >= level;
    }

    /// <summary>
    /// For most statuses this takes the party's newest local_dungeon_logs row (highest id) and
    /// joins it to trn_party, filtered on the status, to get the dungeon name. Party.Status.Wait
    /// swaps in a plain trn_party select with no log join. dungeonName stays empty unless a row is
    /// found.
    /// </summary>
    public static bool IsPartyStatus(long trn_party_id, Party.Status status, out string dungeonName)
    {
        dungeonName = string.Empty;
        string query = string.Format(
            "select mst_dungeon.name as name from mst_dungeon join\r\n" +
            "  (select tb1.mst_dungeon_id from trn_party join\r\n" +
            "    (select * from local_dungeon_logs where trn_party_id={0} order by id desc limit 0, 1) as tb1\r\n" +
            "  on trn_party.id=tb1.trn_party_id where trn_party.status={1}) as tb2\r\n" +
            "on mst_dungeon.id=tb2.mst_dungeon_id;",
            trn_party_id, (int)status);
        if (status == Party.Status.Wait)
        {
            query = string.Format(
                "select * from trn_party where id={0} and status={1};",
                trn_party_id, (int)status);
        }
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }

        if (dataTable.Rows.Count == 0)
        {
            return false;
        }

        dungeonName = dataTable.Rows[0]["name"].ToString();

        return true;
    }

    /// <summary>
    /// Reads the birthday of the first trn_player row and compares only month and day with
    /// GameManager's current date, so the year is ignored. A birthday of February 29 can only match
    /// in a leap year.
    /// </summary>
    public static bool IsBirthday()
    {
        string query = "select birthday from trn_player;";
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return false;
        }
        if (dataTable.Rows.Count == 0)
        {
            return false;
        }
        var birthday = DateTime.Parse(dataTable.Rows[0]["birthday"].ToString());
        var today = GameManager.instance.GetCurrentDateTime();
        return today.Month == birthday.Month &&
            today.Day == birthday.Day;
    }
}
