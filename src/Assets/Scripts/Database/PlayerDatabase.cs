/*
 * Reads the player row and the trn_ table names from the local SQLite database, and writes the
 * server's responses for registration, login and party waiting into it. GetPlayerData and
 * GetTimelimitDungeonStartDatetime both read through GetPlayerInfoData, while Register empties
 * every table GetTrnTableName finds before inserting the new account's rows. Each write method
 * stops at the first step that returns false and reports false, leaving the steps already done in
 * place. Login and PartyWait go through ReplaceParties, which deletes and re-inserts each party
 * sent by the server.
 */
using System;
using System.Collections.Generic;
using common;
using response;
using trn;

/// <summary>
/// プレイヤーデータベース
/// </summary>
public class PlayerDatabase
{
    /// <summary>
    /// 登録されていない時限戦場の開始時刻
    /// </summary>
    private const string NO_DATETIME = "0000-00-00 00:00:00";

    #region プレイヤー情報

    /// <summary>
    /// プレイヤー情報(名前・通貨など)を取得する
    /// </summary>
    /// <returns>プレイヤー情報(未登録なら初期値)</returns>
    public static Player GetPlayerData()
    {
        // A new Player keeps its default values when there is no player row, so callers always get
        // an object and never null.
        var player = new Player();

        DataRow row = GetPlayerInfoData();
        if (row != null)
        {
            player.SetDataRow(row);
        }
        return player;
    }

    /// <summary>
    /// trn_playerの行を取得する
    /// </summary>
    /// <returns>trn_playerの行(未登録ならnull)</returns>
    public static DataRow GetPlayerInfoData()
    {
        // limit 1 returns at most one row; with no order by, which row comes back is not fixed if
        // several exist.
        string query = "select * from trn_player limit 1;";
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            return null;
        }
        if (dataTable.Rows.Count == 0)
        {
            return null;
        }
        return dataTable.Rows[0];
    }

    /// <summary>
    /// 挑んでいる時限戦場の開始時刻を取得する
    /// </summary>
    /// <returns>開始時刻(開始していなければnull)</returns>
    public static DateTime? GetTimelimitDungeonStartDatetime()
    {
        DataRow row = GetPlayerInfoData();
        if (row == null || !row.ContainsKey("timelimit_dungeon_start_datetime"))
        {
            return null;
        }

        // The column is read as text; both the stored zero sentinel and any text DateTime.TryParse
        // rejects give null, so null means no dungeon in progress or an unreadable value.
        string value = Convert.ToString(row["timelimit_dungeon_start_datetime"]);
        DateTime startDatetime;
        if (value == NO_DATETIME || !DateTime.TryParse(value, out startDatetime))
        {
            return null;
        }
        return startDatetime;
    }

    #endregion

    #region ログイン情報

    /// <summary>
    /// ログインIDを保存する(引き継ぎ)
    /// </summary>
    public static void SetLoginId(string loginId)
    {
        Device.SetLoginId(loginId);
    }

    /// <summary>
    /// ローカルのマスタバージョンを保存する
    /// </summary>
    public static void SetMstVersion(string version)
    {
        Device.SetMstVersion(version);
    }

    /// <summary>
    /// 同期するプレイヤーデータのテーブル名(trn_*)を取得する
    /// </summary>
    public static List<string> GetTrnTableName()
    {
        var list = new List<string>();

        // In LIKE an underscore matches any single character, so it is escaped with a backslash to
        // match the literal prefix trn_; without the escape a table named trnx_a would also match.
        string query = "select name from sqlite_master where type = 'table' and name like 'trn\\_%' escape '\\' order by name asc;";
        DataTable dataTable;
        if (!SqliteManager.ExecuteQuery(query, out dataTable))
        {
            // On a failed query the list is empty, so Register deletes nothing and goes on to
            // insert.
            return list;
        }

        foreach (DataRow row in dataTable.Rows)
        {
            list.Add(row["name"].ToString());
        }
        return list;
    }

    #endregion

    #region サーバからの応答を書き込む

    /// <summary>
    /// 新規登録：以前のプレイヤーデータを消して、登録結果を書き込む
    /// </summary>
    public static bool Register(PlayerEntryResult result)
    {
        // サーバにはアカウントができているので、書き込みより先にIDを保存する
        Device.SetLoginId(result.login_id);

        // Every trn_ table is emptied before the new rows are written; a failure part way returns
        // false, and the tables already emptied stay empty.
        foreach (string tableName in GetTrnTableName())
        {
            if (!SqliteManager.ExecuteNonQuery("delete from " + tableName + ";"))
            {
                return false;
            }
        }
        if (!PartyDatabase.DeletePartyMembers())
        {
            return false;
        }

        // trn_player is required, so a missing one returns false, while each stack below is
        // skipped when it is null.
        if (result.trn_player == null || !result.trn_player.InsertDatabase())
        {
            return false;
        }
        if (!TrnManager.Insert<trn_Party>(result.trn_party))
        {
            return false;
        }
        if (result.trn_character_stack != null && !TrnManager.Insert<trn_CharacterStack>(result.trn_character_stack.add))
        {
            return false;
        }
        if (result.trn_player_unit != null && !TrnManager.Insert<trn_PlayerUnit>(result.trn_player_unit.add))
        {
            return false;
        }
        if (result.trn_character_book != null && !result.trn_character_book.InsertDatabase())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// ログイン：パーティと開放ダンジョンを書き込む
    /// </summary>
    public static bool Login(LoginResult result)
    {
        // パーティはサーバの内容で置き換える
        if (!ReplaceParties(result.trn_party))
        {
            return false;
        }

        DungeonReleaseStack release = result.trn_dungeon_release;
        if (release != null)
        {
            // 追加分は既にあれば置き換える
            if (release.add != null)
            {
                foreach (trn_DungeonRelease row in release.add)
                {
                    // Each released dungeon is deleted first and then inserted, so a row that
                    // already exists is replaced rather than duplicated.
                    if (!row.DeleteDatabase() || !row.InsertDatabase())
                    {
                        return false;
                    }
                }
            }
            if (!TrnManager.Update<trn_DungeonRelease>(release.update))
            {
                return false;
            }
            if (!TrnManager.Delete<trn_DungeonRelease>(release.delete))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// パーティ待機(全部隊の帰還)：パーティの状態を書き込む
    /// </summary>
    public static bool PartyWait(response_PlayerPartyWait rpp)
    {
        PartyStack party = rpp.trn_party;
        if (party == null)
        {
            // A response without party data has nothing to write, which counts as success.
            return true;
        }

        if (!ReplaceParties(party.add))
        {
            return false;
        }
        if (!TrnManager.Update<trn_Party>(party.update))
        {
            return false;
        }
        if (!TrnManager.Delete<trn_Party>(party.delete))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// パーティを置き換える(無ければ追加)
    /// </summary>
    private static bool ReplaceParties(trn_Party[] parties)
    {
        if (parties == null)
        {
            return true;
        }

        foreach (trn_Party party in parties)
        {
            // The || stops at a failed delete, so insert runs only after its delete succeeded; the
            // loop ends at the first failure, and the parties before it stay replaced.
            if (!party.DeleteDatabase() || !party.InsertDatabase())
            {
                return false;
            }
        }
        return true;
    }

    #endregion
}
