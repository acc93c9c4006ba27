/*
 * Defensive gear on top of Equipment: base and trained defence, evasion, training caps and
 * organization and thought ids. Properties build a decorated name, limit text and a
 * training-scaled sale price from these numbers. Static comparers order by defence, evasion or
 * maximum training, each falling back to Equipment.compareMstIdTraining.
 */
using System.Data;

public class Guard : Equipment
{
	public int type;
	public int category;  
	public int max_training_value;
	public int physical_defense;
	public int magic_defense;
	public int evasion_rate;
	public int self_organization_id;
	public int self_thought_id;
	public int enemy_organization_id;
	public int enemy_thought_id;
	public int mst_guard_id;
	public int training_defense;
	public int training_magic_defense;
	public int training_limit;

    public Guard() : base()
    {
		goodsType = def.GoodsType.Guard;
    }

	/// <summary>
	/// Goods and then Equipment parsing run before the guard columns. The trained bonuses are
	/// zeroed and overwritten only when their columns exist.
	/// </summary>
	public Guard(DataRow dr) : base(dr)
	{
		goodsType = def.GoodsType.Guard;

		training_defense = 0;
		training_magic_defense = 0;

        if (dr.ContainsKey("type"))
        {
            type = int.Parse(dr["type"].ToString());
        }
        if (dr.ContainsKey("category"))
        {
            category = int.Parse(dr["category"].ToString());
        }
        if (dr.ContainsKey("max_training_value"))
        {
            max_training_value = int.Parse(dr["max_training_value"].ToString());
        }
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
        if (dr.ContainsKey("self_organization_id"))
        {
            self_organization_id = int.Parse(dr["self_organization_id"].ToString());
        }
        if (dr.ContainsKey("self_thought_id"))
        {
            self_thought_id = int.Parse(dr["self_thought_id"].ToString());
        }
        if (dr.ContainsKey("enemy_organization_id"))
        {
            enemy_organization_id = int.Parse(dr["enemy_organization_id"].ToString());
        }
        if (dr.ContainsKey("enemy_thought_id"))
        {
            enemy_thought_id = int.Parse(dr["enemy_thought_id"].ToString());
        }
        if (dr.ContainsKey("mst_guard_id"))
        {
            mst_guard_id = int.Parse(dr["mst_guard_id"].ToString());
        }
		if (dr.ContainsKey("training_defense"))
		{
			training_defense = int.Parse(dr["training_defense"].ToString());
		}
		if (dr.ContainsKey("training_magic_defense"))
		{
			training_magic_defense = int.Parse(dr["training_magic_defense"].ToString());
		}
		if (dr.ContainsKey("training_limit"))
		{
			training_limit = int.Parse(dr["training_limit"].ToString());
		}
	}

	//============================
	// 名前
	//============================
	public new string Name
	{
		get
		{
			// Hides Equipment.Name, so a Guard held through an Equipment reference shows the plain
			// name. For base "Shield", training 3 gives "Shield＋3". If training equals a positive
			// training_limit, the name is rebuilt as "Shield★", dropping the plus part. An enchant
			// wraps the result in a Unity rich-text color tag.
			string _name = this.name;

			if( 0 < this.training_value )
			{
				_name += "＋" + this.training_value;
			}
			
			if(this.IsTrainingLimit)
			{
				_name = this.name + "★";
			}

            if (IsEnchant)
            {
                _name = "<color=#FFFA96>" + _name + "</color>";
            }

			return _name;
		}
	}

	//============================
	// 物理防御力
	//============================
	public int Physical_defense
	{
		get
		{
			// Adds the trained bonus to the base, e.g. 40 + 6 = 46; comparePhysicalDefense sorts
			// on this sum.
			return this.physical_defense + this.training_defense;
		}
	}

	//============================
	// 魔法防御力
	//============================
	public int Magic_defense
	{
		get
		{
			return this.magic_defense + this.training_magic_defense;
		}
	}

	//============================
	// 最大訓練回数
	//============================
	public string MaxTrainingValue
	{
		get
		{
			// Appends 回 to the cap, plus a star when the cap equals a positive training_limit,
			// e.g. "5回★".
			return this.IsTrainingMaxLimit ? this.max_training_value + "回★" : this.max_training_value + "回";
		}
	}

	//============================
	// 訓練可能な装備か
	//============================
	public bool IsTraining
	{
		get
		{
			// A training_limit of 0 or below marks the gear untrainable and makes both limit
			// checks below false.
			return 0 < this.training_limit;
		}
	}

	//============================
	// 最大訓練数に達しているか
	//============================
	public bool IsTrainingMax
	{
		get
		{
			// Uses exact equality, so a value above the maximum does not count.
			return this.training_value == this.max_training_value;
		}
	}

	//============================
	// 各制限訓練限度値に達しているか
	//============================
	public bool IsTrainingLimit
	{
		get
		{
			return	((0 < this.training_limit) &&
					(this.training_value == this.training_limit));
		}
	}

	//============================
	// 最大訓練数が制限訓練限度値に達しているか
	//============================
	public bool IsTrainingMaxLimit
	{
		get
		{
			return	((0 < this.training_limit) &&
					(this.max_training_value == this.training_limit));
		}
	}

	//============================
	// エンチャントがターンしているか
	//============================
	public bool IsEnchant
	{
		get
		{
			// Only the first enchant slot decides this.
			return 0 < this.mst_enchant_id_1;
		}
	}

	//============================
	// 装備の売却価格（訓練分を加味）
	//============================
	public long Sale_price
	{
		get
		{
			// Each training step adds one base price: base 100 at training 2 sells for 300.
			return this.sale_price * (this.training_value + 1);
		}
	}

	//============================
	// 物理防御力での比較
	//============================
	public static int comparePhysicalDefense(Goods a, Goods b)
	{
		// Both arguments must be Guard or the cast throws; higher defence sorts first.
		int result = ((Guard)b).Physical_defense - ((Guard)a).Physical_defense;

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
		int result = ((Guard)b).Magic_defense - ((Guard)a).Magic_defense;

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
		int result = ((Guard)b).evasion_rate - ((Guard)a).evasion_rate;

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
	// 限界突破での比較
	//============================
	public static int compareOverLimit(Goods a, Goods b)
	{
		// Ranks by maximum training count, highest first.
		int result = ((Guard)b).max_training_value - ((Guard)a).max_training_value;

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
