/// <summary>
/// 出撃ログの種類（local_dungeon_log_details.detailType、サーバの ctg）
/// </summary>
/// <remarks>
/// End=15 は LogScene から（最後のログの種類が 15 でなければログを取り直す）。
/// 他は LogButton の並び順に振っている。
/// </remarks>
public enum DungeonLogType
{
    Arrive = 1,             // 到着
    BattleSingle = 2,       // 戦闘（単体）
    BattleMulti = 3,        // 戦闘（複数）
    TreasureNotOpen = 4,    // 宝箱（開けない）
    TreasureTrap = 5,       // 宝箱（罠）
    Treasure = 6,           // 宝箱
    Trap = 7,               // 罠
    SomeEvent = 8,          // 出来事
    Camp = 9,               // 野営
    Return = 10,            // 帰還
    Annihilation = 11,      // 全滅
    Inn = 12,               // 宿
    Continue = 13,          // 続行
    Portable = 14,          // 携行品
    End = 15,               // 終了
}
