/*
 * Maps an accessory stack to the trn_accessory_stack table. Insert, update and delete each format
 * the field values straight into one SQL string and pass it to SqliteManager.ExecuteNonQuery,
 * returning that call's bool. Rows are matched by the parsed ID.
 */
namespace trn
{
	using UnityEngine;

	[System.Serializable]
	public class trn_AccessoryStack : TrnEquipment
	{
		public int		mst_accessory_id;	// 防具のマスター アクセサリの場合はこちら

		public trn_AccessoryStack()
		{}

		public override bool InsertDatabase ()
		{
			// Twelve columns are written, and the placeholders {0} to {11} line up by position
			// with the argument list. A new column therefore needs its value placed at the
			// matching index.
			string sql = string.Format (
				"insert into trn_accessory_stack(\n" +
				"id, mst_accessory_id, training_value, training_count, mst_enchant_id_1,\n" +
				"mst_enchant_id_2, mst_enchant_id_3, mst_enchant_id_4, mst_enchant_id_5, mst_enchant_id_6,\n" +
				"trn_character_stack_id, isLock) \n" +
				"values(\n" +
				"{0}, {1}, {2}, {3}, {4}, \n" +
				"{5}, {6}, {7}, {8}, {9}, \n" +
				"{10}, {11});",
				this.ID, this.mst_accessory_id, this.training_value, this.training_count, this.mst_enchant_id_1,
				this.mst_enchant_id_2, this.mst_enchant_id_3, this.mst_enchant_id_4, this.mst_enchant_id_5, this.mst_enchant_id_6,
				this.Trn_character_stack_id, this.isLock
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override bool UpdateDatabase ()
		{
			// id is used only as the where key {0}. isLock is not among the set columns, so this
			// update leaves it unchanged.
			string sql = string.Format(
				"update trn_accessory_stack set\n" +
				"mst_accessory_id = {1}, training_value = {2}, training_count = {3}, mst_enchant_id_1 = {4},\n" +
				"mst_enchant_id_2 = {5}, mst_enchant_id_3 = {6}, mst_enchant_id_4 = {7}, mst_enchant_id_5 = {8}, mst_enchant_id_6 = {9},\n" + 
				"trn_character_stack_id = {10}\n" +
				"where id = {0};",
				this.ID, this.mst_accessory_id, this.training_value, this.training_count, this.mst_enchant_id_1,
				this.mst_enchant_id_2, this.mst_enchant_id_3, this.mst_enchant_id_4, this.mst_enchant_id_5, this.mst_enchant_id_6,
				this.Trn_character_stack_id
			);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_accessory_stack where id = {0};",
				this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
