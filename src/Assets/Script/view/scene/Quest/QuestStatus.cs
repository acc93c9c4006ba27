/// <summary>
/// クエストの状態（clear_flag）
/// </summary>
/// <remarks>
/// クエストの clear_flag をそのままキャストする：0=受注中、1=達成、2=未受注（受注上限の判定は clear_flag == 2）。
/// </remarks>
public enum QuestStatus
{
    Progress = 0,   // 受注中
    Complete = 1,   // 達成
    None = 2,       // 未受注
}
