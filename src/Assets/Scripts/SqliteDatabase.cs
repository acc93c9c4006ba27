/*
 * Keeps a local SQLite database up to date and runs queries against it. On first use, Initialize
 * opens the local database, which is built from the default file name, and the migration database.
 * It then applies every migration row newer than the version stored in the master table, advancing
 * that version after each one. Both query helpers call Initialize first, so any query triggers
 * setup, and each turns a SqliteException into a logged false result. Reset deletes the local file
 * and clears the flag so the next call rebuilds everything.
 */
using UnityEngine;
using System;
using System.IO;
using System.Data;
using Mono.Data.Sqlite;

/// <summary>
/// Thrown only by CheckMigrate, wrapping whatever caused the migration to fail.
/// </summary>
public class SqliteManagerException : Exception
{
    public SqliteManagerException()
    {
    }

    public SqliteManagerException(string message) : base(message)
    {
    }

    public SqliteManagerException(string message, Exception inner) : base(message, inner)
    {
    }
}

public static class SqliteManager
{
    const string LocalFileName = "Local.db";
    const string DefaultFileName = "Default.db";
    const string MigrateFileName = "Migrate.db";
    /// <summary>
    /// Full path under persistentDataPath, used only by Reset to delete the file.
    /// </summary>
    static string LocalDBPath;

    public static bool Initialized { get; private set; }

    static SqliteDatabase LocalDB;
    static SqliteDatabase MigrateDB;
    static SqliteManager()
    {
        LocalDBPath = Application.persistentDataPath + "/" + LocalFileName;
        Initialized = false;
    }

    /// <summary>
    /// The flag is set only after migration succeeds, so a thrown SqliteManagerException leaves it
    /// false and the next call repeats the whole setup.
    /// </summary>
    public static void Initialize()
    {
        if(Initialized == true)
        {
            return;
        }

        
        // LocalDB Create.(if not exist.)
        LocalDB = new SqliteDatabase(LocalFileName, DefaultFileName);

        
        // check version - DEBUG LOG..
        long CurrentVersion = GetLocalDBVersion();
        Debug.Log("LocalDB Version : " + CurrentVersion);

        // MigrateDB
        MigrateDB = new SqliteDatabase(MigrateFileName, MigrateFileName, true);

        // Check and Upgrade.
        CheckMigrate();

        
        Initialized = true;
    }

    static void CheckMigrate()
    {
        try
        {
            var cdata = LocalDB.ExecuteQuery("select value from master where key = 'version';");
            // A missing version row makes Rows[0] throw, and the catch below turns that into a
            // migration failure.
            int cversion = int.Parse(cdata.Rows[0]["value"].ToString());

            // Only newer migrations run, in ascending order: at version 3 with ids 1 to 5, ids 4
            // and then 5 run.
            var mdata = MigrateDB.ExecuteQuery("select * from migrate where id > " + cversion + " order by id asc;");
            if(mdata.Rows.Count == 0)
            {
                return;
            }

            for(int i = 0; i < mdata.Rows.Count; i ++)
            {
                string query = mdata.Rows[i]["query"].ToString();
                LocalDB.ExecuteNonQuery(query);

                int id = int.Parse(mdata.Rows[i]["id"].ToString());
                // The version is written after each query, so a failure midway leaves it at the
                // last successful id, and the next run resumes from the query that failed.
                query = "update master set value = " + id + " where key = 'version';";
                LocalDB.ExecuteNonQuery(query);
            }


            long CurrentVersion = GetLocalDBVersion();
            Debug.Log("--> Version : " + CurrentVersion);
        }
        catch(Exception e)
        {
            Debug.LogError(e.ToString());
            throw new SqliteManagerException("Migrate failed.", e);
        }
    }

    // 로컬 DB 파일을 삭제한다.
    public static void Reset()
    {
        // local db file delete.
        if(CheckFileExist(LocalDBPath) == true)
        {
            try
            {
                File.Delete(LocalDBPath);
            }
            catch(IOException e)
            {
                Debug.LogError(e.ToString());
                Debug.LogError("Path : " + LocalDBPath);
            }
        }
        
        Initialized = false;
    }

    static bool CheckFileExist(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// Returns 0 when no version row exists; if several rows match, the last one read wins.
    /// </summary>
    static long GetLocalDBVersion()
    {
        var query = "select * from master where key = 'version'";
        var data = LocalDB.ExecuteQuery(query);

        long result = 0;
        foreach (DataRow row in data.Rows)
        {
            result = long.Parse((string)row["value"]);
        }
        return result;
    }

    /// <summary>
    /// Only SqliteException is converted to false; other exceptions, including a failed migration
    /// from Initialize, propagate to the caller.
    /// </summary>
    public static bool ExecuteNonQuery(string query)
    {
        Initialize();
        try
        {
            LocalDB.ExecuteNonQuery(query);
        }
        catch (SqliteException e)
        {
            Debug.Log(query);
            Debug.LogError(e.ToString());
            return false;
        }
        return true;
    }

    public static bool ExecuteQuery(string query, out DataTable dt)
    {
        Initialize();
        try
        {
            dt = LocalDB.ExecuteQuery(query);
        }
        catch (SqliteException e)
        {
            Debug.Log(query);
            Debug.LogError(e.ToString());
            // An empty table is returned instead of null, so callers can read dt even when false
            // is returned.
            dt = new DataTable();   // pass empty table..
            return false;
        }
        return true;
    }
}
