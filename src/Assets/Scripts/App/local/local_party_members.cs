/*
 * Holds one slot of a party formation, read from a local table row. Each field is parsed when its
 * column is present and otherwise left at 0.
 */
namespace local
{
	/// <summary>
	/// パーティの編成（ローカルのみ）
	/// </summary>
	public class local_party_members
	{
		public long		local_party_id;			// trn_party の id
		public int		party_index;			// 何番目のパーティか (0～)
		public int		position;				// 隊列の位置 (0 はリーダー)
		public long		character_stack_id;		// trn_character_stack の id (0 は空き)

		public local_party_members(DataRow dr)
		{
			if (dr.ContainsKey("local_party_id"))
			{
				this.local_party_id = long.Parse(dr["local_party_id"].ToString());
			}
			if (dr.ContainsKey("party_index"))
			{
				this.party_index = int.Parse(dr["party_index"].ToString());
			}
			if (dr.ContainsKey("position"))
			{
				this.position = int.Parse(dr["position"].ToString());
			}
			if (dr.ContainsKey("character_stack_id"))
			{
				this.character_stack_id = long.Parse(dr["character_stack_id"].ToString());
			}
		}
	}
}
