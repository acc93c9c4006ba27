/*
 * Carries one mst_navigator row between a DataRow and SQL text. The start and end times are kept
 * as raw strings, which are copied from the row and written back as quoted text. They are
 * converted to DateTime only when the matching property is read. InsertDatabase runs one insert.
 * InsertValuesInit and InsertValues supply the head and one tuple for batched inserts.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_Navigator: MstBase
	{
		public int id;

		public int type;

		public string name;

		public string image;

		/// <summary>
		/// Kept as a private string with SerializeField so that Unity serializes the raw text.
		/// </summary>
		[UnityEngine.SerializeField]
		private string start_datetime;

		[UnityEngine.SerializeField]
		private string end_datetime;

        /// <summary>
        /// DateTime.Parse runs on every read with the current culture and throws if the string is
        /// null or not a recognizable date.
        /// </summary>
        public DateTime Start_datetime{get{return DateTime.Parse(start_datetime);}}

        public DateTime End_datetime{get{return DateTime.Parse(end_datetime);}}

        //コンストラクタ
        public mst_Navigator (DataRow dr) {
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("type"))type = int.Parse(dr["type"].ToString());
            if(dr.ContainsKey("name"))name = dr["name"].ToString();
            if(dr.ContainsKey("image"))image = dr["image"].ToString();
            // The time text is stored unparsed, so a bad value only fails later, when the property
            // is read.
            if(dr.ContainsKey("start_datetime"))start_datetime = dr["start_datetime"].ToString();
            if(dr.ContainsKey("end_datetime"))end_datetime = dr["end_datetime"].ToString();
		}

        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_navigator (\n";
            sql += "id, type, name, image, start_datetime, end_datetime)\n";
            sql += "values(\n";
            sql += id + ", ";
            sql += type + ", ";
            sql += "'" + MstSqlUtil.Escape(name) + "', ";
            sql += "'" + MstSqlUtil.Escape(image) + "', ";
            // Both times are written as escaped string literals, not as numbers.
            sql += "'" + MstSqlUtil.Escape(start_datetime) + "', ";
            sql += "'" + MstSqlUtil.Escape(end_datetime) + "')";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_navigator (id, type, name, image, start_datetime, end_datetime) values";
		}

        /// <summary>
        /// There are six positional values: id, type, name, image, start_datetime, end_datetime.
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                type + ", " +
                "'" + MstSqlUtil.Escape(name) + "', " +
                "'" + MstSqlUtil.Escape(image) + "', " +
                "'" + MstSqlUtil.Escape(start_datetime) + "', " +
                "'" + MstSqlUtil.Escape(end_datetime) + "')";
		}
        #endregion
	}
}
