/*
 * Holds the contribution points for one dungeon. It is built from a DataRow, or from a dungeon id
 * with points defaulting to 0, and it overrides no database method.
 */
namespace trn
{
	using UnityEngine;

	[System.Serializable]
	public class trn_DungeonKouken : TrnBase
	{
		public int		mst_dungeon_id;				//　ダンジョンのマスター
		public int		kouken_point;				//　現在の貢献度
		public trn_DungeonKouken( DataRow dr )
		{
			// Missing columns leave the fields at 0, and present values go through int.Parse.
			if (dr.ContainsKey("mst_dungeon_id"))
			{
				this.mst_dungeon_id =  int.Parse(dr["mst_dungeon_id"].ToString());
			}
			if (dr.ContainsKey ("kouken_point"))
			{
				this.kouken_point = int.Parse(dr["kouken_point"].ToString());
			}
		}

		public trn_DungeonKouken(int mst_dungeon_id, int kouken_point = 0)
		{
			this.mst_dungeon_id = mst_dungeon_id;
			this.kouken_point = kouken_point;
		}
	}
}
