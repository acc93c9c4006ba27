/*
 * Store purchase pack: name, price, the charged and free RG it grants, and product ids. The
 * setters are private, so values are fixed at construction.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Data;

public class Purchase
{
	public Purchase()
	{
		set_name = string.Empty;
		price = 0;
		charge_rg = 0;
		free_rg = 0;
		UnityProductId = string.Empty;
		AppleProductId = string.Empty;
		GooglePlayProductId = string.Empty;
	}

	public Purchase(DataRow dr)
	{
		set_name = dr["set_name"].ToString();
		price = int.Parse(dr["price"].ToString());
		charge_rg = int.Parse(dr["charge_rg"].ToString());
		free_rg = int.Parse(dr["free_rg"].ToString());
		// All three product ids take the same product_id column.
		UnityProductId = dr["product_id"].ToString();
		AppleProductId = dr["product_id"].ToString();
		GooglePlayProductId = dr["product_id"].ToString();
	}

	public string set_name{get; private set;}

	public int price{get; private set;}

	public int charge_rg{get; private set;}

	public int free_rg{get; private set;}

	public string UnityProductId{get; private set;}

	public string AppleProductId{get; private set;}

	public string GooglePlayProductId{get; private set;}
}
