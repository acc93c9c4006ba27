using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// 献体の結果
	/// </summary>
	[Serializable]
	public class response_Devotion : ResponseBase
	{
		/// <summary>
		/// The status is a string: "0" means no matching seed, "1" means success.
		/// </summary>
		public devotion_result devotion_result;			//献体の結果
		public SeedStack trn_seed_stack;				//精霊の種スタック
		public CharacterStack trn_character_stack;		//キャラクター
		public DevotionStack trn_devotion;				//献体
	}

	/// <summary>
	/// 献体の結果
	/// </summary>
	[Serializable]
	public class devotion_result
	{
		public string status;	//0:該当精霊の種がない、1：献体成功
	}
}
