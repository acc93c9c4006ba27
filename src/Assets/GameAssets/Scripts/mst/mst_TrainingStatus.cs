/*
 * Holds one row of the training status master table, made of seven integer columns. They are
 * filled from a DataRow and written to mst_training_status, as a single insert or as a header plus
 * tuple when rows are batched.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_TrainingStatus : MstBase
	{
		/// <summary>ID</summary>
		public int			id;
		/// <summary>種類</summary>
		public int			kind;
		/// <summary>装備のイラストID</summary>
		public int			sub_id;
		/// <summary>トレーニング値</summary>
		public int			training;
		/// <summary>攻撃力</summary>
		public int			offense;
		/// <summary>物理防御</summary>
		public int			defense;
		/// <summary>魔法防御</summary>
		public int			magic_defense;

		/// <summary>
		/// A missing column leaves its field at 0. Text that is not a valid int throws from
		/// int.Parse.
		/// </summary>
		public mst_TrainingStatus(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("kind"))
				this.kind = int.Parse(dr["kind"].ToString());
			if (dr.ContainsKey("sub_id"))
				this.sub_id = int.Parse(dr["sub_id"].ToString());
			if (dr.ContainsKey("training"))
				this.training = int.Parse(dr["training"].ToString());
			if (dr.ContainsKey("offense"))
				this.offense = int.Parse(dr["offense"].ToString());
			if (dr.ContainsKey("defense"))
				this.defense = int.Parse(dr["defense"].ToString());
			if (dr.ContainsKey("magic_defense"))
				this.magic_defense = int.Parse(dr["magic_defense"].ToString());
		}

		public override bool InsertDatabase()
		{
			// All seven values are integers and are written bare, in the same order as the column
			// list.
			var sql = "insert into mst_training_status (\n" +
					"id, kind, sub_id, training, offense, defense, magic_defense)\n" +
					"values(\n" +
					this.id + ", " +
					this.kind + ", " +
					this.sub_id + ", " +
					this.training + ", " +
					this.offense + ", " +
					this.defense + ", " +
					this.magic_defense + ")";

			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override string InsertValuesInit()
		{
			return "insert into mst_training_status " +
					"(id, kind, sub_id, training, offense, defense, magic_defense) values";
		}

		public override string InsertValues()
		{
			// The tuple must follow the InsertValuesInit order (id, kind, sub_id, training,
			// offense, defense, magic_defense), or values land in the wrong columns.
			var values = "(" +
					this.id + ", " +
					this.kind + ", " +
					this.sub_id + ", " +
					this.training + ", " +
					this.offense + ", " +
					this.defense + ", " +
					this.magic_defense + ")";

			return values;
		}
	}
}
