/// <summary>
/// 部隊の状態（trn_party.status）
/// </summary>
/// <remarks>
/// common.Party.Status と同じ番号：1=待機、2=出撃中、3=帰還、4=全滅。
/// </remarks>
public enum PartyStatus {
    /// <summary>
    /// These numbers are stored in trn_party.status and must match common.Party.Status.
    /// </summary>
    Wait = 1,   // 待機
    Battle = 2, // 出撃中
    Return = 3, // 帰還
    Dead = 4,   // 全滅
}
