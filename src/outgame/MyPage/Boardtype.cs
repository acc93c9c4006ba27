/// <summary>
/// マイページの掲示板の種類（MyPage.MyPageBoard.SetInformation）
/// </summary>
public enum Boardtype
{
    TimelimitDungeon,   // 時限戦場の終了までの時間
}
