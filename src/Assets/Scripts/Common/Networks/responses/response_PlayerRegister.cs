/*
 * Holds the new-registration reply; its single member bundles the login ID, versions, player row,
 * parties, starting characters, units and book record.
 */
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// 新規登録
	/// </summary>
	[System.Serializable]
	public class response_PlayerRegister : ResponseBase
	{
		public PlayerEntryResult	player_entry_result;	//プレイヤー新規登録結果
	}
	
	[System.Serializable]
	public class PlayerEntryResult
	{
		public string				login_id;				//登録時に返されるログインID
		public string				appli_version;			//アプリケーションバージョン
		public string				mst_version;			//マスタバージョン
		public trn_Player			trn_player;				//プレイヤーデータ
		/// <summary>
		/// A plain array of rows, while characters and units arrive as add/update/delete wrappers.
		/// </summary>
		public trn_Party[]			trn_party;				//パーティデータ
		public CharacterStack		trn_character_stack;	//キャラクターデータ
		public PlayerUnitStack		trn_player_unit;		//プレイヤーユニットデータ
		public trn_CharacterBook	trn_character_book;	//キャラクター図鑑
	}
}
