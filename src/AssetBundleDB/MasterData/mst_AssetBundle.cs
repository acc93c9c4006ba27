/*
 * Holds one asset bundle master record: a name plus per-platform hash and CRC strings, filled from
 * a DataRow and written to the mst_asset_bundle table. Hash and CRC use the iOS strings only on an
 * iPhone player and the Android strings everywhere else, parsing them on each read.
 * InsertValuesInit and InsertValues split the same insert statement into its header and one value
 * tuple.
 */
using UnityEngine;
using System;
using System.Data;

namespace mst
{
	/// <summary>
	/// mst asset bundle.
	/// </summary>
	[Serializable]
	public class mst_AssetBundle : MstBase
	{
		/// <summary> Name </summary>
		public string name;
		/// <summary> Android hash </summary>
		[SerializeField]
		private string android_hash;
		/// <summary> Android crc </summary>
		[SerializeField]
		private string android_crc;
		/// <summary> iOS hash </summary>
		[SerializeField]
		private string ios_hash;
		/// <summary> iOS crc </summary>
		[SerializeField]
		private string ios_crc;

		/// <summary>
		/// A column absent from the row leaves its field null, while a DBNull value becomes an
		/// empty string through ToString.
		/// </summary>
		public mst_AssetBundle(DataRow dr)
		{

			if (dr.ContainsKey("name"))
			{
				name = dr["name"].ToString();
			}
			if (dr.ContainsKey("android_hash"))
			{
				android_hash = dr["android_hash"].ToString();
			}
			if (dr.ContainsKey("android_crc"))
			{
				android_crc = dr["android_crc"].ToString();
			}
			if (dr.ContainsKey("ios_hash"))
			{
				ios_hash = dr["ios_hash"].ToString();
			}
			if (dr.ContainsKey("ios_crc"))
			{
				ios_crc = dr["ios_crc"].ToString();
			}
		}

		public Hash128 Hash
		{
			get
			{
				// The selected string is parsed on every read, and no result is cached.
				return Hash128.Parse(Application.platform == RuntimePlatform.IPhonePlayer ? ios_hash : android_hash);
			}
		}

		public uint CRC
		{
			get
			{
				// Parsing throws if the selected CRC string is null, empty or not an unsigned
				// decimal number.
				return uint.Parse(Application.platform == RuntimePlatform.IPhonePlayer ? ios_crc : android_crc);
			}
		}

		public override bool InsertDatabase()
		{
			// Each value passes through EscapeSql before being wrapped in single quotes, and the
			// value order must match the column list.
			string sqlvalues = "insert into mst_asset_bundle (\nname, android_hash, android_crc, ios_hash, ios_crc)\nvalues(\n'" + EscapeSql(name) + "', '" + EscapeSql(android_hash) + "', '" + EscapeSql(android_crc) + "', '" + EscapeSql(ios_hash) + "', '" + EscapeSql(ios_crc) + "')";
			return SqliteManager.ExecuteNonQuery(sqlvalues);
		}

		public override string InsertValuesInit()
		{
			return "insert into mst_asset_bundle (name, android_hash, android_crc, ios_hash, ios_crc) values";
		}

		public override string InsertValues()
		{
			return "('" + EscapeSql(name) + "', '" + EscapeSql(android_hash) + "', '" + EscapeSql(android_crc) + "', '" + EscapeSql(ios_hash) + "', '" + EscapeSql(ios_crc) + "')";
		}

	}
}
