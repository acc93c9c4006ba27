/*
 * Holds the character-creation reply: character and player unit changes as add/update/delete
 * lists, plus the character book record.
 */
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// 自分製作
	/// </summary>
	[System.Serializable]
	public class response_CharactermakingMaking : ResponseBase
	{
		public CharacterStack trn_character_stack;		//キャラスタック
		public PlayerUnitStack trn_player_unit;			//プレイヤーユニットスタック
		public trn_CharacterBook trn_character_book;		//キャラ図鑑
	}
}
