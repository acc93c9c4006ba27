using System;
using mst;
using System.Data;

/// <summary>
/// Training stone.
/// 訓練石のデータ構造
/// </summary>
public class TrainingStone : Supply
{
	/// <summary> ユニークID </summary>
	public int mst_training_stone_id;
	/// <summary> 軸(筋力、敏捷、技巧、持久、魔力) </summary>
	public int kind;
	/// <summary> ＋１ </summary>
	public int value_1;
	/// <summary> ＋２ </summary>
	public int value_2;
	/// <summary> ＋３ </summary>
	public int value_3;
	/// <summary> ＋４ </summary>
	public int value_4;
	/// <summary> ＋５ </summary>
	public int value_5;
	/// <summary> ＋６ </summary>
	public int value_6;
	/// <summary> ＋７ </summary>
	public int value_7;
	/// <summary> ＋８ </summary>
	public int value_8;
	/// <summary> ＋９ </summary>
	public int value_9;
	/// <summary> ＋１０ </summary>
	public int value_10;

	/// <summary>
	/// 鍛錬石の種類（kind の値）
	/// kind が 3 未満（STATUS_UP、GUARD_STATUS_UP）は鍛錬値、それ以外は鍛錬最大を上げる（StoneType）
	/// </summary>
	public static class TrainingStoneType
	{
		/// <summary> 武器の鍛錬値を上げる </summary>
		public const int STATUS_UP = 1;
		/// <summary> 防具の鍛錬値を上げる </summary>
		public const int GUARD_STATUS_UP = 2;
		/// <summary> 武器の鍛錬最大を上げる </summary>
		public const int OVER_LIMIT_STATUS_UP = 3;
		/// <summary> 防具の鍛錬最大を上げる </summary>
		public const int GUARD_OVER_LIMIT = 4;
	}

	/// <summary>
	/// Index n holds value_(n+1). The add-value properties report index + 1, so position, not
	/// content, gives the ＋ amount.
	/// </summary>
	private int[] values = new int[10];

	/// <summary>
	/// This constructor leaves values all zero, so AddMinValue, AddMaxValue and AddFixedValue
	/// return 0. Setting value_1..value_10 later does not update the array.
	/// </summary>
	public TrainingStone()
	{
		supplyType = def.SupplyType.training_stone;
	}

	public TrainingStone(DataRow dr)
		: base(dr)
	{
		supplyType = def.SupplyType.training_stone;
		if (dr.ContainsKey("mst_training_stone_id"))
		{
			mst_training_stone_id = Int32.Parse(dr["mst_training_stone_id"].ToString());
		}
		if (dr.ContainsKey("kind"))
		{
			kind = Int32.Parse(dr["kind"].ToString());
		}
		if (dr.ContainsKey("value_1"))
		{
			value_1 = Int32.Parse(dr["value_1"].ToString());
		}
		if (dr.ContainsKey("value_2"))
		{
			value_2 = Int32.Parse(dr["value_2"].ToString());
		}
		if (dr.ContainsKey("value_3"))
		{
			value_3 = Int32.Parse(dr["value_3"].ToString());
		}
		if (dr.ContainsKey("value_4"))
		{
			value_4 = Int32.Parse(dr["value_4"].ToString());
		}
		if (dr.ContainsKey("value_5"))
		{
			value_5 = Int32.Parse(dr["value_5"].ToString());
		}
		if (dr.ContainsKey("value_6"))
		{
			value_6 = Int32.Parse(dr["value_6"].ToString());
		}
		if (dr.ContainsKey("value_7"))
		{
			value_7 = Int32.Parse(dr["value_7"].ToString());
		}
		if (dr.ContainsKey("value_8"))
		{
			value_8 = Int32.Parse(dr["value_8"].ToString());
		}
		if (dr.ContainsKey("value_9"))
		{
			value_9 = Int32.Parse(dr["value_9"].ToString());
		}
		if (dr.ContainsKey("value_10"))
		{
			value_10 = Int32.Parse(dr["value_10"].ToString());
		}
		// Copied only after every column is parsed. The array is a snapshot, not linked to the
		// fields.
		values[0] = value_1;
		values[1] = value_2;
		values[2] = value_3;
		values[3] = value_4;
		values[4] = value_5;
		values[5] = value_6;
		values[6] = value_7;
		values[7] = value_8;
		values[8] = value_9;
		values[9] = value_10;
	}

	/// <summary>
	/// 石のタイプ（kind が 3 未満なら 0、それ以外は 1）
	/// </summary>
	/// <value>The type of the stone.</value>
	public int StoneType
	{
		get
		{
			// Any kind below 3, including 0 or negative, maps to 0. Only 3 and above maps to 1.
			if (kind < 3)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
	}

	/// <summary>
	/// 最小の加算値を返します
	/// </summary>
	/// <value>The minimum value.</value>
	public int AddMinValue
	{
		get
		{
			// Returns the lowest ＋ with a positive entry. For values {0,5,3,0,...}, the result is
			// 2. If every entry is zero or less, the result is 0.
			for (var n = 0; n < values.Length; n++)
			{
				if (values[n] > 0)
				{
					return n + 1;
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// 最大の加算値を返します
	/// </summary>
	/// <value>The max value.</value>
	public int AddMaxValue
	{
		get
		{
			// Scans from the top down. For the same {0,5,3,0,...}, the result is 3.
			for (var n = values.Length - 1; n >= 0; n--)
			{
				if (values[n] > 0)
				{
					return n + 1;
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// 訓練パラメーターが固定の場合の訓練回数を返す
	/// </summary>
	/// <value>The add fixed value.</value>
	public int AddFixedValue
	{
		get
		{
			int v = 0;
			int cnt = 0;
			for (var n = 0; n < values.Length; n++)
			{
				if (values[n] > 0)
				{
					cnt++;
					v = n + 1;
				}
			}
			// Non-zero only when exactly one entry is positive. If only value_4 > 0, the result is
			// 4. For {0,5,3,...}, two entries are positive, so the result is 0.
			if (cnt == 1)
			{
				return v;
			}
			else
			{
				return 0;
			}
		}
	}
}
