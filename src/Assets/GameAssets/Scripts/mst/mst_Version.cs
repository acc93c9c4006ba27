/*
 * Holds one row of the version table, keyed by a text key rather than an integer id. The
 * constructor reads the three columns from a DataRow, and InsertDatabase writes them to
 * mst_version. Of the insert methods, this class overrides only InsertDatabase.
 */
using UnityEngine;
using System;

namespace mst
{
	/// <summary>
	/// バージョン管理テーブル
	/// </summary>
	[Serializable]
	public class mst_Version : MstBase
	{
		/// <summary>キー</summary>
		public string			key;
		/// <summary>バージョンタイプ</summary>
		public int				version_type;
		/// <summary>バージョン</summary>
		public string			version;

		/// <summary>
		/// テーブル取り込み用
		/// </summary>
		public mst_Version(DataRow dr)
		{
			// key and version are copied as text; only version_type goes through int.Parse and can
			// throw.
			if (dr.ContainsKey("key"))
				this.key = dr["key"].ToString();
			if (dr.ContainsKey("version_type"))
				this.version_type = int.Parse(dr["version_type"].ToString());
			if (dr.ContainsKey("version"))
				this.version = dr["version"].ToString();
		}

		/// <summary>SQLの文字列リテラル用にエスケープする</summary>
		private static string Escape(string value)
		{
			// Doubles single quotes; null becomes '', so a missing key is stored as an empty
			// string.
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		/// <summary>
		/// DBにデータを登録する
		/// </summary>
		/// <returns><c>true</c>, if database was inserted, <c>false</c> otherwise.</returns>
		public override bool InsertDatabase()
		{
			// データベースにテーブルデータを挿入
			var sql = "insert into mst_version (\n" +
					"key, version_type, version)\n" +
					"values(\n" +
					"'" + Escape(this.key) + "', " +
					this.version_type + ", " +
					"'" + Escape(this.version) + "')";
			
			// Both key and version are quoted and escaped; version_type is written bare.
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
