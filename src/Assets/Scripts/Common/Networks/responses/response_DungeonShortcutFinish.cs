using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// ダンジョン終了
	/// </summary>
	[Serializable]
	public class response_DungeonShortcutFinish : ResponseBase
	{
		public dungeon_result[] dungeon_result;		//ダンジョン結果

		/// <summary>
		/// シーズンが変わったかどうか？
		/// </summary>
		/// <value><c>true</c> if this instance is season change; otherwise, <c>false</c>.</value>
		public bool IsSeasonChange
		{
			get
			{
				// Same checks as response_DungeonFinish.IsSeasonChange. Keep the two in step.
				dungeon_result wResult = this.dungeon_result[0];
				if (wResult == null)
				{
					return false;
				}
				
				stack_kouken wKouken = wResult.kouken;
				if (wKouken == null)
				{
					return false;
				}
				
				if (string.IsNullOrEmpty(wKouken.season_change_flg))
				{
					return false;
				}
				
				return int.Parse(wKouken.season_change_flg).ToBool();
			}
		}
	}
}
