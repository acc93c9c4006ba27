/*
 * Accessory goods. The three defense and evasion stats are read from a row only when their columns
 * exist; a missing column leaves the field at 0. Static comparers sort by each stat.
 */
using System.Data;

/// <summary>
/// アクセサリ（装飾品）
/// </summary>
public class Accessory : Equipment
{
	public int physical_defense;
	public int magic_defense;
	public int evasion_rate;

	public Accessory() : base()
	{
		goodsType = def.GoodsType.Accessory;
	}

	public Accessory(DataRow dr) : base(dr)
	{
		goodsType = def.GoodsType.Accessory;

		// A value that is not an integer string makes int.Parse throw.
		if (dr.ContainsKey("physical_defense"))
		{
			physical_defense = int.Parse(dr["physical_defense"].ToString());
		}
		if (dr.ContainsKey("magic_defense"))
		{
			magic_defense = int.Parse(dr["magic_defense"].ToString());
		}
		if (dr.ContainsKey("evasion_rate"))
		{
			evasion_rate = int.Parse(dr["evasion_rate"].ToString());
		}
	}

	//============================
	// 物理防御力での比較
	//============================
	public static int comparePhysicalDefense(Goods a, Goods b)
	{
		// b minus a sorts higher values first: with a=10 and b=30 the result is positive, so a
		// goes after b. Ties fall back to Equipment.compareMstIdTraining. Both arguments must be
		// Accessory, or the cast throws.
		int result = ((Accessory)b).physical_defense - ((Accessory)a).physical_defense;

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
			return Equipment.compareMstIdTraining(a, b);
		}
	}

	//============================
	// 魔法防御力での比較
	//============================
	public static int compareMagicDefense(Goods a, Goods b)
	{
		// Same descending order and tie-break as the physical comparer, applied to magic_defense.
		int result = ((Accessory)b).magic_defense - ((Accessory)a).magic_defense;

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
			return Equipment.compareMstIdTraining(a, b);
		}
	}

	//============================
	// 回避率での比較
	//============================
	public static int compareEvasionRate(Goods a, Goods b)
	{
		// Same descending order and tie-break, applied to evasion_rate.
		int result = ((Accessory)b).evasion_rate - ((Accessory)a).evasion_rate;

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
			return Equipment.compareMstIdTraining(a, b);
		}
	}
}
