/*
 * Builds a weapon from a data row on top of Equipment, adding attack, hit, range and training
 * fields. Derived properties give the display name, power range, training state and sale price.
 * Static comparers sort weapons by one stat, highest first, and fall back to
 * Equipment.compareMstIdTraining on ties.
 */
using UnityEngine;
using System;
using System.Data;

public class Weapon : Equipment
{
	/// <summary> 種類 </summary>
	public int type;

	/// <summary> / カテゴリー（０：未設定／１：剣／２：槍／３：弓／４：魔導書／５：宝具） </summary>
	public int category;

	/// <summary>／鑑定可能回数</summary>
	public int max_training_value;

	/// <summary>／攻撃力（下限）</summary>
	public int min_power;

	/// <summary>／攻撃力（上限）</summary>
	public int max_power;

	/// <summary> 攻撃回数</summary>
	public int attack_count;

	/// <summary>命中補正</summary>
	public int hit;

	/// <summary>射程</summary>
	public int range;

	/// <summary> 使用できる攻撃タイプ </summary>
	public string attack_type;

	/// <summary>自己所属補正値基幹組織ID</summary>
	public int self_organization_id;

	/// <summary>自己所属補正値基幹思想ID </summary>
	public int self_thought_id;

	/// <summary>対属性ダメージ補正値基幹組織ID</summary>
	public int enemy_organization_id;

	/// <summary>対属性ダメージ補正値基幹思想ID </summary>
	public int enemy_thought_id;

	/// <summary>
	/// ユニークID
	/// </summary>
	public int mst_weapon_id;
	/// <summary>
	/// 鑑定回数消費（武器攻撃力）
	/// </summary>
	public int training_offense;

	/// <summary>
	/// A positive value enables the star checks in IsTrainingLimit and IsTrainingMaxLimit; 0
	/// switches them off.
	/// </summary>
	public int training_limit;

	public Weapon()
	{
		goodsType = def.GoodsType.Weapon;
	}

	/// <summary>
	/// goodsType is set after base(dr) has run. A missing column leaves its field at 0 or null, and
	/// training_offense is zeroed before its column is read.
	/// </summary>
	public Weapon(DataRow dr, bool isTrainingValue = true)
		: base(dr)
	{
		goodsType = def.GoodsType.Weapon;
		training_offense = 0;
		if (dr.ContainsKey("type"))
		{
			type = Int32.Parse(dr["type"].ToString());
		}
		if (dr.ContainsKey("category"))
		{
			category = Int32.Parse(dr["category"].ToString());
		}
		if (dr.ContainsKey("max_training_value"))
		{
			max_training_value = Int32.Parse(dr["max_training_value"].ToString());
		}
		if (dr.ContainsKey("min_power"))
		{
			min_power = Int32.Parse(dr["min_power"].ToString());
		}
		if (dr.ContainsKey("max_power"))
		{
			max_power = Int32.Parse(dr["max_power"].ToString());
		}
		if (dr.ContainsKey("attack_count"))
		{
			attack_count = Int32.Parse(dr["attack_count"].ToString());
		}
		if (dr.ContainsKey("hit"))
		{
			hit = Int32.Parse(dr["hit"].ToString());
		}
		if (dr.ContainsKey("range"))
		{
			range = Int32.Parse(dr["range"].ToString());
		}
		if (dr.ContainsKey("attack_type"))
		{
			attack_type = dr["attack_type"].ToString();
		}
		if (dr.ContainsKey("self_organization_id"))
		{
			self_organization_id = Int32.Parse(dr["self_organization_id"].ToString());
		}
		if (dr.ContainsKey("self_thought_id"))
		{
			self_thought_id = Int32.Parse(dr["self_thought_id"].ToString());
		}
		if (dr.ContainsKey("enemy_organization_id"))
		{
			enemy_organization_id = Int32.Parse(dr["enemy_organization_id"].ToString());
		}
		if (dr.ContainsKey("enemy_thought_id"))
		{
			enemy_thought_id = Int32.Parse(dr["enemy_thought_id"].ToString());
		}
		if (dr.ContainsKey("mst_weapon_id"))
		{
			mst_weapon_id = Int32.Parse(dr["mst_weapon_id"].ToString());
		}
		if (dr.ContainsKey("training_offense"))
		{
			training_offense = Int32.Parse(dr["training_offense"].ToString());
		}
		if (dr.ContainsKey("training_limit"))
		{
			training_limit = Int32.Parse(dr["training_limit"].ToString());
		}
	}

	public string Name
	{
		get
		{
			// With name Sword and training_value 3 this gives Sword＋3. If training_limit is also
			// 3, IsTrainingLimit rebuilds the string from name alone, giving Sword★ without the
			// ＋3. An enchant then wraps the result in a Unity rich-text colour tag.
			string s = name;
			if (training_value > 0)
			{
				s += "＋" + training_value;
			}
			if (IsTrainingLimit)
			{
				s = name + "★";
			}
			if (IsEnchant)
			{
				s = "<color=#FFFA96>" + s + "</color>";
			}
			return s;
		}
	}

	public string Power
	{
		get
		{
			// With min_power 10, max_power 15 and training_offense 3 this yields 13～18, each end
			// formatted by ToCommaFormat.
			return Min_power.ToCommaFormat() + "～" + Max_power.ToCommaFormat();
		}
	}

	public int Min_power
	{
		get
		{
			return min_power + training_offense;
		}
	}
	public int Max_power
	{
		get
		{
			return max_power + training_offense;
		}
	}

	public string MaxTrainingValue
	{
		get
		{
			// For example, max_training_value 5 with training_limit 5 shows 5回★; otherwise it
			// shows 5回.
			return IsTrainingMaxLimit ? max_training_value + "回★" : max_training_value + "回";
		}
	}

	public bool IsTraining
	{
		get
		{
			return training_limit > 0;
		}
	}

	public bool IsTrainingMax
	{
		get
		{
			// This is also true when both values are 0.
			return training_value == max_training_value;
		}
	}

	public bool IsTrainingLimit
	{
		get
		{
			// The training_limit > 0 guard keeps a zero limit from matching an untrained weapon
			// whose training_value is 0.
			return (training_limit > 0 && training_value == training_limit);
		}
	}

	public bool IsTrainingMaxLimit
	{
		get
		{
			return (training_limit > 0 && max_training_value == training_limit);
		}
	}

	public bool IsEnchant
	{
		get
		{
			// Only the first enchant slot is checked.
			return mst_enchant_id_1 > 0;
		}
	}

	public long Sale_price
	{
		// For example, sale_price 100 and training_value 2 give 300. The product is computed as
		// int and then widened to long.
		get { return sale_price * (training_value + 1); }
	}

	/// <summary>
	/// 攻撃力比較
	/// </summary>
	/// <returns>The max power.</returns>
	/// <param name="a">比較元</param>
	/// <param name="b">比較先</param>
	public static new int compareMaxPower(Goods a, Goods b)
	{
		// Subtracts a from b, so a larger b returns 1 and places a after b, giving descending
		// order by Max_power. Both arguments must be Weapon or the cast throws
		// InvalidCastException. Because the method is declared new, a call made as
		// Equipment.compareMaxPower runs the base version instead.
		var result = ((Weapon)b).Max_power - ((Weapon)a).Max_power;
		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		// Equal power defers to Equipment.compareMstIdTraining, so ties still get a fixed order.
		return Equipment.compareMstIdTraining(a, b);
	}

	/// <summary>
	/// 攻撃回数比較
	/// </summary>
	/// <returns>The attack count.</returns>
	/// <param name="a">比較元</param>
	/// <param name="b">比較先</param>
	public static new int compareAttackCount(Goods a, Goods b)
	{
		// Uses the same descending pattern on attack_count.
		var result = ((Weapon)b).attack_count - ((Weapon)a).attack_count;
		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		return Equipment.compareMstIdTraining(a, b);
	}

	/// <summary>
	/// 命中補正比較
	/// </summary>
	/// <returns>The hit.</returns>
	/// <param name="a">比較元</param>
	/// <param name="b">比較先</param>
	public static new int compareHit(Goods a, Goods b)
	{
		// Uses the same descending pattern on hit.
		var result = ((Weapon)b).hit - ((Weapon)a).hit;
		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		return Equipment.compareMstIdTraining(a, b);
	}


	/// <summary>
	/// 鑑定回数比較
	/// </summary>
	/// <returns>The over limit.</returns>
	/// <param name="a">比較元</param>
	/// <param name="b">比較先</param>
	public static new int compareOverLimit(Goods a, Goods b)
	{
		// Uses the same descending pattern on max_training_value, with ties again falling back to
		// compareMstIdTraining.
		var result = ((Weapon)b).max_training_value - ((Weapon)a).max_training_value;
		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		return Equipment.compareMstIdTraining(a, b);
	}
}
