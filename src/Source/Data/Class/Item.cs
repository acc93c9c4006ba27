/*
 * Stackable goods with an effect value, master id, owned count and lock flag; price and sorting
 * use the whole stack.
 */
using System;
using System.Data;

public class Item : Goods
{
	public int effect_value;
	public int mst_item_id;
	public int count;
	/// <summary>
	/// NonSerialized makes serializers that honour the attribute skip the lock flag.
	/// </summary>
	[NonSerialized]	public int isLock = 0;

	public Item() : base()
	{
		this.goodsType = def.GoodsType.Item;
	}

	public Item(DataRow dr) : base(dr)
	{
		this.goodsType = def.GoodsType.Item;

        if (dr.ContainsKey("effect_value"))
        {
            effect_value = int.Parse(dr["effect_value"].ToString());
        }
        if (dr.ContainsKey("mst_item_id"))
        {
            mst_item_id = int.Parse(dr["mst_item_id"].ToString());
        }
        if (dr.ContainsKey("count"))
        {
            count = int.Parse(dr["count"].ToString());
        }
        if (dr.ContainsKey("isLock"))
        {
            isLock = int.Parse(dr["isLock"].ToString());
        }
    }

	public string NameAndCount
	{
		get
		{
			return name + " x " + count;
		}
	}

	//============================================
	// アイテムも１つ当たりの売却価格をすべての個数ぶん計算する
	//============================================
	public long Sale_price
	{
		get
		{
			// Gives the stack value: 50 each with 4 owned gives 200.
			return sale_price * count;
		}
	}

    public static int compareSalePriceItem(Goods a, Goods b)
    {
        Item a_item = (Item)a;
        Item b_item = (Item)b;

        // Uses the same stack value as Sale_price, larger first; ties go to master id and then
        // transaction id.
        long result = (b_item.sale_price * b_item.count) - (a_item.sale_price * a_item.count);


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
            return Goods.compareMstId(a, b);
        }
    }

	public static int compareCount(Goods a, Goods b)
	{
		// Ranks larger counts first, with ties broken by master id and then transaction id.
		int result = ((Item)b).count - ((Item)a).count;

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
			return Goods.compareMstId(a,b);
		}
	}

}
