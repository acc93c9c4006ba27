using UnityEngine;
using System;
using response;

/// <summary>
/// URL.
/// 各種ＵＲＬを一元管理する
/// </summary>
public class URL
{
	private static string webUrl = string.Empty;

	private static string gameUrl = string.Empty;

	private static string storeUrl = string.Empty;

	private static string ASSET_BUNDLE = string.Empty;

	//-------------------------------------------------
	const string baseUrl = "http://web.app.example/api/";
	//---------------------------------------------------

	/// <summary> アクセスＵＲＬ </summary>
	public static string ACCESSURL_GET { get { return baseUrl + "accessurl/get"; } }
	/// <summary> プレイヤー新規登録 </summary>
	public static string PLAYER_REGISTER { get { return webUrl + "player/register"; } }
	/// <summary> プレイヤーログイン </summary>
	public static string PLAYER_LOGIN { get { return webUrl + "player/login"; } }
	/// <summary> プレイヤーデータ同期 </summary>
	public static string PLAYER_SYNC { get { return webUrl + "player/sync"; } }
	/// <summary> プレイヤー引継ぎ </summary>
	public static string PLAYER_CHANGEOVER { get { return webUrl + "player/changeover"; } }

	/// <summary> プレイヤーデータ取得 </summary>
	public static string PLAYER_LOAD { get { return webUrl + "player/load"; } }

	/// <summary> 徴募待ち時間短縮 </summary>
	public static string PLAYER_PARTYWAIT { get { return webUrl + "player/party_wait"; } }
	/// <summary> キャラクター作成 </summary>
	public static string CHARACTERMAKING_MAKING { get { return webUrl + "charactermaking/making"; } }

	/// <summary> 冒険開始 </summary>
	public static string DUNGEON_START { get { return gameUrl + "dungeon/start"; } }
	/// <summary> 再挑戦 </summary>
	public static string DUNGEON_RETRY { get { return gameUrl + "dungeon/retry"; } }
	/// <summary> ダンジョン版冒険終了 </summary>
	public static string DUNGEON_FINISH { get { return gameUrl + "dungeon/finish"; } }
	/// <summary> ダンジョン版冒険放棄（新規ギルガメッシュ条件確認内で使用する） </summary>
	public static string DUNGEON_GIVEUP { get { return gameUrl + "dungeon/giveup"; } }
	/// <summary> ショートカット短縮料取得 </summary>
	public static string DUNGEON_SHORTCUT_COST { get { return gameUrl + "dungeon/get_shortcut_cost"; } }
	/// <summary> ダンジョン版ショートカット冒険終了 </summary>
	public static string DUNGEON_SHORTCUT_FINISH { get { return gameUrl + "dungeon/shortcut_finish"; } }

	/// <summary> 依頼一覧情報取得 </summary>
	public static string QUEST_INQUIRE { get { return webUrl + "questinquire/inquire"; } }
	/// <summary> 冒険開始 </summary>
	public static string QUEST_START { get { return webUrl + "queststart/start"; } }
	/// <summary> 依頼取り下げ </summary>
	public static string QUEST_DESTROY { get { return webUrl + "questdestroy/destroy"; } }
	/// <summary> 依頼報酬受け取り </summary>
	public static string QUEST_REWARD { get { return webUrl + "questreward/reward"; } }
	/// <summary> ブルターク購入 </summary>
	public static string BOLTACSHOP_BUY { get { return webUrl + "boltacshop/buy"; } }

	/// <summary> ブルターク売却 </summary>
	public static string BOLTACSHOP_SELL { get { return webUrl + "boltacshop/sell"; } }

	/// <summary> サーバー時間取得 </summary>
	public static string SERVER_DATETIME { get { return webUrl + "time/currentdatetime"; } }

	/// <summary> ロイヤル購入 </summary>
	public static string ROYALSHOP_BUY { get { return webUrl + "royalshop/buy"; } }
	/// <summary> アドベンチャー購入 </summary>
	public static string ROYALSHOP_BUY_ADVENTURE { get { return webUrl + "royalshop/buy_adeventure"; } }

	/// <summary> アイテムの装備変更 </summary>
	public static string EQUIPMENT_CHANGE { get { return webUrl + "equipment/equip"; } }
	/// <summary> キャラクターの装備を全て外す</summary>
	public static string EQUIPMENT_REMOVE_ALL { get { return webUrl + "equipment/remove_all"; } }
	/// <summary> キャラクターの装備を一括変更 </summary>
	public static string EQUIPMENT_ALL { get { return webUrl + "equipment/equip_all"; } }

	/// <summary> 寄付 </summary>
	public static string DEVOTION_DEVOTE { get { return webUrl + "devotion/devote"; } }

	/// <summary> 状態異常回復 </summary>
	public static string TEMPLEABNORMAL_TREATMENT { get { return webUrl + "templeabnormal/abnormal"; } }
	/// <summary> 死亡者蘇生 </summary>
	public static string TEMPLEABNORMAL_REVIVE { get { return webUrl + "templerevive/revive"; } }
	/// <summary> レベルリセット情報取得 </summary>
	public static string LEVELRESET_GET { get { return webUrl + "levelreset/get"; } }
	/// <summary> レベルリセット </summary>
	public static string LEVELRESET_RESET { get { return webUrl + "levelreset/reset"; } }

	/// <summary> 訓練回数使用 </summary>
	public static string TRAINING { get { return webUrl + "training/training"; } }

	/// <summary> メッセージボックス情報取得 </summary>
	public static string GET_MESSAGE { get { return webUrl + "messagebox/get_message"; } }
	/// <summary> プレゼントボックスアイテム受け取り </summary>
	public static string PRESENT_RECEIVE { get { return webUrl + "messagebox/get_item"; } }

	/// <summary> エンチャント付与 </summary>
	public static string ENCHANT_GRANT { get { return webUrl + "boltacenchantgrant/enchantgrant"; } }

	/// <summary> ソウル習得 </summary>
	public static string SOUL_LEARN { get { return webUrl + "soul/learn"; } }
	/// <summary> ソウル合成 </summary>
	public static string SOUL_COMPOSITE { get { return webUrl + "soul/composite"; } }
	/// <summary> ソウル忘却 </summary>
	public static string SOUL_FORGET { get { return webUrl + "soul/forget"; } }

	/// <summary> 召喚 </summary>
	public static string GACHA_DO_SUMMON { get { return webUrl + "gacha/do_summon"; } }

	/// <summary> マイページで使用する情報 </summary>
	public static string MYPAGE_GET { get { return webUrl + "mypage/get"; } }

	/// <summary> 独立 </summary>
	public static string INDEPENDENCE { get { return webUrl + "gilgameshindependence/independence"; } }

	/// <summary> 記録を見る </summary>
	public static string RECORD_GET { get { return webUrl + "record/get"; } }
	/// <summary> 世に叫ぶ </summary>
	public static string HOBAKU { get { return webUrl + "hobaku/interview"; } }

	/// <summary> 「評判」で交換できるアイテム一覧情報取得 </summary>
	public static string KOUKEN_GET { get { return webUrl + "kouken/get"; } }

	/// <summary> アプリ内課金の購入状況取得 </summary>
	public static string PAYMENT_STATUS { get { return webUrl + "payment/status"; } }
	/// <summary> アプリ内課金処理 </summary>
	public static string PAYMENT_VERIFYRECIEPT_AND { get { return webUrl + "payment/verify_receipt_android"; } }
	public static string PAYMENT_VERIFYRECIEPT_IOS { get { return webUrl + "payment/verify_receipt_iphone"; } }

	/// <summary> マスターデータ取得 </summary>
	public static string MASTER_GET { get { return webUrl + "master/get"; } }

	/// <summary> 英雄名変更 </summary>
	public static string CHANGE_NAME { get { return webUrl + "player/naming"; } }
	/// <summary> クラン名変更 </summary>
	public static string CHANGE_CLAN { get { return webUrl + "player/clan_naming"; } }

	/// <summary> シリアルコード登録 </summary>
	public static string REGISTER { get { return webUrl + "serial/register"; } }

	/// <summary> 修行のトップ情報取得 </summary>
	public static string PRACTICE_GET_TOP { get { return webUrl + "practice/get_top"; } }
	/// <summary> 部屋作成 </summary>
	public static string PRACTICE_CREATE_ROOM { get { return webUrl + "practice/create_room"; } }
	/// <summary> 募集を見る </summary>
	public static string PRACTICE_GET_RECRUIT_ROOM { get { return webUrl + "practice/get_recruit_room"; } }
	/// <summary> マルチ版冒険開始 </summary>
	public static string PRACTICE_RUN { get { return webUrl + "practice/run"; } }

	/// <summary> 期間ダンジョンランキング情報取得 </summary>
	public static string DUNGEON_RANKING_GET_TERM { get { return webUrl + "dungeonranking/get_term"; } }
	/// <summary> ダンジョンランキング情報取得 </summary>
	public static string DUNGEON_RANKING_GET_INFO { get { return webUrl + "dungeonranking/get_info"; } }

	/// <summary> アイテムを出現させます </summary>
	public static string DEBUG_ITEM_MAKING { get { return webUrl + "testmaking/item_making"; } }
	/// <summary> プレイヤーデータ変更 </summary>
	public static string DEBUG_CHANGE_PLAYER_DATA { get { return webUrl + "debug/debug_change_player_data"; } }

	/// <summary> （情報）URL </summary>
	public static string siteUrl
	{
		get;
		private set;
	}
	/// <summary> (情報)  サイト情報URL </summary>
	public static string INFORMATION { get { return siteUrl + "ingame/info"; } }
	/// <summary> (ヘルプ) サイトURL </summary>
	public static string HELP { get { return siteUrl + "ingame/help"; } }
	/// <summary> (利用規約) サイトURL </summary>
	public static string AGREEMENT { get { return siteUrl + "ingame/agreement"; } }
	/// <summary> (特定商取引法に基づく表記) サイトURL </summary>
	public static string TOKUSHOHO { get { return siteUrl + "ingame/agreement/#sctl"; } }
	/// <summary> (percentage) サイトURL </summary>
	public static string PERCENTAGE { get { return siteUrl + "ingame/percentage"; } }
	/// <summary> (お問い合わせ) サイトURL </summary>
	public static string SUPPORT { get { return siteUrl + "ingame/support"; } }
	/// <summary> （各種機種変方法）のURL </summary>
	public static string CHANGEOVER { get { return siteUrl + "ingame/help/#list13"; } }
	/// <summary> ストアURL商品 </summary>
	public static string STORE { get { return storeUrl; } }

	/// <summary> ロード時のURLを取得する </summary>
	public static string GetLoadingDataPath
	{
		get
		{
			return (ASSET_BUNDLE + "loading/loadingData.txt?" + System.DateTime.Now.ToString("yyyyMMddHHmmss"));
		}
	}

	public static string GetLoadingImagePath(string fileName)
	{
		return (ASSET_BUNDLE + "loading/" + fileName);
	}

	public static string GetContinueImagePath(string fileName)
	{
		return (ASSET_BUNDLE + "continue/" + fileName);
	}

	public static string GetBannerImagePath(string fileName)
	{
		return (ASSET_BUNDLE + "banner/" + fileName);
	}

	public static string GetWebViewURL(string url)
	{
		return siteUrl + url;
	}

	/// <summary>
	/// デバイス用アセットバンドル格納URIを取得する
	/// </summary>
	/// <value>The get asset bundle path.</value>
	public static string GetAssetBundlePath
	{
		get
		{
			string HTTP = ASSET_BUNDLE;
			HTTP += Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
			HTTP += "/";
			return HTTP;
		}
	}

	/// <summary>
	/// Urlを設定する
	/// </summary>
	/// <param name="url">URL.</param>
	public static void SetUrl(AccessUrl url)
	{
		webUrl = url.web;
		gameUrl = url.game;
		siteUrl = url.site;
		storeUrl = url.store;
		ASSET_BUNDLE = url.resource;
	}
}
