/*
 * Holds one row of the seed effect master table, linked to a seed by mst_seed_id. The constructor
 * reads each column present in a DataRow. InsertDatabase writes one row to mst_seed_effect, and
 * InsertValuesInit plus InsertValues build the header and one tuple of a shared multi-row insert.
 * Every column is an integer, so nothing is quoted.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_SeedEffect : MstBase
	{
		/// <summary>ID</summary>
		public int id;
		/// <summary>種子ID</summary>
		public int mst_seed_id;
		/// <summary>種子の効果の種類</summary>
		public int type;
		/// <summary>数値(パラメタ変化量を1〜5個)</summary>
		public int value_1;
		/// <summary>
		/// value_2 to value_5 continue the value_1 series described above; unused slots stay 0 when
		/// their keys are missing.
		/// </summary>
		public int value_2;
		public int value_3;
		public int value_4;
		public int value_5;
		/// <summary>開始時の値</summary>
		public int initial_value;
		/// <summary>ターンごとの上昇値</summary>
		public int rise;
		
		/// <summary>
		/// Columns are read only when present, so absent ones stay 0. Each present value must be
		/// integer text, or int.Parse throws.
		/// </summary>
		public mst_SeedEffect(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("mst_seed_id"))
				this.mst_seed_id = int.Parse(dr["mst_seed_id"].ToString());
			if (dr.ContainsKey("type"))
				this.type = int.Parse(dr["type"].ToString());
			if (dr.ContainsKey("value_1"))
				this.value_1 = int.Parse(dr["value_1"].ToString());
			if (dr.ContainsKey("value_2"))
				this.value_2 = int.Parse(dr["value_2"].ToString());
			if (dr.ContainsKey("value_3"))
				this.value_3 = int.Parse(dr["value_3"].ToString());
			if (dr.ContainsKey("value_4"))
				this.value_4 = int.Parse(dr["value_4"].ToString());
			if (dr.ContainsKey("value_5"))
				this.value_5 = int.Parse(dr["value_5"].ToString());
			if (dr.ContainsKey("initial_value"))
				this.initial_value = int.Parse(dr["initial_value"].ToString());
			if (dr.ContainsKey("rise"))
				this.rise = int.Parse(dr["rise"].ToString());
			
		}
		
		public override bool InsertDatabase()
		{
			// All ten values are written bare. An integer's text form needs no quoting or
			// escaping, unlike the string fields in other master tables.
			var sql = "insert into mst_seed_effect (\n" +
					"id, mst_seed_id, type, value_1, value_2, value_3, value_4, value_5, initial_value, rise)\n" +
					"values(\n" +
					this.id + ", " +
					this.mst_seed_id + ", " +
					this.type + ", " +
					this.value_1 + ", " +
					this.value_2 + ", " +
					this.value_3 + ", " +
					this.value_4 + ", " +
					this.value_5 + ", " +
					this.initial_value + ", " +
					this.rise + ")";
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override string InsertValuesInit()
		{
			return "insert into mst_seed_effect " +
					"(id, mst_seed_id, type, value_1, value_2, value_3, value_4, value_5, initial_value, rise) values";
		}
		
		public override string InsertValues()
		{
			// Uses the same ten-column order as InsertValuesInit, for example (1, 2, 3, 10, 0, 0,
			// 0, 0, 5, 1).
			var values = "(" +
					this.id + ", " +
					this.mst_seed_id + ", " +
					this.type + ", " +
					this.value_1 + ", " +
					this.value_2 + ", " +
					this.value_3 + ", " +
					this.value_4 + ", " +
					this.value_5 + ", " +
					this.initial_value + ", " +
					this.rise + ")";
			
			return values;
		}
	}
}
