/*
 * Records newly added character master ids in trn_character_book with a single multi-row insert.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_CharacterBook : TrnBase
	{
		public int[] add;	// 追加したmst_characterのid

		public trn_CharacterBook()
		{}

		public override bool InsertDatabase ()
		{
			// A null or empty list returns true without running any SQL.
			if (add == null) return true;
			if (add.Length == 0) return true;
			string sql = "insert into trn_character_book(id) values";

			// For add {3, 7}, this builds "insert into trn_character_book(id) values(3), (7);". A
			// comma goes between rows and a semicolon goes after the last one.
			for (int i = 0; i < add.Length; i++) {
				sql += "(" + add[i] + ")";
				if (i != add.Length - 1)
				{
					sql += ", ";
				}
				else
				{
					sql += ";";
				}
			}

			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
