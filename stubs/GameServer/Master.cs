// Part of the game-server stand-in (the real game server is not available): loads master.json, the server's own data
// (one key per mst_* table, a few rows each, plus "server": the settings the server's rules read) and reads rows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public static class Master
	{
		static Row data;

		/// <summary>mst_version of the rows (login sends it; the client downloads tables older than it).</summary>
		public static string Version { get { return (string)data["version"]; } }

		/// <summary>The server's settings (new player, login bonus, season, rules' numbers).</summary>
		public static Row Server { get { return (Row)data["server"]; } }

		public static List<string> TableNames
		{
			get { return data.Keys.Where(k => k.StartsWith("mst_")).ToList(); }
		}

		public static void Load(string path)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				data = (Row)Convert(doc.RootElement);
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var row = new Row();
					foreach (var p in e.EnumerateObject())
					{
						row[p.Name] = Convert(p.Value);
					}
					return row;
				case JsonValueKind.Array:
					return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.Number:
					long l;
					return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static List<Row> Rows(string table)
		{
			object rows;
			if (!data.TryGetValue(table, out rows))
			{
				return new List<Row>();
			}
			return ((List<object>)rows).Cast<Row>().ToList();
		}

		public static Row Find(string table, long id)
		{
			return Rows(table).FirstOrDefault(r => R.L(r, "id") == id);
		}

		/// <summary>The row of that id, or the error the server answers for an unknown id.</summary>
		public static Row Need(string table, long id)
		{
			Row r = Find(table, id);
			if (r == null)
			{
				throw new GameError("データが見つかりません(" + table + ":" + id + ")", 404);
			}
			return r;
		}

		/// <summary>A list of the server settings.</summary>
		public static List<Row> List(string key)
		{
			return ((List<object>)Server[key]).Cast<Row>().ToList();
		}

		public static Row Setting(string key)
		{
			return (Row)Server[key];
		}
	}

	/// <summary>Reading and writing row values whatever type the wire gives them (ids are strings, counts numbers).</summary>
	public static class R
	{
		public static long L(Row r, string key)
		{
			object v;
			if (r == null || !r.TryGetValue(key, out v) || v == null)
			{
				return 0;
			}
			if (v is long)
			{
				return (long)v;
			}
			if (v is int)
			{
				return (int)v;
			}
			if (v is double)
			{
				return (long)(double)v;
			}
			long parsed;
			long.TryParse(v.ToString(), out parsed);
			return parsed;
		}

		public static int I(Row r, string key)
		{
			return (int)L(r, key);
		}

		public static double D(Row r, string key)
		{
			object v;
			if (r == null || !r.TryGetValue(key, out v) || v == null)
			{
				return 0;
			}
			return System.Convert.ToDouble(v, CultureInfo.InvariantCulture);
		}

		public static string S(Row r, string key)
		{
			object v;
			if (r == null || !r.TryGetValue(key, out v) || v == null)
			{
				return null;
			}
			return System.Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		/// <summary>Sets a number, keeping the wire type the row has for it (a string stays a string).</summary>
		public static void Set(Row r, string key, long value)
		{
			object old;
			if (r.TryGetValue(key, out old) && old is string)
			{
				r[key] = value.ToString();
			}
			else
			{
				r[key] = value;
			}
		}

		public static void Add(Row r, string key, long delta)
		{
			Set(r, key, L(r, key) + delta);
		}

		/// <summary>The game server keeps Japan time (UTC+9, no DST) whatever the machine's zone.</summary>
		public static readonly TimeSpan Japan = TimeSpan.FromHours(9);

		public static string Date(DateTime t)
		{
			return t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
