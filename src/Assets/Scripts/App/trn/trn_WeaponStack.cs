/*
 * Maps one weapon stack to the trn_weapon_stack table. The ID, training, enchant, owner and lock
 * values come from the TrnEquipment base, and each method formats one SQL statement and returns
 * SqliteManager.ExecuteNonQuery's result.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_WeaponStack : TrnEquipment
	{
		public int		mst_weapon_id;	// 武器のマスター
		
		public trn_WeaponStack()
		{
		}
		
		public override bool InsertDatabase ()
		{
			// The thirteen placeholders follow the column list in order, so a new column has to be
			// added at the same position in the column list, the values list and the argument
			// list.
			string sql = string.Format (
				"insert into trn_weapon_stack(\n" +
				"id, mst_weapon_id, training_value, max_training_value, training_count,\n" +
				"mst_enchant_id_1, mst_enchant_id_2, mst_enchant_id_3, mst_enchant_id_4, mst_enchant_id_5,\n" +
				"mst_enchant_id_6, trn_character_stack_id, isLock) \n" +
				"values(\n" +
				"{0}, {1}, {2}, {3}, {4}, \n" +
				"{5}, {6}, {7}, {8}, {9}, \n" +
				"{10}, {11}, {12});", 
				this.ID, this.mst_weapon_id, this.training_value, this.max_training_value, this.training_count,
				this.mst_enchant_id_1, this.mst_enchant_id_2, this.mst_enchant_id_3, this.mst_enchant_id_4, this.mst_enchant_id_5,
				this.mst_enchant_id_6, this.Trn_character_stack_id, this.isLock
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase ()
		{
			// Placeholder {0} is the ID and appears only in the WHERE clause; isLock is not in the
			// SET list, so this update leaves the stored lock flag as it is.
			string sql = string.Format(
				"update trn_weapon_stack set\n" +
				"mst_weapon_id = {1}, training_value = {2}, max_training_value = {3}, training_count = {4},\n" +
				"mst_enchant_id_1 = {5}, mst_enchant_id_2 = {6}, mst_enchant_id_3 = {7}, mst_enchant_id_4 = {8}, mst_enchant_id_5 = {9},\n" + 
				"mst_enchant_id_6 = {10}, trn_character_stack_id = {11}\n" +
				"where id = {0};", 
				this.ID, this.mst_weapon_id, this.training_value, this.max_training_value, this.training_count, 
				this.mst_enchant_id_1, this.mst_enchant_id_2, this.mst_enchant_id_3, this.mst_enchant_id_4, this.mst_enchant_id_5, 
				this.mst_enchant_id_6, this.Trn_character_stack_id);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_weapon_stack where id = {0};", 
					this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
