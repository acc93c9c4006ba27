/*
 * Quest display data read from a DataRow.
 */
using System.Data;

namespace common
{
/// <summary>
/// クエスト
/// </summary>
public class Quest
{
	#region フィールド
	public int mst_quest_id;
	public string title;
	public string description;
	public string reward_text;
	public int clear_flag;
	public int open_type;
	public int icon;
	#endregion

	/// <summary>
	/// The default instance uses empty strings and zeros.
	/// </summary>
	public Quest()
	{
		mst_quest_id = 0;
		title = string.Empty;
		description = string.Empty;
		reward_text = string.Empty;
		clear_flag = 0;
		open_type = 0;
		icon = 0;
	}

	/// <summary>
	/// Unlike the default constructor, missing text columns stay null here and missing numbers stay
	/// 0. A present numeric column must parse or int.Parse throws.
	/// </summary>
	public Quest(DataRow dr)
	{
        if (dr.ContainsKey("mst_quest_id"))
        {
            mst_quest_id = int.Parse(dr["mst_quest_id"].ToString());
        }
        if (dr.ContainsKey("title"))
        {
            title = dr["title"].ToString();
        }
        if (dr.ContainsKey("description"))
        {
            description = dr["description"].ToString();
        }
        if (dr.ContainsKey("reward_text"))
        {
            reward_text = dr["reward_text"].ToString();
        }
        if (dr.ContainsKey("clear_flag"))
        {
            clear_flag = int.Parse(dr["clear_flag"].ToString());
        }
        if (dr.ContainsKey("open_type"))
        {
            open_type = int.Parse(dr["open_type"].ToString());
        }
        if (dr.ContainsKey("icon"))
        {
            icon = int.Parse(dr["icon"].ToString());
        }
	}
	
	
}
}
