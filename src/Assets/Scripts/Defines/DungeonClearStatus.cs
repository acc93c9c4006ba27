namespace def {
    /// <summary>
    /// 戦場の攻略状況
    /// </summary>
    /// <remarks>
    /// 戦場の旗のアニメーション番号として (int) で渡される（BattleFieldMapDungeonFlag）。
    /// </remarks>
    public enum DungeonClearStatus {
        /// <summary>
        /// Values 0 to 2 double as flag animation numbers.
        /// </summary>
        NotClear = 0,   // 未攻略（功刻0%）
        Clear = 1,      // 攻略中
        Complete = 2,   // 制覇
    }
}
