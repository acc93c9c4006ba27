/*
 * Party record from a DataRow; status is cast straight from the stored integer.
 */
using System.Data;
using UnityEngine;

namespace common
{
	public class Party
	{
		public Party(DataRow dr)
		{
			if (dr.ContainsKey("id"))
			{
				id = int.Parse(dr["id"].ToString());
			}
			if (dr.ContainsKey("name"))
			{
				name = dr["name"].ToString();
			}
			if (dr.ContainsKey("status"))
			{
				status = (Status)int.Parse(dr["status"].ToString());
			}
			if (dr.ContainsKey("party_index"))
			{
				party_index = int.Parse(dr["party_index"].ToString());
			}
		}

		/// <summary>
		/// Numbering starts at 1, from Wait=1 to Dead=4. An absent status column leaves 0, which
		/// has no name.
		/// </summary>
		public enum Status
		{
			Wait = 1, Dungeon, Return, Dead,
		}
		public int id{get; set;}
		public string name{get; set;}
		public Status status;
		public int party_index{get; set;}

	}

}
