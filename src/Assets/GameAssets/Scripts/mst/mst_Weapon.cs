/*
 * Holds one row of the weapon master table, with twenty-seven columns. The constructor copies
 * every column present in a DataRow and leaves absent ones at 0 or null. InsertDatabase writes a
 * single row to mst_weapon. InsertValuesInit and InsertValues produce the header and one value
 * tuple, so many weapons can go into one insert. Four columns are text and are quoted and escaped:
 * name, kana, attack_type and description. The rest are integers.
 */
using UnityEngine;
using System;

namespace mst
{
	/// <summary>
	/// 武器テーブル
	/// </summary>
	[Serializable]
	public class mst_Weapon : MstBase
	{
		/// <summary>ID</summary>
		public int			id;
		/// <summary>名前</summary>
		public string		name;
		/// <summary>名前よみがな</summary>
		public string		kana;
		/// <summary>種類</summary>
		public int			type;
		/// <summary>カテゴリ</summary>
		public int			category;
		/// <summary>ストレージ配置</summary>
		public int			storage_type;
		/// <summary>レア</summary>
		public int			rare;
		/// <summary>トレーニング上限</summary>
		public int			max_training_value;
		/// <summary>攻撃力ステラ(下限)</summary>
		public int			min_power;
		/// <summary>攻撃力ステラ(上限)</summary>
		public int			max_power;
		/// <summary>連続攻撃回数</summary>
		public int			attack_count;
		/// <summary>命中率補正</summary>
		public int			hit;
		/// <summary>射程補正</summary>
		public int			range;
		/// <summary>攻撃属性(物理、炎、風…)</summary>
		public string		attack_type;
		/// <summary>自勢ID</summary>
		public int			self_organization_id;
		/// <summary>自思ID</summary>
		public int			self_thought_id;
		/// <summary>敵勢ID</summary>
		public int			enemy_organization_id;
		/// <summary>敵思ID</summary>
		public int			enemy_thought_id;
		/// <summary>武器加護ID1</summary>
		public int			mst_enchant_id_1;
		/// <summary>武器加護ID2</summary>
		public int			mst_enchant_id_2;
		/// <summary>武器加護ID3</summary>
		public int			mst_enchant_id_3;
		/// <summary>武器加護ID4</summary>
		public int			mst_enchant_id_4;
		/// <summary>武器加護ID5</summary>
		public int			mst_enchant_id_5;
		/// <summary>武器加護ID6</summary>
		public int			mst_enchant_id_6;
		/// <summary>売却価格</summary>
		public int			sale_price;
		/// <summary>解説</summary>
		public string		description;
		/// <summary>アセットバンドルID</summary>
		public int			asset_bundle_id;
		
		/// <summary>
		/// Each column is read only if its key exists, so rows that lack later columns still load.
		/// Every integer column uses int.Parse, and one bad value such as "" or "12a" throws and
		/// stops the whole row.
		/// </summary>
		public mst_Weapon(DataRow dr)
		{
			// id is read like any other column; a row without an id key builds a weapon with id 0.
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("name"))
				this.name = dr["name"].ToString();
			if (dr.ContainsKey("kana"))
				this.kana = dr["kana"].ToString();
			if (dr.ContainsKey("type"))
				this.type = int.Parse(dr["type"].ToString());
			if (dr.ContainsKey("category"))
				this.category = int.Parse(dr["category"].ToString());
			if (dr.ContainsKey("storage_type"))
				this.storage_type = int.Parse(dr["storage_type"].ToString());
			if (dr.ContainsKey("rare"))
				this.rare = int.Parse(dr["rare"].ToString());
			if (dr.ContainsKey("max_training_value"))
				this.max_training_value = int.Parse(dr["max_training_value"].ToString());
			if (dr.ContainsKey("min_power"))
				this.min_power = int.Parse(dr["min_power"].ToString());
			if (dr.ContainsKey("max_power"))
				this.max_power = int.Parse(dr["max_power"].ToString());
			if (dr.ContainsKey("attack_count"))
				this.attack_count = int.Parse(dr["attack_count"].ToString());
			if (dr.ContainsKey("hit"))
				this.hit = int.Parse(dr["hit"].ToString());
			if (dr.ContainsKey("range"))
				this.range = int.Parse(dr["range"].ToString());
			// attack_type is kept as text, so it is read without parsing and later written as a
			// quoted, escaped literal.
			if (dr.ContainsKey("attack_type"))
				this.attack_type = dr["attack_type"].ToString();
			if (dr.ContainsKey("self_organization_id"))
				this.self_organization_id = int.Parse(dr["self_organization_id"].ToString());
			if (dr.ContainsKey("self_thought_id"))
				this.self_thought_id = int.Parse(dr["self_thought_id"].ToString());
			if (dr.ContainsKey("enemy_organization_id"))
				this.enemy_organization_id = int.Parse(dr["enemy_organization_id"].ToString());
			if (dr.ContainsKey("enemy_thought_id"))
				this.enemy_thought_id = int.Parse(dr["enemy_thought_id"].ToString());
			if (dr.ContainsKey("mst_enchant_id_1"))
				this.mst_enchant_id_1 = int.Parse(dr["mst_enchant_id_1"].ToString());
			if (dr.ContainsKey("mst_enchant_id_2"))
				this.mst_enchant_id_2 = int.Parse(dr["mst_enchant_id_2"].ToString());
			if (dr.ContainsKey("mst_enchant_id_3"))
				this.mst_enchant_id_3 = int.Parse(dr["mst_enchant_id_3"].ToString());
			if (dr.ContainsKey("mst_enchant_id_4"))
				this.mst_enchant_id_4 = int.Parse(dr["mst_enchant_id_4"].ToString());
			if (dr.ContainsKey("mst_enchant_id_5"))
				this.mst_enchant_id_5 = int.Parse(dr["mst_enchant_id_5"].ToString());
			if (dr.ContainsKey("mst_enchant_id_6"))
				this.mst_enchant_id_6 = int.Parse(dr["mst_enchant_id_6"].ToString());
			if (dr.ContainsKey("sale_price"))
				this.sale_price = int.Parse(dr["sale_price"].ToString());
			if (dr.ContainsKey("description"))
				this.description = dr["description"].ToString();
			if (dr.ContainsKey("asset_bundle_id"))
				this.asset_bundle_id = int.Parse(dr["asset_bundle_id"].ToString());
		}

		/// <summary>SQLの文字列リテラル用にエスケープする</summary>
		private static string Escape(string value)
		{
			// Doubles single quotes, so it's becomes it''s. A null string is written as '', not
			// NULL.
			return value == null ? string.Empty : value.Replace("'", "''");
		}
		
		public override bool InsertDatabase()
		{
			// The order of the column list must match the value sequence below, and also the lists
			// in InsertValuesInit and InsertValues. Adding a field means editing all four places
			// in step. The six mst_enchant_id_N slots and the organization and thought ids are
			// plain integers written bare.
			var sql = "insert into mst_weapon (\n" +
					"id, name, kana, type, category, storage_type, rare, max_training_value, min_power, max_power, attack_count, hit, range, attack_type, self_organization_id, self_thought_id, enemy_organization_id, enemy_thought_id, mst_enchant_id_1, mst_enchant_id_2, mst_enchant_id_3, mst_enchant_id_4, mst_enchant_id_5, mst_enchant_id_6, sale_price, description, asset_bundle_id)\n" +
					"values(\n" +
					this.id + ", " +
					"'" + Escape(this.name) + "', " +
					"'" + Escape(this.kana) + "', " +
					this.type + ", " +
					this.category + ", " +
					this.storage_type + ", " +
					this.rare + ", " +
					this.max_training_value + ", " +
					this.min_power + ", " +
					this.max_power + ", " +
					this.attack_count + ", " +
					this.hit + ", " +
					this.range + ", " +
					"'" + Escape(this.attack_type) + "', " +
					this.self_organization_id + ", " +
					this.self_thought_id + ", " +
					this.enemy_organization_id + ", " +
					this.enemy_thought_id + ", " +
					this.mst_enchant_id_1 + ", " +
					this.mst_enchant_id_2 + ", " +
					this.mst_enchant_id_3 + ", " +
					this.mst_enchant_id_4 + ", " +
					this.mst_enchant_id_5 + ", " +
					this.mst_enchant_id_6 + ", " +
					this.sale_price + ", " +
					"'" + Escape(this.description) + "', " +
					this.asset_bundle_id + ")";
			
			// Returns the result that SqliteManager.ExecuteNonQuery reports for the single-row
			// insert.
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		/// <summary>
		/// Returns the header with all twenty-seven columns, ending at values; tuples from
		/// InsertValues must follow.
		/// </summary>
		public override string InsertValuesInit()
		{
			return "insert into mst_weapon " +
					"(id, name, kana, type, category, storage_type, rare, max_training_value, min_power, max_power, attack_count, hit, range, attack_type, self_organization_id, self_thought_id, enemy_organization_id, enemy_thought_id, mst_enchant_id_1, mst_enchant_id_2, mst_enchant_id_3, mst_enchant_id_4, mst_enchant_id_5, mst_enchant_id_6, sale_price, description, asset_bundle_id) values";
		}
		
		/// <summary>
		/// For example, id 7, name it's and kana empty give a tuple that starts (7, 'it''s', '',
		/// and then continues with type, category and the other fields in header order.
		/// </summary>
		public override string InsertValues()
		{
			var values = "(" +
					this.id + ", " +
					"'" + Escape(this.name) + "', " +
					"'" + Escape(this.kana) + "', " +
					this.type + ", " +
					this.category + ", " +
					this.storage_type + ", " +
					this.rare + ", " +
					this.max_training_value + ", " +
					this.min_power + ", " +
					this.max_power + ", " +
					this.attack_count + ", " +
					this.hit + ", " +
					this.range + ", " +
					"'" + Escape(this.attack_type) + "', " +
					this.self_organization_id + ", " +
					this.self_thought_id + ", " +
					this.enemy_organization_id + ", " +
					this.enemy_thought_id + ", " +
					this.mst_enchant_id_1 + ", " +
					this.mst_enchant_id_2 + ", " +
					this.mst_enchant_id_3 + ", " +
					this.mst_enchant_id_4 + ", " +
					this.mst_enchant_id_5 + ", " +
					this.mst_enchant_id_6 + ", " +
					this.sale_price + ", " +
					"'" + Escape(this.description) + "', " +
					this.asset_bundle_id + ")";
			
			return values;
		}
	}
}
