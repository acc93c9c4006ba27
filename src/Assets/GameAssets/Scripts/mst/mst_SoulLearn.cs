/*
 * Holds one row of the soul learn master table, made of three integer columns. It reads them from
 * a DataRow and emits SQL for mst_soul_learn, as one insert or as a header plus tuple.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_SoulLearn : MstBase
	{
		/// <summary>ID</summary>
		public int id;
		/// <summary>ランク</summary>
		public int rank;
		/// <summary>成功確率</summary>
		public int success_percent;

		/// <summary>
		/// Missing keys give 0. Present values must be integer text.
		/// </summary>
		public mst_SoulLearn(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("rank"))
				this.rank = int.Parse(dr["rank"].ToString());
			if (dr.ContainsKey("success_percent"))
				this.success_percent = int.Parse(dr["success_percent"].ToString());
		}

		public override bool InsertDatabase()
		{
			var sql = "insert into mst_soul_learn (\n" +
					"id, rank, success_percent)\n" +
					"values(\n" +
					this.id + ", " +
					this.rank + ", " +
					this.success_percent + ")";

			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override string InsertValuesInit()
		{
			return "insert into mst_soul_learn " +
					"(id, rank, success_percent) values";
		}

		public override string InsertValues()
		{
			// The tuple keeps the header's column order: id, rank, success_percent.
			var values = "(" +
					this.id + ", " +
					this.rank + ", " +
					this.success_percent + ")";

			return values;
		}
	}
}
