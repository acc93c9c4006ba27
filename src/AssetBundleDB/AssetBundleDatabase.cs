/*
 * Reads asset bundle rows and other master-table values from the local SQLite database through
 * SqliteManager.ExecuteQuery. Rows become mst_AssetBundle objects or a list of ints. A failed
 * query is never passed on to the caller: it turns into an empty array, null or an empty list.
 */
using System.Collections.Generic;
using mst;

/// <summary>
/// アセットバンドルのデータベース(mst_asset_bundle)
/// </summary>
public class AssetBundleDatabase
{
	/// <summary>
	/// 全てのアセットバンドル情報を取得する
	/// </summary>
	/// <returns>アセットバンドル情報(読めなければ空)</returns>
	public static mst_AssetBundle[] GetMaster()
	{
		// Ordering by name gives callers the bundles in alphabetical order.
		string query = "select * from mst_asset_bundle order by name asc;";
		DataTable dataTable;
		if (!SqliteManager.ExecuteQuery(query, out dataTable))
		{
			return new mst_AssetBundle[0];
		}

		var list = new List<mst_AssetBundle>();
		foreach (DataRow row in dataTable.Rows)
		{
			list.Add(new mst_AssetBundle(row));
		}
		return list.ToArray();
	}

	/// <summary>
	/// 名前からアセットバンドル情報を取得する
	/// </summary>
	/// <param name="name">アセットバンドル名(例: chara/icon/chara_icon)</param>
	/// <returns>アセットバンドル情報(無ければnull)</returns>
	public static mst_AssetBundle GetMstAssetBundle(string name)
	{
		// Doubling each single quote keeps a name such as o'k inside the SQL literal. Because of
		// limit 1, only the first row counts if a name appears more than once.
		string query = string.Format(
			"select * from mst_asset_bundle where name = '{0}' limit 1;",
			name.Replace("'", "''"));
		DataTable dataTable;
		if (!SqliteManager.ExecuteQuery(query, out dataTable))
		{
			return null;
		}
		if (dataTable.Rows.Count == 0)
		{
			return null;
		}
		return new mst_AssetBundle(dataTable.Rows[0]);
	}

	/// <summary>
	/// マスタテーブルの列の値(アイコンのIDなど)を重複なしで取得する
	/// </summary>
	/// <param name="tableName">テーブル名(例: mst_character)</param>
	/// <param name="columnName">列名(例: asset_bundle_id)</param>
	public static List<int> GetIds(string tableName, string columnName)
	{
		var list = new List<int>();

		// tableName and columnName go into the SQL unchanged, so both must be real identifiers.
		// Distinct plus order by gives each value once, in ascending order.
		string query = string.Format(
			"select distinct {1} as id from {0} order by {1} asc;",
			tableName, columnName);
		DataTable dataTable;
		if (!SqliteManager.ExecuteQuery(query, out dataTable))
		{
			return list;
		}

		foreach (DataRow row in dataTable.Rows)
		{
			int id;
			// Null or non-integer values are skipped, as are numbers outside the int range, so one
			// bad row does not empty the whole list.
			if (row["id"] != null && int.TryParse(row["id"].ToString(), out id))
			{
				list.Add(id);
			}
		}
		return list;
	}
}
