using UnityEngine;
using System;

namespace response
{
	/// <summary>
	/// 冒険の記録
	/// </summary>
	[System.Serializable]
	public class response_RecordGet : ResponseBase
	{
		//記録
		public RecordStack record;
	}
	
	/// <summary>
	/// 記録
	/// </summary>
	[System.Serializable]
	public class RecordStack
	{
		/// <summary>
		/// Every count is a string, and the field names are the keys as sent. Parse before any
		/// arithmetic.
		/// </summary>
		public string monster_book_num;		// 		図鑑モンスター到達数
		public string dangeon_clear_count;	// 		ダンジョンクリア数
		public string result_best_count;	// 		報告ランクS数
		public string drop_item_count;		// 		ドロップアイテム数
		public string dead_count;			// 		死亡者数
		public string ash_count;			// 		冥福の灰数
		public string lost_count;			// 		ロスト数
		public string win_monster_count;	// 		難敵討伐数
		public string treasure_release_count;	// 秘宝解除数
		public string trap_count;			// 		作動させた罠の数
		public string quest_clear_count;	// 		クリアクエスト数
		public string job_change_count;		// 		職業進化数
		public string child_count;			// 		生誕数
		public string training_count;		// 		修練数(厳密には表修練回数)
		public string max_training_count;	// 		最大修練数
		public string population_max;		// 		最高人口
		public string scout_count;			// 		召喚数(全シリーズの回数)
		public string login_count;			// 		ログイン回数
		public string devotion_count;		// 		献体回数
		public string soul_count;			// 		スキル習得数
	}
}
