using System;

namespace response
{
	/// <summary>
	/// 料金情報取得
	/// </summary>
	[Serializable]
	public class response_LevelResetGet : ResponseBase
	{
		//必要功刻ポイント
		public int kouken_point;
	}
}
