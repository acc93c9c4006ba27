using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// ログイン
	/// </summary>
	[Serializable]
	public class response_PlayerLogin : ResponseBase
	{ 
		public LoginResult		login_result;	// ログイン情報
		public SessionData		session_data;	// セッションデータ
	}
	
	[Serializable]
	public class LoginResult
	{
		public string[]				mst_key;					//マスタバージョン確認用キー
		public string				appli_version;				//アプリケーションバージョン
		public string				mst_version;				//マスタバージョン
		public string				token;						//トークン
		public string				current_datetime;			//現在時刻
		public trn_Party[]			trn_party;					//パーティデータ
		public DungeonReleaseStack	trn_dungeon_release;		//ダンジョン開放スタック
		public ContinueLoginBonus	continue_login_bonus;		//連続ログイン状態
		/// <summary>
		/// The minutes arrive as a string; parse before use.
		/// </summary>
		public string				timelimit_dungeon_minutes;	//ダンジョン撤退残り時間の制限時間[分制](DEBUG値込み。無料、課金のユーザーで値が変わる場合はサーバ側で分岐して送る)
		/// <summary>
		/// An int flag. The client clears it to 0 when the facility is opened.
		/// </summary>
		public int					kishin_disabled_flg;	// 01:キシン施設を封印するフラグ 		キシン施設を解放するとき0にしてクライアント側で制御
		/// <summary>
		/// Parse only after a null check, since the field is absent outside the campaign.
		/// </summary>
		public string				beginner_campaign_end_time;	// 例:2014-01-01 00:00:00 なければnull 初心者キャンペーンが有効な時だけ送られてくるレスポンス
	}	

	[Serializable]
	public class ContinueLoginBonus
	{
		public ContinueCommon today;	// 本日のログインボーナス情報
		public ContinueCommon next;		// 明日のログインボーナス情報

		/// <summary>
		/// 報酬があるかどうか
		/// </summary>
		/// <value><c>true</c> if this instance has reward; otherwise, <c>false</c>.</value>
		public bool HasReward
		{
			get
			{
				// Null sides are skipped. A reward on either today or next is enough.
				if (today != null && today.HasReward)
				{
					return true;
				}
				if (next != null && next.HasReward)
				{
					return true;
				}
				return false;
			}
		}
	}
	
	[Serializable]
	public class ContinueCommon
	{
		public int		continue_days;			// 何日目か
		public string	image_name;				// 画像名
		public string	image_name_2;			// 前日との差分で獲得する画像名
		public ContinueReward[]	reward;			// 報酬

		/// <summary>
		/// 報酬があるかどうか
		/// </summary>
		/// <value><c>true</c> if this instance has reward; otherwise, <c>false</c>.</value>
		public bool HasReward { get { return reward != null && 0 < reward.Length; } }
	}
	
	[Serializable]
	public class ContinueReward
	{
		public int reward_type;		// cgio.RewardGetter.RewardType
		public int sub_id;
		public int value;
	}

	[Serializable]
	public class SessionData
	{
		public string session_id;			// セッションID
		public string ValidateUniqId;		// 本来は重複チェックのための固有IDだが、serverの仕様が曖昧な点が多くサーバメンテの理由でログイン済みと認識してしまう。なのでこのデータは受信できないかもしれない。
	}
}
