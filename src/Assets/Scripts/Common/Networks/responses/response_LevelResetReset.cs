using System;
using trn;

namespace response
{
	/// <summary>
	/// レベル初期化
	/// </summary>
	[System.Serializable]
	public class response_LevelResetReset :ResponseBase
	{
		//総獲得コスト
		public int kouken_point;
		//キャラクターのスタック
		public CharacterStack trn_character_stack;
	}
}
