/*
 * Holds the reply to abandoning a dungeon: character and party changes as add/update/delete lists.
 */
using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// ダンジョン諦め
	/// </summary>
	[Serializable]
	public class response_DungeonGiveup : ResponseBase
	{
		public CharacterStack trn_character_stack;		// キャラクターのスタック
		public PartyStack trn_party;					// パーティデータの変更内容
	}
}
