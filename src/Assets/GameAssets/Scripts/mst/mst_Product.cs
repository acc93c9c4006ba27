/*
 * Carries one mst_product row between a DataRow and SQL text. It has ten columns; set_name,
 * description and product_id are text and the rest are ints. The constructor copies whichever
 * columns the row has. InsertDatabase runs a single insert and returns the result of
 * SqliteManager.ExecuteNonQuery. InsertValues builds one tuple in the column order of
 * InsertValuesInit, for batched inserts.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_Product: MstBase
	{
		public int id;

		public string set_name;

        public int device_type;

        public int price;

        public int charge_rg;

        public int free_rg;

		public int adventure_point;

        public string description;

		/// <summary>
		/// product_id is text, unlike the numeric id, so it is quoted when written.
		/// </summary>
		public string product_id;

		public int app_tizer_id;

        //コンストラクタ
        public mst_Product (DataRow dr) {
            // Each column is read only when present; an absent int stays 0 and an absent string
            // stays null.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("set_name"))set_name = dr["set_name"].ToString();
			if(dr.ContainsKey("device_type"))device_type = int.Parse(dr["device_type"].ToString());
            if(dr.ContainsKey("price"))price = int.Parse(dr["price"].ToString());
            if(dr.ContainsKey("charge_rg"))charge_rg = int.Parse(dr["charge_rg"].ToString());
            if(dr.ContainsKey("free_rg"))free_rg = int.Parse(dr["free_rg"].ToString());
            if(dr.ContainsKey("adventure_point"))adventure_point = int.Parse(dr["adventure_point"].ToString());
            if(dr.ContainsKey("description"))description = dr["description"].ToString();
			if(dr.ContainsKey("product_id"))product_id = dr["product_id"].ToString();
			if(dr.ContainsKey("app_tizer_id"))app_tizer_id = int.Parse(dr["app_tizer_id"].ToString());
		}


        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_product (\n";
            sql += "id, set_name, device_type, price, charge_rg, free_rg, adventure_point, description, product_id, app_tizer_id)\n";
            sql += "values(\n";
            sql += id + ", ";
            // set_name, description and product_id go through Escape, so null becomes '' and
            // quotes are doubled.
            sql += "'" + MstSqlUtil.Escape(set_name) + "', ";
            sql += device_type + ", ";
            sql += price + ", ";
            sql += charge_rg + ", ";
            sql += free_rg + ",";
            sql += adventure_point + ", ";
            sql += "'" + MstSqlUtil.Escape(description) + "', ";
            sql += "'" + MstSqlUtil.Escape(product_id) + "', ";
            sql += app_tizer_id + ")";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_product (id, set_name, device_type, price, charge_rg, free_rg, adventure_point, description, product_id, app_tizer_id) values";
		}

        /// <summary>
        /// Example: id 4, "Pack", device 1, price 120, charge 100, free 10, points 0, "", "p4",
        /// tizer 0 gives (4, 'Pack', 1, 120, 100, 10, 0, '', 'p4', 0).
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                "'" + MstSqlUtil.Escape(set_name) + "', " +
                device_type + ", " +
                price + ", " +
                charge_rg + ", " +
                free_rg + ", " +
                adventure_point + ", " +
                "'" + MstSqlUtil.Escape(description) + "', " +
                "'" + MstSqlUtil.Escape(product_id) + "', " +
                app_tizer_id + ")";
		}
        #endregion
	}
}
