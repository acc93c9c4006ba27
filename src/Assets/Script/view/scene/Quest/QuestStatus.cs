/// <summary>
/// クエストの状態（clear_flag）
/// </summary>
/// <remarks>
/// クエストの clear_flag をそのままキャストする：0=未受注、1=受注中、2=達成。
/// </remarks>
public enum QuestStatus
{
    None = 0,       // 未受注
    Progress = 1,   // 受注中
    Complete = 2,   // 達成
}
