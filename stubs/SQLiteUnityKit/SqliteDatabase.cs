// Stand-in for the SQLiteUnityKit plug-in's SqliteDatabase (its native SQLite not available here), over
// Microsoft.Data.Sqlite: opens Application.persistentDataPath/<dbName>; when that file is missing (or the third
// argument asks for a fresh copy) it is made from StreamingAssets/<defaultName>, or, where only the SQL text of the
// same base name ships (Default.sql for Default.db), by running that text.
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase
{
	readonly string connectionString;

	public SqliteDatabase(string dbName, string defaultName) : this(dbName, defaultName, false)
	{
	}

	/// <param name="overwrite">true: always made again from the shipped default (a read-only database that ships
	/// with the app, as Migrate.db is)</param>
	public SqliteDatabase(string dbName, string defaultName, bool overwrite)
	{
		string path = Path.Combine(Application.persistentDataPath, dbName);
		// No pooling: a pooled handle would keep a deleted file (SqliteManager.Reset) alive.
		connectionString = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString();
		if (overwrite || !File.Exists(path))
		{
			Create(path, defaultName);
		}
	}

	void Create(string path, string defaultName)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		string source = Path.Combine(Application.streamingAssetsPath, defaultName);
		if (File.Exists(source))
		{
			File.Copy(source, path, true);
			return;
		}
		File.Delete(path);
		string sql = Path.Combine(Application.streamingAssetsPath, Path.ChangeExtension(defaultName, ".sql"));
		if (File.Exists(sql))
		{
			ExecuteNonQuery(File.ReadAllText(sql));
		}
	}

	/// <summary>Runs the statements (one or more, separated by ';').</summary>
	public void ExecuteNonQuery(string query)
	{
		try
		{
			using (SqliteConnection connection = new SqliteConnection(connectionString))
			using (SqliteCommand command = new SqliteCommand(query, connection))
			{
				connection.Open();
				command.ExecuteNonQuery();
			}
		}
		catch (Microsoft.Data.Sqlite.SqliteException e)
		{
			throw new Mono.Data.Sqlite.SqliteException(e.Message, e);
		}
	}

	/// <summary>The rows of the query, each value as SQLite holds it: int (an integer, as the game's readers set it
	/// straight into int fields), double, string, byte[], or null.</summary>
	public DataTable ExecuteQuery(string query)
	{
		DataTable table = new DataTable();
		try
		{
			using (SqliteConnection connection = new SqliteConnection(connectionString))
			using (SqliteCommand command = new SqliteCommand(query, connection))
			{
				connection.Open();
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						DataRow row = new DataRow();
						for (int i = 0; i < reader.FieldCount; i++)
						{
							// a name twice (select * over a join): the first column keeps it, as the game reads "id"
							// of the first table
							if (!row.ContainsKey(reader.GetName(i)))
							{
								object value = reader.IsDBNull(i) ? null : reader.GetValue(i);
								row.Add(reader.GetName(i), value is long number ? (int)number : value);
							}
						}
						table.Rows.Add(row);
					}
				}
			}
		}
		catch (Microsoft.Data.Sqlite.SqliteException e)
		{
			throw new Mono.Data.Sqlite.SqliteException(e.Message, e);
		}
		return table;
	}
}
