/*
 * Maps one accessory master row to typed fields and renders it back as SQLite insert text. The
 * DataRow constructor fills each field from its matching column. InsertDatabase then runs a
 * single-row insert. InsertValuesInit and InsertValues instead give a shared header and one value
 * tuple, for building a multi-row insert. All three use the same 22-column order, and the text
 * columns pass through MstBase.EscapeSql before being quoted.
 */
using UnityEngine;
using System;
using System.Data;

namespace mst
{
	/// <summary>
	/// mst_ accessory.
	/// </summary>
	[Serializable]
	public class mst_Accessory : MstBase
	{
		/// <summary> Id </summary>
		public int id;
		/// <summary> Name </summary>
		public string name;
		/// <summary> Kana </summary>
		public string kana;
		/// <summary> Category </summary>
		public int category;
		/// <summary>Storage type </summary>
		public int storage_type;
		/// <summary>Rare </summary>
		public int rare;
		/// <summary>Physical defense </summary>
		public int physical_defense;
		/// <summary> Magic defense </summary>
		public int magic_defense;
		/// <summary> Evasion rate </summary>
		public int evasion_rate;
		/// <summary> Self organization identifier </summary>
		public int self_organization_id;
		/// <summary>Self thought identifier </summary>
		public int self_thought_id;
		/// <summary> Enemy organization identifier </summary>
		public int enemy_organization_id;
		/// <summary> Enemy thought identifier </summary>
		public int enemy_thought_id;
		/// <summary> Mst enchant identifier_1 </summary>
		public int mst_enchant_id_1;
		/// <summary> Mst enchant identifier_2 </summary>
		public int mst_enchant_id_2;
		/// <summary> Mst enchant identifier_3 </summary>
		public int mst_enchant_id_3;
		/// <summary> Mst enchant identifier_4 </summary>
		public int mst_enchant_id_4;
		/// <summary> Mst enchant identifier_5 </summary>
		public int mst_enchant_id_5;
		/// <summary> Mst enchant identifier_6 </summary>
		public int mst_enchant_id_6;
		/// <summary> Sale price </summary>
		public int sale_price;
		/// <summary> Description </summary>
		public string description;
		/// <summary>Asset bundle identifier. </summary>
		public int asset_bundle_id;

		/// <summary>
		/// A column is read only when the row has that key, so an absent column leaves its field at
		/// 0 or null. Integer columns go through Int32.Parse on the value's text. That throws on
		/// text that is not a plain integer, such as "1.5" or an empty string, so one bad cell
		/// stops the whole row from being built.
		/// </summary>
		public mst_Accessory(DataRow dr)
		{

			if (dr.ContainsKey("id"))
			{
				id = Int32.Parse(dr["id"].ToString());
			}
			if (dr.ContainsKey("name"))
			{
				// The name, kana and description columns are copied as text without parsing, so
				// any value is accepted.
				name = dr["name"].ToString();
			}
			if (dr.ContainsKey("kana"))
			{
				kana = dr["kana"].ToString();
			}
			if (dr.ContainsKey("category"))
			{
				category = Int32.Parse(dr["category"].ToString());
			}
			if (dr.ContainsKey("storage_type"))
			{
				storage_type = Int32.Parse(dr["storage_type"].ToString());
			}
			if (dr.ContainsKey("rare"))
			{
				rare = Int32.Parse(dr["rare"].ToString());
			}
			if (dr.ContainsKey("physical_defense"))
			{
				physical_defense = Int32.Parse(dr["physical_defense"].ToString());
			}
			if (dr.ContainsKey("magic_defense"))
			{
				magic_defense = Int32.Parse(dr["magic_defense"].ToString());
			}
			if (dr.ContainsKey("evasion_rate"))
			{
				evasion_rate = Int32.Parse(dr["evasion_rate"].ToString());
			}
			if (dr.ContainsKey("self_organization_id"))
			{
				self_organization_id = Int32.Parse(dr["self_organization_id"].ToString());
			}
			if (dr.ContainsKey("self_thought_id"))
			{
				self_thought_id = Int32.Parse(dr["self_thought_id"].ToString());
			}
			if (dr.ContainsKey("enemy_organization_id"))
			{
				enemy_organization_id = Int32.Parse(dr["enemy_organization_id"].ToString());
			}
			if (dr.ContainsKey("enemy_thought_id"))
			{
				enemy_thought_id = Int32.Parse(dr["enemy_thought_id"].ToString());
			}
			// The six enchant slots are read independently, so a row may fill only some of them
			// and the rest stay 0.
			if (dr.ContainsKey("mst_enchant_id_1"))
			{
				mst_enchant_id_1 = Int32.Parse(dr["mst_enchant_id_1"].ToString());
			}
			if (dr.ContainsKey("mst_enchant_id_2"))
			{
				mst_enchant_id_2 = Int32.Parse(dr["mst_enchant_id_2"].ToString());
			}
			if (dr.ContainsKey("mst_enchant_id_3"))
			{
				mst_enchant_id_3 = Int32.Parse(dr["mst_enchant_id_3"].ToString());
			}
			if (dr.ContainsKey("mst_enchant_id_4"))
			{
				mst_enchant_id_4 = Int32.Parse(dr["mst_enchant_id_4"].ToString());
			}
			if (dr.ContainsKey("mst_enchant_id_5"))
			{
				mst_enchant_id_5 = Int32.Parse(dr["mst_enchant_id_5"].ToString());
			}
			if (dr.ContainsKey("mst_enchant_id_6"))
			{
				mst_enchant_id_6 = Int32.Parse(dr["mst_enchant_id_6"].ToString());
			}
			if (dr.ContainsKey("sale_price"))
			{
				sale_price = Int32.Parse(dr["sale_price"].ToString());
			}
			if (dr.ContainsKey("description"))
			{
				description = dr["description"].ToString();
			}
			// Missing asset_bundle_id leaves 0, which is still written out as 0 by the insert
			// methods below.
			if (dr.ContainsKey("asset_bundle_id"))
			{
				asset_bundle_id = Int32.Parse(dr["asset_bundle_id"].ToString());
			}
		}

		public override bool InsertDatabase()
		{
			// Numbers are concatenated unquoted. The three text fields are wrapped in single
			// quotes after EscapeSql doubles any embedded quote, so a name Knight's Ring becomes
			// 'Knight''s Ring'. A null text field concatenates as empty and is written as ''
			// rather than SQL NULL. The value order must stay in step with the column list.
			string sqlvalues = "insert into mst_accessory (\nid, name, kana, category, storage_type, rare, physical_defense, magic_defense, evasion_rate, self_organization_id, self_thought_id, enemy_organization_id, enemy_thought_id, mst_enchant_id_1, mst_enchant_id_2, mst_enchant_id_3, mst_enchant_id_4, mst_enchant_id_5, mst_enchant_id_6, sale_price, description, asset_bundle_id)\nvalues(\n"
				+ id + ", '" + EscapeSql(name) + "', '" + EscapeSql(kana) + "', " + category + ", " + storage_type + ", " + rare + ", " + physical_defense + ", " + magic_defense + ", " + evasion_rate + ", " + self_organization_id + ", " + self_thought_id + ", " + enemy_organization_id + ", " + enemy_thought_id + ", " + mst_enchant_id_1 + ", " + mst_enchant_id_2 + ", " + mst_enchant_id_3 + ", " + mst_enchant_id_4 + ", " + mst_enchant_id_5 + ", " + mst_enchant_id_6 + ", " + sale_price + ", '" + EscapeSql(description) + "', " + asset_bundle_id + ")";
			// The result is whatever SqliteManager.ExecuteNonQuery reports for this one statement.
			return SqliteManager.ExecuteNonQuery(sqlvalues);
		}

		public override string InsertValuesInit()
		{
			// This is the header only, ending in "values" with no tuple. Its column order must
			// stay identical to InsertValues, so that the header followed by comma-separated
			// tuples forms one valid multi-row insert.
			return "insert into mst_accessory (id, name, kana, category, storage_type, rare, physical_defense, magic_defense, evasion_rate, self_organization_id, self_thought_id, enemy_organization_id, enemy_thought_id, mst_enchant_id_1, mst_enchant_id_2, mst_enchant_id_3, mst_enchant_id_4, mst_enchant_id_5, mst_enchant_id_6, sale_price, description, asset_bundle_id) values";
		}

		public override string InsertValues()
		{
			// Returns one parenthesized tuple with the same quoting and escaping as
			// InsertDatabase, but with no trailing comma or semicolon. Separators between tuples
			// have to be added when they are joined.
			return "(" + id + ", '" + EscapeSql(name) + "', '" + EscapeSql(kana) + "', " + category + ", " + storage_type + ", " + rare + ", " + physical_defense + ", " + magic_defense + ", " + evasion_rate + ", " + self_organization_id + ", " + self_thought_id + ", " + enemy_organization_id + ", " + enemy_thought_id + ", " + mst_enchant_id_1 + ", " + mst_enchant_id_2 + ", " + mst_enchant_id_3 + ", " + mst_enchant_id_4 + ", " + mst_enchant_id_5 + ", " + mst_enchant_id_6 + ", " + sale_price + ", '" + EscapeSql(description) + "', " + asset_bundle_id + ")";
		}

	}
}
