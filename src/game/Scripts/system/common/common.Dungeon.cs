/*
 * Holds one dungeon master row: series, level, floor and log counts, battle limits, trap ranks,
 * weekday flags, display resources, map position and ranking data. A row can be passed in directly
 * or fetched from the local mst_dungeon table by id; either way, SetDataRow copies each column
 * into the field whose name matches by reflection. compareSeriesDungeonType orders dungeons by
 * type and then by series for sorting.
 */
using System;
using System.Collections.Generic;

namespace common
{
    /// <summary>
    /// ダンジョン DataBaseクラス.
    /// </summary>
    public class Dungeon
    {
        /// <summary>
        /// Each public field is filled by SetDataRow only from a column with exactly the same,
        /// case-sensitive name; fields with no such column keep their defaults.
        /// </summary>
        public int id;
        public string name;
        public int series_id;
        public int level;
        public int log_seconds;
        public int floor_num;
        public int log_num;
        public int battle_limit_num;
        /// <summary>
        /// The only float field, so it is the only one SetDataRow assigns through float.Parse of
        /// the value's text.
        /// </summary>
        public float battle_num_rate;
        public string comment;
        public int treasure_trap_rank_upper;
        public int treasure_trap_rank_lower;
        public int treasure_trap_clear_rate;
        /// <summary>
        /// The start and end times are held as text; nothing here parses them as dates.
        /// </summary>
        public string start_datetime;
        public string end_datetime;
        /// <summary>
        /// ダンジョンタイプ
        /// </summary>
        public int dungeon_type;
        public int week_dungeon_type;
        /// <summary>
        /// 日曜
        /// </summary>
        public int week_set_sunday;
        /// <summary>
        /// 月曜
        /// </summary>
        public int week_set_monday;
        /// <summary>
        /// 火曜
        /// </summary>
        public int week_set_tuesday;
        /// <summary>
        /// 水曜
        /// </summary>
        public int week_set_wednesday;
        /// <summary>
        /// 木曜
        /// </summary>
        public int week_set_thursday;
        /// <summary>
        /// 金曜
        /// </summary>
        public int week_set_friday;
        /// <summary>
        /// 土曜
        /// </summary>
        public int week_set_saturday;
        public string description;
        /// <summary>
        /// 音楽リソース名
        /// </summary>
        public string sound_name;
        public string image_name;
        /// <summary>
        /// アイコン名
        /// </summary>
        public string icon_name;
        /// <summary>
        /// デバッグフラグ
        /// </summary>
        public int debug_flg;
        public int sp_ticket_num;
        /// <summary>
        /// 地図上cx
        /// </summary>
        public int pos_x;
        /// <summary>
        /// 地図上cy
        /// </summary>
        public int pos_y;
        /// <summary>
        /// クリア時功績ポイント
        /// </summary>
        public int clear_kouken_point;
        /// <summary>
        /// 難易度
        /// </summary>
        public string difficulty_factor;
        public int shortcut_rg;
        /// <summary>
        /// ランキング表示フラグ
        /// </summary>
        public int ranking_flg;
        /// <summary>
        /// シリーズ名
        /// </summary>
        public string series_name;
        public int difficulty;


        public Dungeon(DataRow dr)
        {
            // A null row leaves every field at its default instead of failing.
            if (dr != null) { 
                SetDataRow(dr);
            }
        }

        public Dungeon(int mst_dungeon_id)
        {
            // The id is an int formatted into the SQL text, and limit 1 keeps the result to at
            // most one row.
            var query = string.Format("select * from mst_dungeon where id = {0} limit 1;", mst_dungeon_id);
            DataTable dt;
            // When ExecuteQuery reports failure, the fields stay at their defaults.
            if (SqliteManager.ExecuteQuery(query, out dt))
            {
                SetDataRow(dt.Rows[0]);
            }
        }

        /// <summary>
        /// DataBaseのDataRowクラスをDungeonクラスに変換
        /// </summary>
        /// <param name="dr">Datarow.</param>
        public void SetDataRow(DataRow dr)
        {
            // For each column, walks all fields and then all properties of the runtime type,
            // looking for a member whose name equals the key; a key with no match is skipped.
            foreach (System.Collections.Generic.KeyValuePair<string, object> p in dr)
            {
                //Field
                System.Reflection.FieldInfo[] FI = base.GetType().GetFields(
                  System.Reflection.BindingFlags.Public |
                  System.Reflection.BindingFlags.NonPublic |
                  System.Reflection.BindingFlags.Instance);

                foreach (var fi in FI)
                {
                    // Only an exact name match is assigned; sub_type or difficulty-like names must
                    // equal the column key character for character.
                    if (fi.Name == p.Key)
                    {
                        try
                        {
                            //float型をパースできるようにする
                            if (fi.FieldType.ToString().IndexOf("Single") >= 0)
                            {
                                // SetValue won't narrow a double to float, so float fields go
                                // through the value's text; for example, a stored 1.5 becomes
                                // 1.5f.
                                fi.SetValue(this, float.Parse(p.Value.ToString()));
                            }
                            else {
                                // Other fields take the value as it is. If its type doesn't fit
                                // the field, SetValue throws, and the catch below logs the field
                                // type, field name and value, leaving the field unchanged.
                                fi.SetValue(this, p.Value);
                            }
                            // Stops at the first field matching the key, since names are unique
                            // within the type.
                            break;
                        }
                        catch
                        {
                            UnityEngine.Debug.Log(fi.FieldType.ToString());
                            UnityEngine.Debug.Log("Dungeon." + fi.Name + " でパースエラー");
                            UnityEngine.Debug.Log(p.Value);
                        }
                    }
                }

                //Property
                System.Reflection.PropertyInfo[] PI = base.GetType().GetProperties(
                  System.Reflection.BindingFlags.Public |
                  System.Reflection.BindingFlags.NonPublic |
                  System.Reflection.BindingFlags.Instance);

                foreach (var pi in PI)
                {
                    // KeyとPropertyが一致するか調べる
                    if (pi.Name == p.Key)
                    {
                        pi.SetValue(this, p.Value, null);
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// ダンジョンタイプとシリーズごとにソートするComparerに使用
        /// </summary>
        /// <returns>The series dungeon type.</returns>
        /// <param name="a">比較元のダンジョン</param>
        /// <param name="b">比較先のダンジョン</param>
        public static int compareSeriesDungeonType(Dungeon a, Dungeon b)
        {
            // Sorts by dungeon_type descending, then series_id ascending. For example, a with type
            // 1 against b with type 2 gives 1, so a sorts after b. With equal types and series 5
            // against 8, the result is -3, so a comes first.
            var result = b.dungeon_type - a.dungeon_type;
            if (result == 0)
            {
                result = a.series_id - b.series_id;
            }
            return result;
        }
    }
}
