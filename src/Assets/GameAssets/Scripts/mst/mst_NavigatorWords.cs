/*
 * Carries one mst_navigator_words row between a DataRow and SQL text. There are eleven columns:
 * nine are ints or plain text, and two hold the start and end time as raw strings. The time
 * strings become DateTime only when their property is read. The constructor copies the present
 * columns. InsertDatabase runs one insert and returns the result of SqliteManager.ExecuteNonQuery.
 * InsertValuesInit and InsertValues split the same statement into a head and a tuple for batching.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_NavigatorWords: MstBase
	{
		public int id;

		public int mst_navigator_id;

		public int words_type;

		public string words;

		public int place;

		public int content;

		public int target_mst_id;

		public int priority;

		public int recorder_count;

		/// <summary>
		/// Kept as private raw text, which Unity serializes through SerializeField.
		/// </summary>
		[UnityEngine.SerializeField]
		private string start_datetime;

		[UnityEngine.SerializeField]
		private string end_datetime;

        /// <summary>
        /// Each read re-parses the text; it throws if the text is null or not a date.
        /// </summary>
        public DateTime Start_datetime{get{return DateTime.Parse(start_datetime);}}

        public DateTime End_datetime{get{return DateTime.Parse(end_datetime);}}

        //コンストラクタ
        public mst_NavigatorWords (DataRow dr) {
            // A field is assigned only when its column exists; int.Parse throws on non-integer
            // text in any of the int columns.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("mst_navigator_id"))mst_navigator_id = int.Parse(dr["mst_navigator_id"].ToString());
            if(dr.ContainsKey("words_type"))words_type = int.Parse(dr["words_type"].ToString());
            // words is the only free-text column apart from the two time strings.
            if(dr.ContainsKey("words"))words = dr["words"].ToString();
            if(dr.ContainsKey("place"))place = int.Parse(dr["place"].ToString());
            if(dr.ContainsKey("content"))content = int.Parse(dr["content"].ToString());
            if(dr.ContainsKey("target_mst_id"))target_mst_id = int.Parse(dr["target_mst_id"].ToString());
            if(dr.ContainsKey("priority"))priority = int.Parse(dr["priority"].ToString());
            if(dr.ContainsKey("recorder_count"))recorder_count = int.Parse(dr["recorder_count"].ToString());
            if(dr.ContainsKey("start_datetime"))start_datetime = dr["start_datetime"].ToString();
            if(dr.ContainsKey("end_datetime"))end_datetime = dr["end_datetime"].ToString();
		}

        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_navigator_words (\n";
            sql += "id, mst_navigator_id, words_type, words, place, content, target_mst_id, priority, recorder_count, start_datetime, end_datetime)\n";
            sql += "values(\n";
            sql += id + ", ";
            sql += mst_navigator_id + ", ";
            sql += words_type + ", ";
            sql += "'" + MstSqlUtil.Escape(words) + "', ";
            sql += place + ", ";
            sql += content + ", ";
            sql += target_mst_id + ", ";
            sql += priority + ", ";
            sql += recorder_count + ", ";
            // The time strings are written back exactly as they were read, inside quotes.
            sql += "'" + MstSqlUtil.Escape(start_datetime) + "', ";
            sql += "'" + MstSqlUtil.Escape(end_datetime) + "')";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_navigator_words (id, mst_navigator_id, words_type, words, place, content, target_mst_id, priority, recorder_count, start_datetime, end_datetime) values";
		}

        /// <summary>
        /// The tuple holds 11 values in the order of InsertValuesInit; a mismatch would put values
        /// in the wrong columns or fail the insert.
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                mst_navigator_id + ", " +
                words_type + ", " +
                "'" + MstSqlUtil.Escape(words) + "', " +
                place + ", " +
                content + ", " +
                target_mst_id + ", " +
                priority + ", " +
                recorder_count + ", " +
                "'" + MstSqlUtil.Escape(start_datetime) + "', " +
                "'" + MstSqlUtil.Escape(end_datetime) + "')";
		}
        #endregion
	}
}
