/*
 * Holds how many times a navigator line was read, built only from a local table row. Each field is
 * parsed when its column is present and otherwise left at 0.
 */
namespace local
{
	/// <summary>
	/// ナビゲーターの会話を読んだ回数（ローカルのみ）
	/// </summary>
	public class local_navigator_talk
	{
		public int		id;						// mst_navigator_words の id
		public int		character_id;			// 話したナビゲーターのキャラクター id
		public int		recorder_count;			// 読んだ回数

		public local_navigator_talk(DataRow dr)
		{
			if (dr.ContainsKey("id"))
			{
				this.id = int.Parse(dr["id"].ToString());
			}
			if (dr.ContainsKey("character_id"))
			{
				this.character_id = int.Parse(dr["character_id"].ToString());
			}
			if (dr.ContainsKey("recorder_count"))
			{
				this.recorder_count = int.Parse(dr["recorder_count"].ToString());
			}
		}
	}
}
