/// <summary>
/// 初心者ナビ（チュートリアル後の案内矢印）の進捗
/// 大きな進捗は PlayerPrefsHelper.BeginnerHintProgress（1〜9）に保存し、
/// その中の細かい手順（subProgress）はアプリ起動中だけメモリで持つ
/// </summary>
/// <remarks>
/// 進捗の流れ：1 依頼1を受ける → 2 戦場1001へ出陣 → 3 部隊の帰還 → 4 依頼1の報酬 →
/// 5 依頼2を受ける → 6 戦場1002へ出陣 → 7 部隊の帰還 → 8 依頼2の報酬 → 9 終了
/// </remarks>
public static class BeginnerHint
{
	/// <summary>
	/// PlayerPrefsHelper.BeginnerHintProgress の値（呼び出し側で使われるもののみ）
	/// </summary>
	public enum Progress
	{
		/// <summary> 依頼1を受けた後、部隊を出陣させる </summary>
		QuestStart = 2,
		/// <summary> 戦場に入った部隊を帰還させる </summary>
		DungeonEntry = 3,
		/// <summary> 依頼2を受けた後、部隊を出陣させる </summary>
		QuestRetry = 6,
		/// <summary> 二つ目の戦場に入った部隊を帰還させる </summary>
		SecondStageEntry = 7,
	}

	/// <summary>
	/// 進捗 2（QuestStart）の細かい手順
	/// 0 マイページへ → 1 部隊 → 2 部隊詳細 → 3 戦場シリーズ → 4 戦場 → 5 出陣確認
	/// </summary>
	public enum subProgress2
	{
		/// <summary> 戦場シリーズのボタンを押す </summary>
		SearchDungeonButton = 3,
		/// <summary> 出陣の通信中 </summary>
		DuringDungeonStart = 5,
	}

	/// <summary>
	/// 進捗 6（QuestRetry）の細かい手順（進捗 2 と同じ並び）
	/// </summary>
	public enum subProgress6
	{
		/// <summary> 戦場シリーズのボタンを押す </summary>
		SearchDungeonButton = 3,
		/// <summary> 出陣の通信中 </summary>
		DuringDungeonStart = 5,
	}

	/// <summary>
	/// 進捗の中の細かい手順（画面の移動ごとに進む。0 は未着手）
	/// </summary>
	public static int subProgress = 0;
}
