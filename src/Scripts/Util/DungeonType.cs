/// <summary>
/// 戦場の種類（mst_dungeon.dungeon_type）
/// </summary>
/// <remarks>
/// 列の値をそのままキャストする：0=通常、1=曜日、2=時限、3=限定
/// （BattleFieldSpecialDungeonSeriesButton が 2 を「時限」、3 を「限定」と表示する）。
/// </remarks>
public enum DungeonType
{
	Normal = 0,		// 通常
	Week = 1,		// 曜日
	TimeLimit = 2,	// 時限
	Event = 3,		// 限定
}
