/// <summary>
/// 出撃ログの背景の種類
/// </summary>
/// <remarks>
/// LogButton.logBackground（背景画像）の index。
/// </remarks>
public enum LogBGCategory
{
    Etc = 0,            // その他
    Arrive = 1,         // 到着
    Battle = 2,         // 戦闘
    Treasure = 3,       // 宝箱
    Trap = 4,           // 罠
    Event = 5,          // 出来事
    Camp = 6,           // 野営
    Return = 7,         // 帰還
    Annihilation = 8,   // 全滅
    Inn = 9,            // 宿
    Continue = 10,      // 続行
    End = 11,           // 終了
    Portable = 12,      // 携行品
}
