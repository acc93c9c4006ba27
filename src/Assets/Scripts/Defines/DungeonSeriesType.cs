namespace def {
    /// <summary>
    /// 戦場シリーズの種類（mst_dungeon_series.type）
    /// </summary>
    /// <remarks>
    /// DungeonDatabase.GetDungeonSeries が type 列と (int) で比較する。
    /// 戦場の種類（mst_dungeon.dungeon_type：0=通常、1=曜日、2=時限、3=限定）と同じ番号。
    /// </remarks>
    public enum DungeonSeriesType {
        /// <summary>
        /// Compared by casting to int, so values must equal the type column.
        /// </summary>
        Normal = 0,     // 通常
        Week = 1,       // 曜日
        TimeLimit = 2,  // 時限
        Event = 3,      // 限定
    }
}
