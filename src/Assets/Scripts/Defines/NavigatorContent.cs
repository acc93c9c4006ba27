namespace def {
    /// <summary>
    /// ナビ会話の条件の種類（mst_navigator_words.content）
    /// </summary>
    /// <remarks>
    /// Navigator.CheckTerms が content 列をキャストして判定する。Normal=1 は
    /// NavigatorDatabase.GetNavigatorRandomWords の "content=1"（いつでも話すセリフ）から。
    /// 以降は CheckTerms の並び順に振っている。
    /// </remarks>
    public enum NavigatorContent {
        /// <summary>
        /// Starts at 1 because the random-words query hard-codes content=1 for lines with no
        /// condition.
        /// </summary>
        Normal = 1,                         // 条件なし
        /// <summary>
        /// Values must equal the stored content column, so add new conditions at the end and never
        /// renumber.
        /// </summary>
        ReturnSingle = 2,                   // 部隊が一つ帰還
        ReturnMulti = 3,                    // 部隊が複数帰還
        AbnormalMember = 4,                 // 状態異常の志士がいる部隊がある
        Present = 5,                        // 未読の贈物がある
        Comeback = 6,                       // 30日以上ぶりのログイン
        Continuation = 7,                   // 連続ログイン
        PartyMember = 8,                    // 部隊に特定の志士がいる
        NotPartyMemberCharacterStack = 9,   // 部隊に特定の志士がいない（所持はしている）
        NotCharacterStack = 10,             // 特定の志士を所持していない
        WordsMe = 11,                       // 自分自身へのセリフ
        WordsOther = 12,                    // 他の志士へのセリフ
        NaviSkill = 13,                     // 部隊長のスキル
        NotNaviSkill = 14,                  // 部隊長のスキルでない
        QuestClear = 15,                    // クエストをクリアしている
        NaviEquipment = 16,                 // 部隊長が特定の武器を装備
        NotStack = 17,                      // 特定の物品を所持していない
        NaviNotEquipmentNotStack = 18,      // 特定の物品を所持・装備していない
        NaviNotEquipmentOtherEquipment = 19,// 特定の武器以外を装備
        EquipmentTraining = 20,             // 鍛錬
        EquipmentTrainingMax = 21,          // 鍛錬最大
        NaviDeadFlg = 22,                   // 特定の志士が重篤
        NaviLevelLess = 23,                 // 部隊長のレベルが基準未満
        NaviLevelMore = 24,                 // 部隊長のレベルが基準以上
        PartyWait = 25,                     // 部隊が待機中
        PartyDungeon = 26,                  // 部隊が出撃中
        PartyReturn = 27,                   // 部隊が帰還
        Period = 28,                        // 期間内
        FirstLogin = 29,                    // ログイン初日
        /// <summary>
        /// A condition takes effect at a place only if NavigatorData.termsDict lists it there;
        /// otherwise those lines are skipped.
        /// </summary>
        Birthday = 30,                      // 誕生日
    }
}
