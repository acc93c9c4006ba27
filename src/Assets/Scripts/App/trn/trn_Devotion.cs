/*
 * Holds eight stat bonuses for one character stack, stored in trn_devotion and keyed by
 * trn_character_stack_id. An instance is built either zeroed for a given stack id or from a
 * DataRow. It is written with insert, update, a REPLACE-based upsert or delete, each returning
 * SqliteManager's result.
 */
namespace trn 
{
	using UnityEngine;
	
	[System.Serializable]	
	public class trn_Devotion : TrnBase
	{
		/// <summary>
		/// The key defaults to "0", so a DataRow without that column leaves the key at 0.
		/// </summary>
		[SerializeField]
		protected string trn_character_stack_id	= "0";
		public long		 Trn_character_stack_id { get { return long.Parse(trn_character_stack_id); } } // monster のスタックの id.
		public int hp;									// 操せられているパラメータ
		public int vit;
		public int str;
		public int dex;
		public int pie;
		public int agi;
		public int @int;
		public int luk;
		
		public trn_Devotion(long trn_character_stack_id)
		{
			// The id is stored as text to match the serialized field, and Trn_character_stack_id
			// parses it back.
			this.trn_character_stack_id = trn_character_stack_id.ToString();
			this.hp = 0;
			this.vit = 0;
			this.str = 0;
			this.dex = 0;
			this.pie = 0;
			this.agi = 0;
			this.@int = 0;
			this.luk = 0;
		}

		/// <summary>
		/// Only columns present in the row are copied, and missing ones keep their default of 0.
		/// int.Parse throws when a present value is not numeric.
		/// </summary>
		public trn_Devotion(DataRow dr)
		{
			if (dr.ContainsKey("trn_character_stack_id"))
			{
				this.trn_character_stack_id = dr["trn_character_stack_id"].ToString();
			}
			if (dr.ContainsKey("hp"))
			{
				this.hp = int.Parse(dr["hp"].ToString());
			}
			if (dr.ContainsKey("vit"))
			{
				this.vit = int.Parse(dr["vit"].ToString());
			}
			if (dr.ContainsKey("str"))
			{
				this.str = int.Parse(dr["str"].ToString());
			}
			if (dr.ContainsKey("dex"))
			{
				this.dex = int.Parse(dr["dex"].ToString());
			}
			if (dr.ContainsKey("pie"))
			{
				this.pie = int.Parse(dr["pie"].ToString());
			}
			if (dr.ContainsKey("agi"))
			{
				this.agi = int.Parse(dr["agi"].ToString());
			}
			if (dr.ContainsKey("int"))
			{
				this.@int = int.Parse(dr["int"].ToString());
			}
			if (dr.ContainsKey("luk"))
			{
				this.luk = int.Parse(dr["luk"].ToString());
			}
		}

		public override bool InsertDatabase ()
		{
			// The statement is built by concatenation, so the value order must match the column
			// list. For example, stack 5 with hp 3 and all else 0 gives values(5, 3, 0, 0, 0, 0,
			// 0, 0, 0).
			string sql = 
				"insert into trn_devotion (\n" +
					"trn_character_stack_id, hp, vit, str, dex, pie, agi, int, luk)\n" +
					"values(\n" +
						this.Trn_character_stack_id + ", " +
						this.hp + ", " +
						this.vit + ", " +
						this.str + ", " +
						this.dex + ", " +
						this.pie + ", " +
						this.agi + ", " +
						this.@int + ", " +
						this.luk +
					")";
			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override bool UpdateDatabase ()
		{
			string sql = string.Format(
				"update trn_devotion set\n" +
				"hp = {1}, vit = {2}, str = {3}, dex = {4}, pie = {5}, agi = {6}, int = {7}, luk = {8}\n" +
				"where trn_character_stack_id = {0}",
				this.Trn_character_stack_id, this.hp, this.vit, this.str, this.dex, this.pie, this.agi, this.@int, this.luk);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override bool UpsertDatabase ()
		{
			// SQLite REPLACE deletes any row that conflicts on a unique key and then inserts this
			// one. It acts as insert-or-overwrite per stack only if the table makes
			// trn_character_stack_id unique.
			string sql = string.Format(
				"REPLACE INTO trn_devotion (trn_character_stack_id, hp, vit, str, dex, pie, agi, int, luk)\n" +
					"values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8});",
				this.Trn_character_stack_id, this.hp, this.vit, this.str, this.dex, this.pie, this.agi, this.@int, this.luk);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_devotion where trn_character_stack_id = {0};", 
				this.Trn_character_stack_id
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
