/*
 * Adds per-copy gear state to Goods: rarity, training level and count, six enchant slots, a stack
 * id and a lock flag. Each field is filled from a DataRow only when its column exists. Enchant and
 * lock reads are derived from these fields. The static comparers sort Goods lists with larger
 * values first and break ties through master id, training value and transaction id.
 */
using System.Data;

public class Equipment : Goods
{
	public int rare;
	public int training_value;
	public int training_count;
	public int mst_enchant_id_1;
	public int mst_enchant_id_2;
	public int mst_enchant_id_3;
	public int mst_enchant_id_4;
	public int mst_enchant_id_5;
	public int mst_enchant_id_6;	
	public long trn_character_stack_id;	
	public int isLock;	

	public Equipment() : base()
	{
	}

	/// <summary>
	/// The Goods constructor runs first, then each gear column is read only if present. An absent
	/// column leaves its field at 0, while a present but non-numeric value makes int.Parse or
	/// long.Parse throw.
	/// </summary>
	public Equipment(DataRow dr) : base(dr)
    {
        if (dr.ContainsKey("rare"))
        {
            rare = int.Parse(dr["rare"].ToString());
        }
        if (dr.ContainsKey("training_value"))
        {
            training_value = int.Parse(dr["training_value"].ToString());
        }
        if (dr.ContainsKey("training_count"))
        {
            training_count = int.Parse(dr["training_count"].ToString());
        }
        if (dr.ContainsKey("mst_enchant_id_1"))
        {
            mst_enchant_id_1 = int.Parse(dr["mst_enchant_id_1"].ToString());
        }
        if (dr.ContainsKey("mst_enchant_id_2"))
        {
            mst_enchant_id_2 = int.Parse(dr["mst_enchant_id_2"].ToString());
        }
        if (dr.ContainsKey("mst_enchant_id_3"))
        {
            mst_enchant_id_3 = int.Parse(dr["mst_enchant_id_3"].ToString());
        }
        if (dr.ContainsKey("mst_enchant_id_4"))
        {
            mst_enchant_id_4 = int.Parse(dr["mst_enchant_id_4"].ToString());
        }
        if (dr.ContainsKey("mst_enchant_id_5"))
        {
            mst_enchant_id_5 = int.Parse(dr["mst_enchant_id_5"].ToString());
        }
        if (dr.ContainsKey("mst_enchant_id_6"))
        {
            mst_enchant_id_6 = int.Parse(dr["mst_enchant_id_6"].ToString());
        }
        if (dr.ContainsKey("trn_character_stack_id"))
        {
            trn_character_stack_id = long.Parse(dr["trn_character_stack_id"].ToString());
        }
        if (dr.ContainsKey("isLock"))
        {
            isLock = int.Parse(dr["isLock"].ToString());
        }
    }

	public string Name
	{
		get
		{
			return name;
		}
	}

	//============================
	// エンチャントターンしたやつのIDを返す
	//============================
	public string[] GetEnchants 
	{
		get
		{
			// Builds the array from slots 1 to 3 only, converting each id to text, so an id of 0
			// appears as "0".
			return new string[]{mst_enchant_id_1.ToString(), mst_enchant_id_2.ToString(), mst_enchant_id_3.ToString()};
		}
	}

	//============================
	// エンチャントの個数を取得する
	//============================

	public int GetEnchantCounts()
	{
		// Counts entries of GetEnchants that are not "0"; for slots 12, 0, 7 the result is 2.
		int count = 0;
		foreach(string id in this.GetEnchants )
		{
			if( id != "0" )count ++;
		}
		return count;
	}

	//============================
	// 紐づけされているかどうか
	//============================
	public bool IsLock
	{
		get
		{	
			// Only the stored value 1 counts as locked; any other number reads as unlocked.
			return isLock == 1;
		}
	}

	//============================
	// 装備系の比較用静的関数
	//============================
	public static int compareMstIdTraining(Goods a, Goods b)
	{
		// Returns 1 when b's sort_mst_id is larger, so a sort puts higher ids first. Equal ids
		// fall through to training value and then sort_trn_id.
		long result = b.sort_mst_id - a.sort_mst_id;


		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		else
		{
			return compareTrainingSecond (a, b);
		}
	}

	/// <summary>
	/// Casts both arguments to Equipment, so each must be one. For example, a trains 3 and b trains
	/// 1, so the result is 1 - 3 = -2, which returns -1 and a sorts first. Equal values end in
	/// compareTrnId.
	/// </summary>
	public static int compareTrainingSecond(Goods a, Goods b)
	{
		long result = ((Equipment)b).training_value - ((Equipment)a).training_value;

		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		else
		{
			return compareTrnId(a, b);
		}
	}


	/// <summary>
	/// Ranks by training value before master id, the reverse of compareMstIdTraining.
	/// </summary>
	public static int compareTraining(Goods a, Goods b)
	{
		long result = ((Equipment)b).training_value - ((Equipment)a).training_value;

		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		else
		{
			return compareMstId (a, b);
		}
	}

	/// <summary>
	/// Ranks by the number of filled slots among the first three, most first.
	/// </summary>
	public static int compareEnchant(Goods a, Goods b)
	{
		long result = ((Equipment)b).GetEnchantCounts() - ((Equipment)a).GetEnchantCounts();

		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		else
		{
			return compareMstIdTraining (a, b);
		}
	}

	/// <summary>
	/// Compares the raw sale_price field, not a training-scaled price a subclass computes.
	/// </summary>
	public static int compareSalePrice(Goods a, Goods b)
	{
		long result = ((Equipment)b).sale_price - ((Equipment)a).sale_price;

		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		else
		{
			return compareMstIdTraining (a, b);
		}
	}

	public static int compareRare(Goods a, Goods b)
	{
		long result = ((Equipment)b).rare - ((Equipment)a).rare;

		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		else
		{
			return compareMstIdTraining (a, b);
		}
	}
}
