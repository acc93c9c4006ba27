/*
 * Keeps one party's carried-item choice for each item group in local_party_items, stored as a
 * single comma-separated text column. GetDatabase reads it, getItemCount and setItemCount change
 * the in-memory list, and InsertDatabase or UpdateDatabase writes it back.
 */
namespace local
{
	using System.Collections.Generic;

	/// <summary>
	/// パーティごとに選んだ携行品（ローカルのみ）
	/// </summary>
	public class local_party_items
	{
		public long		local_party_id;				// trn_party の id
		List<int>		items = new List<int>();	// 携行品グループごとの選択 (添字 i は mst_portable.group_id i+1, 0:なし 1～3:銀貨の class_id 4～6:金貨の class_id+3)

		/// <summary>
		/// 携行品グループごとの選択
		/// </summary>
		public int[] Items { get { return items.ToArray(); } }

		public local_party_items(DataRow dr)
		{
			if (dr.ContainsKey("local_party_id"))
			{
				this.local_party_id = long.Parse(dr["local_party_id"].ToString());
			}
			if (dr.ContainsKey("items"))
			{
				string text = dr["items"].ToString();
				// An empty string means no groups were saved. Splitting it would give one empty
				// part, which int.Parse would reject.
				if (text.Length > 0)
				{
					foreach (string count in text.Split(','))
					{
						this.items.Add(int.Parse(count));
					}
				}
			}
		}

		/// <summary>
		/// パーティの携行品を取得する（未保存なら null）
		/// </summary>
		public static local_party_items GetDatabase(long local_party_id)
		{
			// A failed query and a missing row both give null, so a caller cannot tell them apart.
			string query = string.Format("select * from local_party_items where local_party_id={0};", local_party_id);
			DataTable dt;
			if (!SqliteManager.ExecuteQuery(query, out dt))
			{
				return null;
			}
			if (dt.Rows.Count == 0)
			{
				return null;
			}
			return new local_party_items(dt.Rows[0]);
		}

		/// <summary>
		/// 携行品グループの選択を取得する
		/// </summary>
		public int getItemCount(int index)
		{
			// Any index past the end reads as 0, the same as no choice.
			return index < this.items.Count ? this.items[index] : 0;
		}

		/// <summary>
		/// 携行品グループの選択を設定する
		/// </summary>
		public void setItemCount(int index, int count)
		{
			// Pads with zeros up to the index. For example, setItemCount(3, 5) on an empty list
			// gives 0,0,0,5.
			while (this.items.Count <= index)
			{
				this.items.Add(0);
			}
			this.items[index] = count;
		}

		public bool InsertDatabase()
		{
			string sql = string.Format(
				"insert into local_party_items (local_party_id, items) values ({0}, '{1}');",
				this.local_party_id, string.Join(",", this.items));
			return SqliteManager.ExecuteNonQuery(sql);
		}

		public bool UpdateDatabase()
		{
			string sql = string.Format(
				"update local_party_items set items = '{1}' where local_party_id = {0};",
				this.local_party_id, string.Join(",", this.items));
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
