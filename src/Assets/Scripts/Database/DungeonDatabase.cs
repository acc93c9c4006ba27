using System;
using System.Collections.Generic;
using System.Data;
using local;
using mst;
using trn;
using UnityEngine;
using util;

/// <summary>
/// ダンジョン系のデータベース呼び出しに使う
/// </summary>
public class DungeonDatabase {
    /// <summary>
    /// 戦闘ログ作成時に使用するリスト
    /// </summary>
    private static Dictionary<int, mst_DungeonLogText> replaceDict;

    /// <summary>
    /// ダンジョン情報を取得
    /// </summary>
    /// <param name="mst_dungeon_series_id"></param>
    /// <returns></returns>
    public static mst_DungeonSeries GetDungeonSeries( int mst_dungeon_series_id ) {

        //ダンジョン問い合わせ文生成
        string query =
            string.Format(
                "select * from " +
                "mst_dungeon_series where " +
                "id={0};"
                
                , mst_dungeon_series_id );


        //取得クエリ実行
        DataTable dt;
        // ExecuteQuery reports failure through its bool result. A failed call and an unknown id
        // both give null, so callers cannot tell the two apart.
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return null;
        }

        //取れないときは何もしない
        if ( dt.Rows.Count == 0 ) {
            return null;
        }

        //ダンジョンを返す
        return new mst_DungeonSeries( dt.Rows[0] );
    }

    /// <summary>
    /// ダンジョンシリーズを返す
    /// </summary>
    /// <returns></returns>
    public static List<common.Dungeon> GetDungeonSeries( def.DungeonSeriesType type ) {
        //ダンジョン問い合わせ文生成
        string query =
            string.Format(
                "select " +
                "id as series_id, " +
                "name as series_name " +
                "from mst_dungeon_series " +
                "where type = {0} " +
                "order by series_id ASC;"
                , (int)type
            );

        //取得クエリ実行
        DataTable dt;
        // Unlike the single-row lookups, a query that matches nothing still gives an empty list.
        // Null means only that the query call failed.
        if ( SqliteManager.ExecuteQuery( query, out dt ) ) {
            //リストへ格納
            List<common.Dungeon> ret_list = new List<common.Dungeon>();
            foreach ( DataRow dr in dt.Rows ) {
                // Each row carries the series_id and series_name aliases rather than the raw
                // columns, and rows stay in ascending id order from the query.
                ret_list.Add( new common.Dungeon( dr ) );
            }
            return ret_list;
        }

        //ダメならnull
        return null;
    }

    /// <summary>
    /// ダンジョン情報を取得
    /// </summary>
    /// <returns></returns>
    public static common.Dungeon GetDungeon( int mst_dungeon_id ) {
        //ダンジョン問い合わせ文生成
        string query =
            string.Format(
                "select * from " +
                "mst_dungeon where " +
                "id={0};"

                , mst_dungeon_id);
        

        //取得クエリ実行
        DataTable dt;
        // Looks up one mst_dungeon row by id and gives null on failure or when no row matches.
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return null;
        }

        //取れないときは何もしない
        if ( dt.Rows.Count == 0 ) {
            return null;
        }

        //ダンジョンを返す
        return new common.Dungeon( dt.Rows[0] );
    }

    /// <summary>
    /// ダンジョンを返す
    /// </summary>
    /// <returns></returns>
    public static List<common.Dungeon> GetDungeons( int series_id ) {
        //ダンジョン問い合わせ文生成
        string query =
            string.Format(
                "select * from " +
                "mst_dungeon where " +
                "series_id = {0};"

                , series_id );

        //取得クエリ実行
        DataTable dt;
        // All dungeons of the series in database order, since the query has no order by. An empty
        // series gives an empty list, not null.
        if ( SqliteManager.ExecuteQuery( query, out dt ) ) {
            //リストへ格納
            List<common.Dungeon> ret_list = new List<common.Dungeon>();
            foreach ( DataRow dr in dt.Rows ) {
                ret_list.Add( new common.Dungeon( dr ) );
            }
            return ret_list;
        }

        //ダメならnull
        return null;
    }

    /// <summary>
    /// チームIDにヒットするダンジョンログの総数を取得
    /// </summary>
    /// <param name="trn_party_id"></param>
    /// <returns></returns>
    public static int GetDungeonLogCount( long trn_party_id ) {
        // Initialize is called here before querying. Most other readers in this class go straight
        // to ExecuteQuery.
        SqliteManager.Initialize();
        //フィルター
        string query =
            string.Format(
                "SELECT COUNT(*) " +
                "FROM local_dungeon_logs " +
                "where trn_party_id = {0};"
                , trn_party_id);
        DataTable dt;
        // The count row is read without checking the call's result. COUNT(*) returns one row even
        // when nothing matches, so a party with no logs gives 0.
        SqliteManager.ExecuteQuery( query, out dt );
        //ヒット数を返す
        return int.Parse( dt.Rows[0]["COUNT(*)"].ToString() );
    }

    /// <summary>
    /// ダンジョンログを取得
    /// </summary>
    /// <param name="order">何件前か</param>
    /// <returns></returns>
    public static local_dungeon_logs Get_local_dungeon_logs( long trn_party_id, int order = 0 ) {
        // Logs are sorted newest first by id, and "limit order, 1" skips order rows. So order 0 is
        // the latest log and 1 is the one before it. An order past the oldest log finds no row and
        // returns null.
        string query =
            string.Format(
                "select * from " +
                "local_dungeon_logs " +
                "where trn_party_id={0} " +
                "order by id desc " +
                "limit {1}, 1;"
                , trn_party_id, order );

        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return null;
        }

        if ( dt.Rows.Count == 0 ) {
            return null;
        }

        return new local_dungeon_logs( dt.Rows[0] );
    }

    /// <summary>
    /// 各探索先から帰還してきた最新のパーティの情報を返す
    /// </summary>
    /// <returns></returns>
    public static local_dungeon_logs[] GetReturnParties() {
        //決め打ちで10件取る
        var query = @"select *, (select count(*) from trn_party as tb3 where cast(tb1.trn_party_id as unsigned)>cast(tb3.id as unsigend)) as party_index
  from local_dungeon_logs tb1
  where not exists
  (
    select
      trn_party_id from local_dungeon_logs tb2
    where tb1.id<tb2.id and
      tb1.trn_party_id=tb2.trn_party_id
  )
  order by party_index;";

        // The query keeps, for each trn_party_id, only the log row for which no newer row of the
        // same party exists. It adds party_index, the count of trn_party rows with a smaller id,
        // which is the party's zero-based position. The casts make both id comparisons numeric.
        DataTable dt;
        if(!SqliteManager.ExecuteQuery(query, out dt)) {
            return null;
        }

        // An empty table returns null instead of ten empty slots, so callers must handle both a
        // null array and null entries.
        if(dt.Rows.Count == 0) {
            return null;
        }

        // indexes[k] holds the party_index of row k, so IndexOf(j) below maps party slot j back to
        // its row.
        List<int> indexes = new List<int>();
        for(var i=0;i<dt.Rows.Count;i++) {
            indexes.Add(int.Parse( dt.Rows[i]["party_index"].ToString() ));
        }

        // The result always has ten slots, for positions 0 to 9. A party whose party_index is 10
        // or more never appears, and positions without a log stay null.
        local_dungeon_logs[] results = new local_dungeon_logs[10];
        var dateTime = GameManager.instance.GetCurrentDateTime();
        for(var j=0;j<10;j++) {
            if(indexes.Contains(j)) {
                var rowIndex = indexes.IndexOf(j);
                var newResult = new local_dungeon_logs( dt.Rows[rowIndex] );
                // A slot is filled only while the log's Ddate is still after the current game
                // time. For example, a Ddate of 12:00 checked at 11:59 gives +60 seconds and keeps
                // the log; checked at 12:01 it leaves the slot null.
                if((newResult.Ddate - dateTime).TotalSeconds > 0 ) {
                    results[j] = new local_dungeon_logs( dt.Rows[rowIndex] );
                }
                else {
                    //期間内でなければnull
                    results[j] = null;
                }
                
            }
            else {
                results[j] = null;
            }
        }

        return results;
    }

    /// <summary>
    /// ダンジョンログの詳細を取得
    /// </summary>
    /// <param name="local_dungeon_log_id"></param>
    /// <returns></returns>
    public static local_dungeon_log_details[] Get_local_dungeon_log_details( int local_dungeon_log_id ) {
        //初期化
        SqliteManager.Initialize();
        //フィルター
        string query =
            string.Format(
                "SELECT * " +
                "FROM local_dungeon_log_details where local_dungeon_log_id = {0} " +
                "AND logNo > 0 " +
                "ORDER BY logNo ASC;"
                , local_dungeon_log_id );

        DataTable dt;
        // The filter logNo > 0 leaves out rows with logNo 0 or below, and the rows come back in
        // ascending logNo.
        SqliteManager.ExecuteQuery( query, out dt );

        int count = 0;
        // The array is sized to the row count, and each row fills the next slot in query order. No
        // matching rows gives an empty array.
        local_dungeon_log_details[] details = new local_dungeon_log_details[dt.Rows.Count];

        foreach ( DataRow dr in dt.Rows ) {
            details[count++] = new local_dungeon_log_details( dr );
        }

        return details;
    }

    /// <summary>
    /// Reads the dungeon id, dungeon name and result rank of the party's newest log (highest
    /// local_dungeon_logs id). On success the outs are filled and it returns true; otherwise it
    /// returns false with the defaults set below.
    /// </summary>
    public static bool GetLastDungeonInfo( long trn_party_id, out int mst_dungeon_id, out string dungeon_name, out string result_rank ) {

        // The outs are assigned first so that every false return leaves them at 0 and empty
        // strings.
        mst_dungeon_id = 0;
        dungeon_name = string.Empty;
        result_rank = string.Empty;

        string query =
            string.Format(
            @"select mst_dungeon.id, mst_dungeon.name, local_dungeon_logs.result_rank
  from local_dungeon_logs join mst_dungeon
  on local_dungeon_logs.mst_dungeon_id=mst_dungeon.id
  where local_dungeon_logs.trn_party_id={0} order by local_dungeon_logs.id desc limit 1;"
            , trn_party_id);

        DataTable dt;

        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return false;
        }

        // The inner join drops a log whose mst_dungeon_id has no mst_dungeon row, so such a latest
        // log also gives false.
        if ( dt.Rows.Count == 0 ) {
            return false;
        }

        mst_dungeon_id = int.Parse( dt.Rows[0]["id"].ToString() );
        dungeon_name = dt.Rows[0]["name"].ToString();
        result_rank = dt.Rows[0]["result_rank"].ToString();
        return true;
    }

    /// <summary>
    /// ダンジョンログの詳細を文章にする
    /// </summary>
    /// <param name="local_dungeon_log_id"></param>
    /// <returns></returns>
    public static string GetLogDetail( int local_dungeon_log_id, int logNo, int fontSize ) {
        string ret = string.Empty;
        // Joins each tx4 row of this log and logNo to its text template. The query has no order
        // by, so lines follow the order the database returns.
        string query1 = string.Format( @"
select * from  local_dungeon_log_tx4
inner join mst_dungeon_log_text on local_dungeon_log_tx4.mst_dungeon_log_text_id = mst_dungeon_log_text.id
where local_dungeon_log_id = " + local_dungeon_log_id + " and logNo = " + logNo );


        DataTable dt1;
        if ( !SqliteManager.ExecuteQuery( query1, out dt1 ) ) {
            // On failure a fixed message is returned in place of the log, so the caller always
            // gets displayable text.
            return "ログの読み込みに失敗しました";
        }

        foreach ( DataRow dr in dt1.Rows ) {
            local_dungeon_log_tx4 local_dungeon_log_tx4 = new local_dungeon_log_tx4( dr );
            // One joined row feeds both models: the tx4 values and the template's log_text.
            mst_DungeonLogText mst_DungeonLogText = new mst_DungeonLogText( dr );

            //テキストの置き換え処理
            string text = mst_DungeonLogText.log_text;

            // Placeholder i is replaced by GetS()[i]. For example, the template
            // "##REPLACE_STRING_1## attacks" with a first value of "Slime" becomes "Slime
            // attacks". GetS() must return at least five entries.
            for ( int i = 0; i < TAGS.Length; i++ ) {
                text = text.Replace( TAGS[i], local_dungeon_log_tx4.GetS()[i] );
            }

            // Each template line ends with Environment.NewLine, including the last one.
            ret += text + System.Environment.NewLine;
        }

        // The joined text is converted once as a whole, using the caller's fontSize.
        return RichTextChanger.Change( ret, false , fontSize);
    }

    /// <summary>
    /// 戦闘ログの総ページ数を取得する
    /// </summary>
    /// <param name="local_dungeon_log_id"></param>
    /// <param name="logNo"></param>
    /// <returns></returns>
    public static int GetBattleLogTotalPageCount(int local_dungeon_log_id, int logNo) {
        // Every tx4 row with text id 100042 or 100045 starts a page, so the page count is the
        // number of such rows for this log and logNo. GetBattleLogDetail splits pages on the same
        // two ids.
        string query = string.Format(
            @"select count(*) as count from local_dungeon_log_tx4 where local_dungeon_log_id = "
            + local_dungeon_log_id
            + " and logNo = " + logNo
            + " and mst_dungeon_log_text_id in ("
            + 100042
            + ", " + 100045
            + ");");
        DataTable dt;
        if (!SqliteManager.ExecuteQuery(query, out dt)) {
            // A failed query gives 0 pages. On success COUNT always supplies one row.
            return 0;
        }
        return int.Parse(dt.Rows[0]["count"].ToString());
    }

    /// <summary>
    /// 戦闘ログの詳細を文章にする
    /// </summary>
    /// <param name="local_dungeon_log_id"></param>
    /// <returns></returns>
    public static string GetBattleLogDetail( int local_dungeon_log_id, int logNo, int page, int fontSize ) {
        // ページ数からtx4_noの取得範囲を取得
        List<int> targetTxNoList = new List<int>();
        // These are the page boundaries: the tx4_no of each row with text id 100042 or 100045,
        // ascending. targetTxNoList[k] is the first row of page k+1.
        string queryTxNo = string.Format(
            @"
select tx4_no from local_dungeon_log_tx4 as ldlt where local_dungeon_log_id = "
            + local_dungeon_log_id
            + " and logNo = " + logNo
            + " and mst_dungeon_log_text_id in ("
            + 100042
            + ", " + 100045
            + ")"
            + " order by tx4_no ASC");
        DataTable dtTxNo;
        if (!SqliteManager.ExecuteQuery(queryTxNo, out dtTxNo)) {
            return "データ読み込みに失敗しました";
        }

        foreach (DataRow dr in dtTxNo.Rows) {
            // The boundaries are parsed from the string form of each tx4_no value.
            targetTxNoList.Add(int.Parse(dr["tx4_no"].ToString()));
        }

        // Pages are numbered from 1, and page must lie between 1 and the count from
        // GetBattleLogTotalPageCount. With boundaries [5, 12, 20], page 1 takes tx4_no < 12, which
        // includes the rows before 5; page 2 takes 12 to 19; the last page, 3, takes 20 and above.
        // With a single boundary, page 1 takes every row of the log and logNo.
        string query;

        // 1ページ目の場合
        if (page == 1)
        {
            // "戦闘"ログが1つしかない
            if (targetTxNoList.Count == 1) {
                // "探索開始"ログも含めて
                query = string.Format(
                    @"
select * from local_dungeon_log_tx4 as ldlt inner join mst_dungeon_log_text as mdlt
 on ldlt.mst_dungeon_log_text_id = mdlt.id
 where local_dungeon_log_id = "
            + local_dungeon_log_id
            + " and logNo = " + logNo
            + " order by tx4_no ASC");
        }
            // '戦闘'ログが複数
            else
        {
                // 2ページ目以降の最初のログより、前のログを表示する
                query = string.Format
    	        (@"
select * from local_dungeon_log_tx4 as ldlt inner join mst_dungeon_log_text as mdlt
 on ldlt.mst_dungeon_log_text_id = mdlt.id
 where local_dungeon_log_id = "
            + local_dungeon_log_id
            + " and logNo = " + logNo
            + " and tx4_no < " + targetTxNoList[page]
            + " order by tx4_no ASC");
            }
        }
        else
        {
            // 最終ページの場合
            if (page == targetTxNoList.Count) {
                // 該当ページ以降のログ
                query = string.Format
                    (@"
select * from local_dungeon_log_tx4 as ldlt inner join mst_dungeon_log_text as mdlt
 on ldlt.mst_dungeon_log_text_id = mdlt.id
 where local_dungeon_log_id = "
            + local_dungeon_log_id
            + " and logNo = " + logNo
            + " and tx4_no >= " + targetTxNoList[page-1]
            + " order by tx4_no ASC");
            }
            else
            {
                // 該当ページのログ
                query = string.Format
                    (@"
select * from local_dungeon_log_tx4 as ldlt inner join mst_dungeon_log_text as mdlt
 on ldlt.mst_dungeon_log_text_id = mdlt.id
 where local_dungeon_log_id = "
            + local_dungeon_log_id
            + " and logNo = " + logNo
            + " and tx4_no >= " + targetTxNoList[page - 1]
            + " and tx4_no < " + targetTxNoList[page]
                    + " order by tx4_no ASC");
            }
        }
        DataTable dt;
        if (!SqliteManager.ExecuteQuery(query, out dt)) {
            // A failed page query gives a message string, as in GetLogDetail, instead of null.
            return "ログの読み込みに失敗しました";
        }

        string ret = string.Empty;
        foreach (DataRow dr in dt.Rows) {
            local_dungeon_log_tx4 local_dungeon_log_tx4 = new local_dungeon_log_tx4(dr);
            mst_DungeonLogText mst_DungeonLogText = new mst_DungeonLogText(dr);

            //テキストの置き換え処理
            string text = mst_DungeonLogText.log_text;

            // This is the same TAGS substitution as GetLogDetail, applied only to the rows of the
            // chosen page.
            for (int i = 0; i < TAGS.Length; i++) {
                text = text.Replace(TAGS[i], local_dungeon_log_tx4.GetS()[i]);
            }

            ret += text + System.Environment.NewLine;
        }

        // The page text is converted as a whole with the caller's fontSize.
        return RichTextChanger.Change(ret, false, fontSize);
    }

    /// <summary>
    /// 戦闘ログに出現する敵の一覧を取得
    /// </summary>
    /// <param name="local_dungeon_log_id"></param>
    /// <param name="logNo"></param>
    /// <param name="monsters"></param>
    /// <returns></returns>
    public static List<Dictionary<int, int>> GetBattleLogEnemies( int local_dungeon_log_id, int logNo, int[] monsters ) {
        // 戦闘開始の直前にある鍵開けログ以外のログを取得してリストにする
        var query = string.Format( @"
select * from local_dungeon_log_tx4
where local_dungeon_log_id={0} and logNo={1} and mst_dungeon_log_text_id in (100042, 100045, 100050);" ,
                local_dungeon_log_id, logNo );

        // Reads the rows with text ids 100042, 100045 and 100050 for this log and logNo. There is
        // no order by, so the replay below follows database order.
        DataTable dt;
        if(!SqliteManager.ExecuteQuery(query, out dt)) {
            return null;
        }

        local_dungeon_log_tx4[] logList = new local_dungeon_log_tx4[dt.Rows.Count];
        for(var i=0;i<dt.Rows.Count;i++) {
            logList[i] = new local_dungeon_log_tx4( dt.Rows[i] );
        }

        // 戦闘の回数分、敵の配列を返す
        List<Dictionary<int, int>> returnList = new List<Dictionary<int, int>>();

        // 初期値の敵一覧
        Dictionary<int, int> initialMonsters = new Dictionary<int, int>();
        // initialMonsters maps slot numbers from 1 to monster ids; for example, {7, 8, 9} gives
        // {1:7, 2:8, 3:9}. The snapshot branches read slots 1 to 3, so monsters needs at least
        // three entries.
        for ( int i = 0; i < monsters.Length; i++ ) {
            initialMonsters.Add( i + 1, monsters[i] );
        }

        for ( int i = 0; i < logList.Length; i++ ) {
            var log = logList[i];
            // 出現する敵
            int index;
            // s1 holds the slot number for 100050 rows. If s1 is not a number, TryParse leaves
            // index at 0.
            int.TryParse( log.s1, out index );

            // A 100042 row appends a copy of the current slots 1 to 3 as one battle's enemy set.
            // Later changes to initialMonsters do not alter copies already added.
            if ( log.mst_dungeon_log_text_id == 100042 ) {
                Dictionary<int, int> newMonsters = new Dictionary<int, int>();
                newMonsters.Add( 1, initialMonsters[1] );
                newMonsters.Add( 2, initialMonsters[2] );
                newMonsters.Add( 3, initialMonsters[3] );
                returnList.Add( newMonsters );
            }

            // 鍵を開けられたときは、次から出現してこないので-1にしておく
            else if ( log.mst_dungeon_log_text_id == 100050 ) {
                // A 100050 row marks the slot named by s1 as -1 and adds no entry, so later
                // snapshots show -1 there. Indexer assignment adds the key if it is missing, for
                // example 0.
                initialMonsters[index] = -1;
            }

            // 敵側が先制攻撃をして、初期配置の敵が再編成される場合
            else if ( log.mst_dungeon_log_text_id == 100045 ) {
                // A 100045 row sets every slot to -1 and then appends a snapshot, which is
                // therefore all -1. The keys are copied first because assigning through the
                // indexer while enumerating Keys would throw. For example, {1:7, 2:8, 3:9} with
                // rows 100042, 100050 (s1=2), 100042 yields [{7, 8, 9}, {7, -1, 9}].
                List<int> keys = new List<int>( initialMonsters.Keys );
                foreach ( int key in keys ) {
                    initialMonsters[key] = -1;
                }
                Dictionary<int, int> newMonsters = new Dictionary<int, int>();
                newMonsters.Add( 1, initialMonsters[1] );
                newMonsters.Add( 2, initialMonsters[2] );
                newMonsters.Add( 3, initialMonsters[3] );
                returnList.Add( newMonsters );
            }
        }
        // The list holds one entry per 100042 or 100045 row, in row order.
        return returnList;
    }

    /// <summary>
    /// データベース上のログ書式をリストにする
    /// </summary>
    private static void CreateReplaceDict() {
        // The cache is built once; later calls return at once. Template changes made after the
        // first build are therefore not seen until the process restarts.
        if ( replaceDict != null ) 
            return;
        SqliteManager.Initialize();
        DataTable dt;
        SqliteManager.ExecuteQuery( "select * from mst_dungeon_log_text", out dt );
        replaceDict = new Dictionary<int, mst_DungeonLogText>();
        foreach ( DataRow dr in dt.Rows ) {
            mst_DungeonLogText mst_logtext = new mst_DungeonLogText( dr );
            // When ids repeat, the first row read wins and later duplicates are ignored.
            if ( replaceDict.ContainsKey( mst_logtext.id ) )
                continue;
            replaceDict.Add( mst_logtext.id, mst_logtext );
        }
    }

    /// <summary>
    /// ログを取得する
    /// </summary>
    /// <param name="titles"></param>
    /// <returns></returns>
    public static string ReplaceLog( response.Title[] titles ) {
        // A null array gives an empty string, not a converted one.
        if ( titles is null ) {
            return string.Empty;
        }

        // The template cache must exist before the mtid lookups below.
        CreateReplaceDict();

        //複数行変換してからつなげる
        string log = string.Empty;
        for ( int i = 0; i < titles.Length; i++ ) {
            response.Title title = titles[i];
            // Null entries are skipped and add no line.
            if ( title is null ) {
                continue;
            }

            //置き換えログ対象取得
            string baselog = replaceDict[title.mtid].log_text;

            //テキストの置き換え処理
            for ( int j = 0; j < TAGS.Length; j++ ) {
                // The lookup above needs every mtid to have a row in mst_dungeon_log_text.
                // Placeholders are then replaced in TAGS order from GetS().
                baselog = baselog.Replace( TAGS[j], title.GetS()[j] );
            }

            // Lines are joined with "\n", and the last line also ends with one.
            log += baselog + "\n";
        }
        // This overload calls Change without a font size, unlike the database-backed log readers.
        return RichTextChanger.Change( log, false );
    }

    /// <summary>
    /// ログを取得する
    /// </summary>
    /// <param name="details"></param>
    /// <returns></returns>
    public static string ReplaceLog( response.Detail[] details ) {
        // Works the same as the Title overload, using each Detail's mtid and GetS() values.
        if ( details is null ) {
            return string.Empty;
        }

        // The shared cache is used here, so both overloads read the same templates.
        CreateReplaceDict();

        //複数行変換してからつなげる
        string log = string.Empty;
        for ( int i = 0; i < details.Length; i++ ) {
            response.Detail detail = details[i];
            if ( detail is null ) {
                continue;
            }

            //置き換えログ対象取得
            string baselog = replaceDict[detail.mtid].log_text;

            //テキストの置き換え処理
            for ( int j = 0; j < TAGS.Length; j++ ) {
                // Every mtid must exist in the cached templates, as in the Title overload.
                baselog = baselog.Replace( TAGS[j], detail.GetS()[j] );
            }

            log += baselog + "\n";
        }
        return RichTextChanger.Change( log, false );
    }

    /// <summary>
    /// ダンジョン探索終了処理
    /// </summary>
    /// <param name="rdf"></param>
    /// <returns></returns>
    public static response.dungeon_result InsertDungeonFinish( response.response_DungeonFinish rdf ) {
        // Only the first dungeon_result is returned, but every usable result is applied in order.
        response.dungeon_result ret = null;
        for ( int i = 0; i < rdf.dungeon_result.Length; i++ ) {
            if ( rdf is null ) {
                continue;
            }
            response.dungeon_result result = rdf.dungeon_result[i];
            // A result whose trn_party.name is null is skipped whole: no character, player, reward
            // or capture updates for it.
            if ( result.trn_party.name is null ) {
                continue;
            }
            // A null drop text becomes empty so the Length check below can run. Only non-empty
            // text goes through rich-text conversion.
            if ( result.drop_item_string is null ) {
                result.drop_item_string = string.Empty;
            }
            if ( result.drop_item_string.Length > 0 ) {
                result.drop_item_string = RichTextChanger.Change( result.drop_item_string );
            }

            //更新処理
            for ( int j = 0; j < result.party_character.update.Length; j++ ) {
                trn_CharacterStack trn_updatestack = result.party_character.update[j];
                if ( trn_updatestack is null ) {
                    continue;
                }
                // Each non-null character stack in the update list writes itself to the database.
                trn_updatestack.UpdateDatabase();
            }
            //プレイヤー情報の更新
            if ( result.trn_player != null && result.trn_player.name != null ) {
                // The player row is written only when the result carries a player with a name.
                result.trn_player.UpdateDatabase();
            }

            // 報酬の受け取り (Rewardクラスの設定でDB更新もされる)
            RewardDatabase.Reward<response.Reward>( result );

            // 捕獲したキャラクターの追加処理
            if ( result.capture_stack.add != null && result.capture_stack.add.GetType().IsArray ) {
                // Each captured entry becomes one new local_capture_characters row.
                foreach ( response.getCaptureStack gettingStack in result.capture_stack.add ) {
                    new local_capture_characters( gettingStack ).InsertDatabase();
                }
            }

            // ret is set only at index 0. If the first result was skipped above, null is returned
            // even when later results were applied.
            if ( i is 0 ) {
                ret = result;
            }
        }

        // リストから古いログ消す
        //select結果
        DataTable sdt;
        //取得クエリ実行
        string query =
            string.Format(
            "select id from " +
            "local_dungeon_logs where " +
            "trn_party_id={0} " +
            "order by id desc " +
            "limit 2, 10;"
            , GameManager.instance.selectPartyID);

        // The cleanup uses GameManager.instance.selectPartyID, not the results. "limit 2, 10"
        // skips the party's two newest logs and selects up to the next ten. For example, log ids 9
        // down to 1 select 7 down to 1 for deletion.
        if ( !SqliteManager.ExecuteQuery( query, out sdt ) ) {
            return ret;
        }
        // With two logs or fewer nothing is selected, and the method returns without deleting.
        if ( sdt.Rows.Count == 0 ) {
            return ret;
        }

        // Three where clauses are built side by side, so the log rows and their detail and tx4
        // rows are removed by the same ids. For example, ids 7 and 6 give "id = 7 or id = 6" and
        // "local_dungeon_log_id = 7 or local_dungeon_log_id = 6".
        string deleteLogQuery = "delete from local_dungeon_logs where ";
        string deleteDetailQuery = "delete from local_dungeon_log_details where ";
        string deleteTx4Query = "delete from local_dungeon_log_tx4 where ";
        for ( int j = 0; j < sdt.Rows.Count; j++ ) {
            string id = sdt.Rows[j]["id"].ToString();

            //削除クエリ生成
            deleteLogQuery += "id = " + id;
            deleteDetailQuery += "local_dungeon_log_id = " + id;
            deleteTx4Query += "local_dungeon_log_id = " + id;
            // " or " is added only between ids, never after the last one.
            if ( j < sdt.Rows.Count - 1 ) {
                deleteLogQuery += " or ";
                deleteDetailQuery += " or ";
                deleteTx4Query += " or ";
            }
        }
        // The three results are not checked, and ret is returned whatever the deletes report.
        SqliteManager.ExecuteNonQuery( deleteLogQuery + ";" );
        SqliteManager.ExecuteNonQuery( deleteDetailQuery + ";" );
        SqliteManager.ExecuteNonQuery( deleteTx4Query + ";" );

        return ret;
    }

    /// <summary>
    /// 指定パーティの最新のダンジョンログを取得する
    /// </summary>
    /// <returns></returns>
    public static local_dungeon_logs GetDatabaseEndDate( long trn_party_id ) {
        // Returns the party's newest local_dungeon_logs row, or null.
        string query =
            string.Format(
                @"
select * from local_dungeon_logs
where trn_party_id = {0}
order by id desc limit 1;"
                ,trn_party_id
                );

        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return null;
        }

        if ( dt.Rows.Count == 0 ) {
            return null;
        }
        return new local_dungeon_logs( dt.Rows[0] );
    }

    /// <summary>
    /// ダンジョンidに対応するダンジョン名を返す
    /// </summary>
    /// <param name="mst_dungeon_id"></param>
    /// <returns></returns>
    public static string GetDungeonName( int mst_dungeon_id ) {
        //ダンジョン問い合わせ文生成
        string query =
            string.Format( "select name from mst_dungeon where " +
                "id={0};"

                , mst_dungeon_id );
        //取得クエリ実行
        DataTable dt;
        // Both a failure and an unknown id give an empty string.
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return string.Empty;
        }

        //取れないときは何もしない
        if ( dt.Rows.Count == 0 ) {
            return string.Empty;
        }
        return dt.Rows[0]["name"].ToString();
    }

    /// <summary>
    /// ダンジョン系列idに対応するダンジョン系列名を返す
    /// </summary>
    /// <param name="mst_dungeon_series_id"></param>
    /// <returns></returns>
    public static string GetDungeonSeriesName( int mst_dungeon_series_id ) {
        //ダンジョン問い合わせ文生成
        string query =
            string.Format( "select name from mst_dungeon_series where " +
                "id={0};"

                , mst_dungeon_series_id );
        //取得クエリ実行
        DataTable dt;
        // Works the same as GetDungeonName, but against mst_dungeon_series.
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return string.Empty;
        }

        //取れないときは何もしない
        if ( dt.Rows.Count == 0 ) {
            return string.Empty;
        }
        return dt.Rows[0]["name"].ToString();
    }

    /// <summary>
    /// 指定したパーティが最新のログで探索または帰還した場合に使用したミッションID
    /// </summary>
    /// <param name="trn_party_id"></param>
    /// <returns></returns>
    public static int GetSortieDundeonID( long trn_party_id ) {
        //ダンジョン問い合わせ文生成
        string query = string.Format(
            @"select mst_dungeon.id from local_dungeon_logs join mst_dungeon
  on local_dungeon_logs.mst_dungeon_id=mst_dungeon.id
  where local_dungeon_logs.trn_party_id={0}
  order by local_dungeon_logs.id desc limit 1;"
            , trn_party_id );

        //取得クエリ実行
        DataTable dt;
        // Gives 0 when the query fails, the party has no log, or the latest log's dungeon is
        // missing from mst_dungeon.
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return 0;
        }

        //取れないときは何もしない
        if ( dt.Rows.Count == 0 ) {
            return 0;
        }
        return int.Parse( dt.Rows[0]["id"].ToString() );
    }

    /// <summary>
    /// 指定したパーティが最新のログで探索または帰還した場合に使用したダンジョンの名前
    /// </summary>
    /// <param name="trn_party_id"></param>
    /// <returns></returns>
    public static string GetSortieDungeonName( long trn_party_id ) {
        //ダンジョン問い合わせ文生成
        string query = string.Format(
            @"select mst_dungeon.name from local_dungeon_logs join mst_dungeon
  on local_dungeon_logs.mst_dungeon_id=mst_dungeon.id
  where local_dungeon_logs.trn_party_id={0}
  order by local_dungeon_logs.id desc limit 1;"
            , trn_party_id );

        //取得クエリ実行
        DataTable dt;
        // This is the name counterpart of GetSortieDundeonID: empty when nothing is found.
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return string.Empty;
        }

        //取れないときは何もしない
        if ( dt.Rows.Count == 0 ) {
            return string.Empty;
        }
        return dt.Rows[0]["name"].ToString();
    }

    /// <summary>
    /// 開放ダンジョンidリスト
    /// </summary>
    /// <returns></returns>
    public static List<int> getDungeonReleaseIdList() {
        //ダンジョン問い合わせ文生成
        string query =
            string.Format(
                "select " +
                "mst_dungeon_id " +
                "from trn_dungeon_release; "
            );

        //取得クエリ実行
        DataTable dt;
        // Every trn_dungeon_release row is listed, without the start and end period check that
        // IsDungeonOpen applies.
        if ( SqliteManager.ExecuteQuery( query, out dt ) ) {
            //リストへ格納
            List<int> ret_list = new List<int>();
            foreach ( DataRow dr in dt.Rows ) {
                ret_list.Add( int.Parse( dr["mst_dungeon_id"].ToString() ) );
            }
            return ret_list;
        }

        //ダメならnull
        return null;
    }

    /// <summary>
    /// ノーマルダンジョンシリーズリスト
    /// </summary>
    /// <returns></returns>
    public static List<common.Dungeon> getDungeonReleaseNormalSeriesList() {
        DataTable dt;
        //ノーマルダンジョンシリーズリスト
        List<common.Dungeon> normal_series_list = new List<common.Dungeon>();
        // Selects the series that have at least one released dungeon of dungeon_type 0.
        string query =
            string.Format(
                         "select " +
                         "id as series_id, " +
                         "name as series_name " +
                         "from mst_dungeon_series " +
                         "where id in ( select series_id from mst_dungeon " +
                         "where ( id in ( select mst_dungeon_id from trn_dungeon_release ) and dungeon_type = 0)" +
                         "order by series_id ASC);"
                     );

        //取得クエリ実行
        if ( SqliteManager.ExecuteQuery( query, out dt ) ) {
            //リストへ格納
            foreach ( DataRow dr in dt.Rows ) {
                common.Dungeon series = new common.Dungeon( dr );
                // The query returns no type column, so each entry is tagged as type 0 here.
                series.dungeon_type = 0;
                normal_series_list.Add( series );
            }

        }
        // A failed query gives an empty list, never null.
        return normal_series_list;
    }

    /// <summary>
    /// 開放ダンジョンシリーズリスト
    /// </summary>
    /// <returns></returns>
    public static List<common.Dungeon> getDungeonReleaseSeriesList( long secondsLeftLimitDungeon ) {
        DataTable dt;

        //その他のダンジョンシリーズリスト
        List<common.Dungeon> other_series_list = new List<common.Dungeon>();
        // Runs one query per dungeon_type 1, 2 and 3 and joins the results. A series with released
        // dungeons of several types therefore appears once per type, each entry tagged with that
        // type.
        for ( int i = 1; i <= 3; i++ ) {
            //ダンジョンタイプ指定
            string target_dungeon_type;

            //開放されている かつ 指定のダンジョンタイプ
            target_dungeon_type = "( id in ( select mst_dungeon_id from trn_dungeon_release ) and dungeon_type = " + i.ToString() + ")";

            //ダンジョン問い合わせ文生成
            string query =
                string.Format(
                    "select " +
                    "id as series_id, " +
                    "name as series_name " +
                    "from mst_dungeon_series " +
                    "where id in ( select series_id from mst_dungeon " +
                    "where {0}" +
                    "order by series_id ASC);"
                    , target_dungeon_type
                );

            //取得クエリ実行
            if ( SqliteManager.ExecuteQuery( query, out dt ) ) {
                //リストへ格納
                foreach ( DataRow dr in dt.Rows ) {
                    common.Dungeon series = new common.Dungeon( dr );
                    // i is the dungeon_type the entry was found under.
                    series.dungeon_type = i;
                    other_series_list.Add( series );
                }
            }
        }

        return other_series_list;
    }

    /// <summary>
    /// 最新ノーマルダンジョンシリーズID
    /// </summary>
    /// <returns></returns>
    public static int GetLatestDungeonSeries() {
        // Series ids are sorted descending, so the first row is the highest series id among
        // released type-0 dungeons.
        string query = string.Format(
            @"select mst_dungeon.series_id from trn_dungeon_release join mst_dungeon
  on trn_dungeon_release.mst_dungeon_id=mst_dungeon.id where mst_dungeon.dungeon_type=0 order by mst_dungeon.series_id desc;" );

        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return 0;
        }
        if ( dt.Rows.Count == 0 ) {
            // Gives 0 when no type-0 dungeon is released.
            return 0;
        }

        return int.Parse( dt.Rows[0]["series_id"].ToString() );
    }

    /// <summary>
    /// 採取プレミアムチケットのグループIDリスト
    /// </summary>
    /// <returns></returns>
    public static List<int> GetPortableGroupIds() {
        // Gives one entry per mst_portable row, keeping duplicate group ids.
        string query = string.Format( "select group_id from mst_portable" );

        DataTable dt;
        if ( SqliteManager.ExecuteQuery( query, out dt ) ) {
            //リストへ格納
            var groupIds = new List<int>();
            foreach ( DataRow dr in dt.Rows ) {
                groupIds.Add( int.Parse( dr["group_id"].ToString() ) );
            }
            return groupIds;
        }

        return null;
    }

    /// <summary>
    /// リストの採取プレミアムチケット
    /// </summary>
    /// <returns></returns>
    public static List<mst_Portable> GetPortableItems() {
        string query =
            string.Format(
                "select * " +
                "from mst_portable ;"
            );

        DataTable dt;
        // Builds one mst_Portable per row; a failed query gives null.
        if ( SqliteManager.ExecuteQuery( query, out dt ) ) {
            //リストへ格納
            List<mst_Portable> ret_list = new List<mst_Portable>();
            foreach ( DataRow dr in dt.Rows ) {
                ret_list.Add( new mst_Portable( dr ) );
            }
            return ret_list;
        }

        return null;
    }

    /// <summary>
    /// パーティ編成時の、使える採取プレミアムチケットのIDと弊布を判定(1が有料 2が無料)
    /// </summary>
    /// <remarks>
    /// key = mst_portable.id,
    /// value = 1 or 2
    /// </remarks>
    /// <param name="trn_party_id"></param>
    /// <returns></returns>
    public static Dictionary<int, int> GetUsePortables( long trn_party_id ) {
        //使えるチケット
        int[] items = local_party_items.GetDatabase( trn_party_id ).Items;

        // The keys are mst_portable ids and the values are 1 or 2, as in the remarks above.
        Dictionary<int, int> usePortables = new Dictionary<int, int>();

        //1：有料無料
        //2：チケットIDのグループID
        //3：チケットID
        for ( int i = 0; i < items.Length; i++ ) {
            // items is indexed by group: slot i belongs to group_id i+1.
            int id = items[i];
            // 0 in a slot means no ticket for that group.
            if ( id == 0 ) {
                continue;
            }
            // Ids 1 to 3 get value 2 and class_id equal to the id; ids from 4 get value 1 and
            // class_id id-3. For example, items {0, 5, 2} skips slot 0, maps slot 1 to group 2,
            // class 2 with value 1, and slot 2 to group 3, class 2 with value 2.
            int pay = id < 4 ? 2 : 1;
            var group = i + 1;
            var cls = id < 4 ? id : id - 3;

            var query =
                string.Format(
                    "select id from mst_portable where group_id={0} and class_id={1};"
                    , group, cls
                );
            DataTable dt;
            if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
                // A failed or empty lookup stops the loop and returns only the entries gathered so
                // far, so later groups are left out.
                return usePortables;
            }

            if ( dt.Rows.Count == 0 ) {
                return usePortables;
            }

            // The first matching mst_portable row gives the key.
            usePortables.Add( int.Parse( dt.Rows[0]["id"].ToString() ), pay );
        }

        return usePortables;
    }

    /// <summary>
    /// モンスター画像の文字列を返す
    /// </summary>
    /// <remarks>DungeonLogDetailUnitのみ利用</remarks>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetMonsterImage( int id ) {
        var query =
            string.Format(
            "select image_name from mst_monster where id = {0};"
            , id
        );

        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return null;
        }

        if ( dt.Rows.Count == 0 ) {
            return null;
        }

        // Gives the image_name of the monster row, or null when the id is not found.
        return new mst_Monster( dt.Rows[0] ).image_name;
    }

    /// <summary>
    /// 過去ログすべて削除
    /// </summary>
    public static bool AllLogDelete() {
        // Child tables come first, then local_dungeon_logs.
        string[] queryList = {
                "local_dungeon_log_details",
                "local_dungeon_log_tx4",
                "local_dungeon_logs"
            };

        foreach ( string table in queryList ) {
            string query =
                "delete from " + table + ";";
            // Stops at the first failed delete and returns false. Tables later in the list are
            // left as they were.
            if(!SqliteManager.ExecuteNonQuery( query )) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// ノーマルタイプダンジョンのシリーズを全て取得する
    /// </summary>
    /// <returns></returns>
    public static int[] GetNormalDungeonSerieses() {
        // Lists every type-0 series, released or not, each once, in ascending order.
        var query =
            "select distinct series_id from mst_dungeon where dungeon_type=0 order by series_id asc";

        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return null;
        }

        // The array is sized to the row count; an empty table gives an empty array.
        int[] dungeonSerieses = new int[dt.Rows.Count];
        for ( int i = 0; i < dt.Rows.Count; i++ ) {
            dungeonSerieses[i] = int.Parse( dt.Rows[i]["series_id"].ToString() );
        }

        return dungeonSerieses;
    }

    /// <summary>
    /// シリーズ番号と紐付いた見聞点数を取得する
    /// </summary>
    /// <param name="rsp"></param>
    /// <returns></returns>
    public static Dictionary<int, int> GetSeriesKoukenPoint( response.response_KoukenGet rsp ) {
        var query =
            "select id, series_id from mst_dungeon";

        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return null;
        }

        // Every series in mst_dungeon starts at 0 points, so series without points still appear.
        Dictionary<int, int> ret = new Dictionary<int, int>();
        // 初期地を入れる
        for ( int i = 0; i < dt.Rows.Count; i++ ) {
            var seriesid = int.Parse( dt.Rows[i]["series_id"].ToString() );
            if ( !ret.ContainsKey( seriesid ) ) {
                ret.Add( seriesid, 0 );
            }
        }

        // 見聞点数を足して返却する
        for ( int i = 0; i < rsp.trn_dungeon_kouken.Length; i++ ) {
            trn_DungeonKouken dungeonKouken = rsp.trn_dungeon_kouken[i];
            var dungeonId = dungeonKouken.mst_dungeon_id;
            // -1 stays when no mst_dungeon row has this id. Each mst_dungeon_id in the response
            // must exist in mst_dungeon.
            var seriesId = -1;
            for ( int j = 0; j < dt.Rows.Count; j++ ) {
                if ( int.Parse( dt.Rows[j]["id"].ToString() ) == dungeonId ) {
                    seriesId = int.Parse( dt.Rows[j]["series_id"].ToString() );
                    break;
                }
            }
            // Points add up per series. For example, dungeons 11 and 12 in series 3 with 5 and 7
            // points give ret[3] = 12.
            ret[seriesId] += dungeonKouken.kouken_point;
        }

        return ret;
    }

    /// <summary>
    /// ダンジョン探索開始時のデータ更新処理
    /// </summary>
    /// <param name="rsp"></param>
    /// <returns></returns>
    public static bool DungeonStart( response.response_DungeonStart rsp ) {

        //ローカルのパーティステータスを更新
        if ( !PartyDatabase.UpdateStatus( GameManager.instance.selectPartyID, (int)PartyStatus.Battle ) ) {
            // The steps run in order and stop at the first failure: the party status becomes
            // Battle, then ticket upserts, then ticket deletes. Earlier steps are not rolled back.
            return false;
        }

        //チケット
        if ( !TrnManager.Upsert( rsp.trn_ticket_stack.update ) ) {
            return false;
        }
        if ( !TrnManager.Delete( rsp.trn_ticket_stack.delete ) ) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ダンジョン探索時データ更新
    /// </summary>
    /// <param name="rsp"></param>
    /// <returns></returns>
    public static bool DungeonFinish( response.response_DungeonFinish rsp ) {
        //プレイヤー情報
        trn_Player player = rsp.dungeon_result[0].trn_player;
        // Only the first dungeon_result is used here. The player is written only when it has a
        // name, and the menu is refreshed only after a successful write.
        if ( !string.IsNullOrEmpty( player.name ) ) {
            if ( !player.UpdateDatabase() ) {
                return false;
            }
            //回復時間等のステータス更新
            MenuManager.instance.UpdateUserData( player );
        }

        //パーティーステータス更新
        if ( !TrnManager.Update( new trn_Party[] { rsp.dungeon_result[0].trn_party } ) ) {
            // The party row from the first result replaces the local one.
            return false;
        }

        // 見聞点数更新
        if ( rsp.dungeon_result[0].kouken != null
          && rsp.dungeon_result[0].kouken.trn_dungeon_kouken != null ) {
            // The beginner flag and the kouken points are updated only when both kouken and its
            // trn_dungeon_kouken are present. kouken_point arrives as a string and is parsed here.
            GameManager.instance.isBeginner = (rsp.dungeon_result[0].kouken.beginner_flg).ToBool();
            GameManager.instance.koukenPointBase.UpdateKoukenPointBase( int.Parse( rsp.dungeon_result[0].kouken.kouken_point ), new trn_DungeonKouken[] { rsp.dungeon_result[0].kouken.trn_dungeon_kouken } );
        }

        return true;
    }

    /// <summary>
    /// ダンジョン離脱時データ更新
    /// </summary>
    /// <param name="rsp"></param>
    /// <returns></returns>
    public static bool DungeonGiveup( response.response_DungeonGiveup rsp ) {
        //キャラクター更新
        if ( !TrnManager.Update( rsp.trn_character_stack.update ) ) {
            // Character and party updates are applied before the log delete. A later false return
            // does not undo them.
            return false;
        }

        //パーティーステータス更新
        if ( !TrnManager.Update( rsp.trn_party.update ) ) {
            return false;
        }

        //ログ削除
        //select結果
        DataTable sdt;
        //取得クエリ実行
        string query =
            string.Format(
            "select id from " +
            "local_dungeon_logs where " +
            "trn_party_id={0} " +
            "order by id desc " +
            "limit 1;"
            , GameManager.instance.selectPartyID);

        // Only the newest log of GameManager.instance.selectPartyID is removed. A party with no
        // log returns false.
        if ( !SqliteManager.ExecuteQuery( query, out sdt ) ) {
            return false;
        }
        if ( sdt.Rows.Count == 0 ) {
            return false;
        }
        string id = sdt.Rows[0]["id"].ToString();
        string deleteLogQuery = "delete from local_dungeon_logs where id=" + id;
        string deleteDetailQuery = "delete from local_dungeon_log_details where local_dungeon_log_id=" + id;
        string deleteTx4Query = "delete from local_dungeon_log_tx4 where local_dungeon_log_id=" + id;
        // The parent row goes first, then details, then tx4. A failure stops the remaining
        // deletes.
        if ( !SqliteManager.ExecuteNonQuery( deleteLogQuery + ";" ) ) {
            return false;
        }
        if ( !SqliteManager.ExecuteNonQuery( deleteDetailQuery + ";" ) ) {
            return false;
        }
        if ( !SqliteManager.ExecuteNonQuery( deleteTx4Query + ";" ) ) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 撤退した時に、ショートカットにかかる魔女の料金
    /// </summary>
    /// <param name="trn_party_id"></param>
    /// <returns></returns>
    public static int GetShortcutCost( long trn_party_id ) {
        // Reads shortcut_rg of the dungeon in the party's newest log.
        var query =
        string.Format(
        @"select shortcut_rg from mst_dungeon join local_dungeon_logs
  on mst_dungeon.id=local_dungeon_logs.mst_dungeon_id
  where trn_party_id={0} order by local_dungeon_logs.id desc limit 1;", trn_party_id
        );

        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            // -1 marks no cost found, either from a failed query or from no log.
            return -1;
        }

        if ( dt.Rows.Count == 0 ) {
            return -1;
        }

        return new mst_Dungeon( dt.Rows[0] ).shortcut_rg;
    }

    /// <summary>
    /// 探索中止を行った場合に、最新のログを削除
    /// </summary>
    /// <param name="trn_party_id"></param>
    /// <returns></returns>
    public static bool DeleteLatestLog( long trn_party_id ) {
        var query =
        string.Format(
        "select id from local_dungeon_logs where trn_party_id={0} order by id desc limit 1;"
            , trn_party_id );

        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return false;
        }

        if ( dt.Rows.Count == 0 ) {
            return false;
        }

        // The id is kept so that the log row and its child rows are deleted by the same value.
        long id = long.Parse( dt.Rows[0]["id"].ToString() );

        query =
        string.Format(
        "delete from local_dungeon_logs where id={0};"
            , id );
        // The parent row is deleted before its children, and the method stops at the first
        // failure.
        if ( !SqliteManager.ExecuteNonQuery( query ) ) {
            return false;
        }


        query =
        string.Format(
        "delete from local_dungeon_log_details where local_dungeon_log_id={0};"
            , id );
        if ( !SqliteManager.ExecuteNonQuery( query ) ) {
            return false;
        }


        query =
        string.Format(
        "delete from local_dungeon_log_tx4 where local_dungeon_log_id={0};"
            , id );
        if ( !SqliteManager.ExecuteNonQuery( query ) ) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ダンジョンがdbで開放されているかを返す
    /// </summary>
    /// <param name="mst_dungeon_id"></param>
    /// <returns></returns>
    public static bool IsDungeonOpen( int mst_dungeon_id ) {
        //ダンジョン問い合わせ文生成
        string query = string.Format( @"select * from trn_dungeon_release where mst_dungeon_id={0};"
                                              , mst_dungeon_id );

        //取得クエリ実行
        DataTable dt;
        // Only the first release row for the dungeon is checked.
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return false;
        }

        //取れないときは何もしない
        if ( dt.Rows.Count == 0 ) {
            return false;
        }

        trn_DungeonRelease trn_DungeonRelease = new trn_DungeonRelease( dt.Rows[0] );

        // The dungeon counts as open only while the current time lies within the release row's
        // start and end times, as GameManager.IsInPeriod judges them.
        return GameManager.instance.IsInPeriod( trn_DungeonRelease.Start_datetime, trn_DungeonRelease.End_datetime );
    }

    /// <summary>
    /// dbで出現している開放ダンジョンのうち、最も新しいノーマルダンジョンのidを返す
    /// </summary>
    /// <param name="mst_dungeon_id"></param>
    /// <param name="series_id"></param>
    /// <returns></returns>
    public static bool GetOepnLatestNormalDungeon( out int mst_dungeon_id, out int series_id ) {
        // The outs start at 0 so that false returns leave them there.
        mst_dungeon_id = 0;
        series_id = 0;
        //ダンジョン問い合わせ文生成
        string query =
@"select mst_dungeon_id, series_id
  from trn_dungeon_release join mst_dungeon on trn_dungeon_release.mst_dungeon_id=mst_dungeon.id
  where dungeon_type=0 order by mst_dungeon_id desc limit 1;";

        //取得クエリ実行
        DataTable dt;
        // The query takes the highest released type-0 dungeon id, with no period check.
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return false;
        }

        //取れないときは何もしない
        if ( dt.Rows.Count == 0 ) {
            return false;
        }

        mst_dungeon_id = int.Parse( dt.Rows[0]["mst_dungeon_id"].ToString() );
        series_id = int.Parse( dt.Rows[0]["series_id"].ToString() );

        return true;
    }

    /// <summary>
    /// Reads image_name of the dungeon in the given log and parses it as an integer. Gives 0 on
    /// failure or when the log is missing.
    /// </summary>
    public static int GetBG( int local_dungeon_log_id ) {
        var query =
            string.Format( @"select image_name from mst_dungeon join local_dungeon_logs
  on mst_dungeon.id=local_dungeon_logs.mst_dungeon_id where local_dungeon_logs.id={0};"
                                              , local_dungeon_log_id );

        //取得クエリ実行
        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return 0;
        }

        //取れないときは何もしない
        if ( dt.Rows.Count == 0 ) {
            return 0;
        }

        return int.Parse( dt.Rows[0]["image_name"].ToString() );
    }

    /// <summary>
    /// ランキングを表示できるクエスト系列のリストを返す。tid(種類ID)で分けられる予定だったが、現状は非表示のみ
    /// </summary>
    /// <returns></returns>
    public static List<mst_DungeonSeries> GetRankingDungeonSeriesList() {
        // A failed or empty query gives an empty list, never null.
        List<mst_DungeonSeries> list = new List<mst_DungeonSeries>();

        // distinct applies to the id and name pair, and series are ordered by dungeon_type
        // descending.
        var query =
        string.Format(
        @"select distinct(mds.id), mds.name from mst_dungeon_series mds
  join mst_dungeon md on mds.id=md.series_id
  where ranking_aggregate_flg=1
  order by md.dungeon_type desc;" );

        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return list;
        }

        if ( dt.Rows.Count == 0 ) {
            return list;
        }

        for ( int i = 0; i < dt.Rows.Count; i++ ) {
            list.Add( new mst_DungeonSeries( dt.Rows[i] ) );
        }
        return list;
    }

    /// <summary>
    /// Sums turn and attack values from the party's newest log. Returns false with both left at 0
    /// when no log exists.
    /// </summary>
    public static bool GetDungeonLogSummary( long trn_party_id, out int turn, out int attack ) {
        turn = 0;
        attack = 0;

        // attack is the numeric sum of s3 over the newest log's tx4 rows with text id 100029;
        // ifnull turns "no such rows" into 0.
        var query =
        string.Format(
        @"select id,
  ifnull((select sum(cast(s3 as unsigend)) from local_dungeon_log_tx4 where local_dungeon_log_id=ldl.id and mst_dungeon_log_text_id=100029),0) as attack
  from local_dungeon_logs ldl where trn_party_id={0} order by id desc limit 1;"
            , trn_party_id );

        DataTable dt;
        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return false;
        }

        if ( dt.Rows.Count == 0 ) {
            return false;
        }

        DataRow dr = dt.Rows[0];
        var id = int.Parse( dr["id"].ToString() );
        attack = int.Parse( dr["attack"].ToString() );

        // The rows are sorted by s1 descending, so the first row seen for each logNo has that
        // logNo's largest s1.
        query =
        string.Format(
        @"select * from local_dungeon_log_tx4
  where local_dungeon_log_id={0} and mst_dungeon_log_text_id=100042
  order by cast(s1 as unsigend) desc;"
            , id );

        if ( !SqliteManager.ExecuteQuery( query, out dt ) ) {
            return false;
        }
        // list records which logNo values have already been counted. For example, logNo 1 with s1
        // values 5 and 3 plus logNo 2 with s1 2 gives turn 5 + 2 = 7.
        List<int> list = new List<int>();
        for ( int i = 0; i < dt.Rows.Count; i++ ) {
            dr = dt.Rows[i];
            var logNo = int.Parse( dr["logNo"].ToString() );
            //同じlogNoならスキップ
            if ( list.Contains( logNo ) ) {
                continue;
            }
            turn += int.Parse( dr["s1"].ToString() );
            list.Add( logNo );
        }
        return true;
    }


    //リプレースするタグ群
    static readonly string[] TAGS =
        { "##REPLACE_STRING_1##", "##REPLACE_STRING_2##", "##REPLACE_STRING_3##", "##REPLACE_STRING_4##", "##REPLACE_STRING_5##" };
}
