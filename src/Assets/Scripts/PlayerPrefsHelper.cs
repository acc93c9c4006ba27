/*
 * Stores the game's local settings and cached user state in Unity PlayerPrefs through static
 * properties, each reading or writing one fixed key and falling back to a default when the key was
 * never written. Sort settings come in pairs: a string property with the chosen sort label and an
 * int property with its order, both for the same list screen. Only the LoginID, MasterVersion and
 * DeviceID setters call PlayerPrefs.Save themselves; every other setter leaves its write pending
 * until PlayerPrefs is saved elsewhere or by Unity on quit. The class holds no state of its own,
 * so calls can come in any order.
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs設定用クラス
/// </summary>
public class PlayerPrefsHelper
{

    #region キー

    /// <summary>ログインID</summary>
    private const string LOGIN_ID = "login_id";
    /// <summary>マスターバージョン</summary>
    private const string MASTER_VERSION = "master_version";
    /// <summary>デバイスID</summary>
    private const string DEVICE_ID = "device_id";
    /// <summary>ソート_キャラ一覧部隊</summary>
	private const string SORT_CHARA_PARTY = "sort_chara_party";
	/// <summary>
	/// Each order key pairs with the label key above it; the string values of these constants are
	/// the real PlayerPrefs key names, so renaming one leaves earlier stored values unreachable and
	/// the getter returns its default instead.
	/// </summary>
	private const string SORT_CHARA_PARTY_ORDER = "sort_chara_party_order";
	/// <summary>ソート_キャラ一覧治療院</summary>
	private const string SORT_CHARA_TREATMENT = "sort_chara_treatment";
	private const string SORT_CHARA_TREATMENT_ORDER = "sort_chara_treatment_order";
	/// <summary>ソート_キャラ一覧蘇生対象</summary>
	private const string SORT_CHARA_REVIVE_BASE = "sort_chara_revive_base";
	/// <summary>
	/// The revive screen keeps two separate sort states, one for the target list (BASE) and one for
	/// the donor list (DONOR), so each list remembers its own label and order.
	/// </summary>
	private const string SORT_CHARA_REVIVE_BASE_ORDER = "sort_chara_revive_base_order";
	/// <summary> ソート_キャラ一覧蘇生提供元 </summary>
	private const string SORT_CHARA_REVIVE_DONOR = "sort_chara_revive_donor";
	private const string SORT_CHARA_REVIVE_DONOR_ORDER = "sort_chara_revive_donor_order";
	// スキル強化情報反映
	private const string SORT_CHARA_SKILL_BASE = "sort_chara_skill_base";
	/// <summary>
	/// The skill keys use the same BASE/DONOR split as the revive keys, with an independent label
	/// and order entry for each list.
	/// </summary>
	private const string SORT_CHARA_SKILL_BASE_ORDER = "sort_chara_skill_base_order";
	private const string SORT_CHARA_SKILL_DONOR = "sort_chara_skill_donor";
	private const string SORT_CHARA_SKILL_DONOR_ORDER = "sort_chara_skill_donor_order";

	// 献身
	private const string SORT_CHARA_DEVOTION = "sort_chara_devotion";
	private const string SORT_CHARA_DEVOTION_ORDER = "sort_chara_devotion_order";
	// お別れ
	private const string SORT_CHARA_FAREWELL = "sort_chara_farewell";
	private const string SORT_CHARA_FAREWELL_ORDER = "sort_chara_farewell_order";
    // レベルリセット
    private const string SORT_CHARA_LEVEL_RESET = "sort_chara_level_reset";
    /// <summary>
    /// Its paired order getter is the only order property in the class that defaults to 0 instead
    /// of 1.
    /// </summary>
    private const string SORT_CHARA_LEVEL_RESET_ORDER = "sort_chara_level_reset_order";
	/// <summary>ソート_装備品(武具)</summary>
	private const string SORT_EQUIPMENT_WEAPON = "sort_equipment_weapon";
	/// <summary>
	/// The equipment, buy, sell, blacksmith and enchant groups each split into weapon, guard and
	/// accessory; sell adds a fourth item entry.
	/// </summary>
	private const string SORT_EQUIPMENT_WEAPON_ORDER = "sort_equipment_weapon_order";
	/// <summary>ソート_装備品(防具)</summary>
	private const string SORT_EQUIPMENT_GUARD = "sort_equipment_guard";
	private const string SORT_EQUIPMENT_GUARD_ORDER = "sort_equipment_guard_order";
	/// <summary>ソート_装備品(装飾品)</summary>
	private const string SORT_EQUIPMENT_ACCESSORY = "sort_equipment_accessory";
	private const string SORT_EQUIPMENT_ACCESSORY_ORDER = "sort_equipment_accessory_order";

	/// <summary>ソート_購入(武具)</summary>
	private const string SORT_BUY_WEAPON = "sort_buy_weapon";
	private const string SORT_BUY_WEAPON_ORDER = "sort_buy_weapon_order";
	/// <summary>ソート_購入(防具)</summary>
	private const string SORT_BUY_GUARD = "sort_buy_guard";
	private const string SORT_BUY_GUARD_ORDER = "sort_buy_guard_order";
	/// <summary>ソート_購入(装飾品)</summary>
	private const string SORT_BUY_ACCESSORY = "sort_buy_accessory";
	private const string SORT_BUY_ACCESSORY_ORDER = "sort_buy_accessory_order";
	/// <summary>ソート_売却(武具)</summary>
	private const string SORT_SELL_WEAPON = "sort_sell_weapon";
	private const string SORT_SELL_WEAPON_ORDER = "sort_sell_weapon_order";
	/// <summary>ソート_売却(防具)</summary>
	private const string SORT_SELL_GUARD = "sort_sell_guard";
	private const string SORT_SELL_GUARD_ORDER = "sort_sell_guard_order";
	/// <summary>ソート_売却(装飾品)</summary>
	private const string SORT_SELL_ACCESSORY = "sort_sell_accessory";
	private const string SORT_SELL_ACCESSORY_ORDER = "sort_sell_accessory_order";
	/// <summary>ソート_売却(道具)</summary>
	private const string SORT_SELL_ITEM = "sort_sell_item";
	private const string SORT_SELL_ITEM_ORDER = "sort_sell_item_order";

	/// <summary>ソート_鍛冶屋(武具)</summary>
	private const string SORT_BLACKSMITH_WEAPON = "sort_blacksmith_weapon";
	private const string SORT_BLACKSMITH_WEAPON_ORDER = "sort_blacksmith_weapon_order";
	/// <summary>ソート_鍛冶屋(防具)</summary>
	private const string SORT_BLACKSMITH_GUARD = "sort_blacksmith_guard";
	private const string SORT_BLACKSMITH_GUARD_ORDER = "sort_blacksmith_guard_order";
	/// <summary>ソート_鍛冶屋(装飾品)</summary>
	private const string SORT_BLACKSMITH_ACCESSORY = "sort_blacksmith_accessory";
	private const string SORT_BLACKSMITH_ACCESSORY_ORDER = "sort_blacksmith_accessory_order";

	/// <summary>ソート_付与(武具)</summary>
	private const string SORT_ENCHANT_WEAPON = "sort_enchant_weapon";
	private const string SORT_ENCHANT_WEAPON_ORDER = "sort_enchant_weapon_order";
	/// <summary>ソート_付与(防具)</summary>
	private const string SORT_ENCHANT_GUARD = "sort_enchant_guard";
	private const string SORT_ENCHANT_GUARD_ORDER = "sort_enchant_guard_order";
	/// <summary>ソート_付与(装飾品)</summary>
	private const string SORT_ENCHANT_ACCESSORY = "sort_enchant_accessory";
	private const string SORT_ENCHANT_ACCESSORY_ORDER = "sort_enchant_accessory_order";

	/// <summary>プレイヤーのデータがサーバから落とした値と同期したか</summary>
	private const string PLAYER_DATA_SYNC = "player_data_sync";
	/// <summary>ユーザーの登録日付</summary>
	private const string CREATE_ACCOUNT_DATETIME = "create_account_datetime";
	/// <summary>ユーザーの最終ログイン日付</summary>
	private const string LAST_LOGIN_DATETIME = "last_login_datetime";
	/// <summary>連続ログインボーナスフラグ</summary>
	private const string IS_CONTINUATION_BONUS = "is_continuation_bonus";
	/// <summary>連続ログインボーナスJSON</summary>
	private const string CONTINUATION_BONUS_JSON = "continuation_bonus_json";
	/// <summary>サーバ保存の連続ログイン日数</summary>
	private const string TOTAL_CONTINUE_DAYS = "total_continue_days";

	/// <summary>BGM再生音量</summary>
	private const string VOLUME_BGM = "volume_bgm";
	/// <summary>SE再生音量</summary>
	private const string VOLUME_SE = "volume_se";
	/// <summary>ローカル通知設定</summary>
	private const string NOTIFICATION_LOCAL = "notification_local";
	/// <summary>
	/// Stored as an int like the other toggles in this group, and read back with a default of 1.
	/// </summary>
	private const string BATTLE_FAILED_AUTO_LOG = "battle_failed_auto_log";
	/// <summary>デバイスシェイク設定</summary>
	private const string DEVICE_SHAKE = "device_shake";
	/// <summary>初心者ダイアログ進捗表示</summary>
	private const string BEGINNER_HINT_PROGRESS = "beginner_hint_progress";

	/// <summary>メールアドレス登録フラグ</summary>
	private const string REGISTER_FLAG = "register_flag";
	/// <summary>キャラ図鑑本日表示</summary>
	private const string CHARACTERBOOK_DISPLAY = "characterbook_display";

	/// <summary>チュートリアルステップ</summary>
	private const string TUTORIAL_STEP = "tutorial_step";

	/// <summary>フォトモード使用可能判定</summary>
	private const string PHOTO_ENABLED = "photo_enabled";

	#endregion

	#region ログイン・バージョン

	/// <summary>ログインID</summary>
    public static string LoginID
    {
        // Returns string.Empty until a login ID has been stored, so an empty result means none is
        // known yet.
        get { return PlayerPrefs.GetString(LOGIN_ID, string.Empty); }
        // Saves at once so the ID reaches disk even if the app stops before the next PlayerPrefs
        // save; MasterVersion and DeviceID do the same.
        set { PlayerPrefs.SetString(LOGIN_ID, value); PlayerPrefs.Save(); }
    }
    /// <summary>マスターバージョン</summary>
    public static string MasterVersion
    {
        // Falls back to the literal "1.0" when no master version has been recorded.
        get { return PlayerPrefs.GetString(MASTER_VERSION, "1.0"); }
        set { PlayerPrefs.SetString(MASTER_VERSION, value); PlayerPrefs.Save(); }
    }
    /// <summary>デバイスID</summary>
    public static string DeviceID
    {
        // The fallback comes from Guid.Empty.ToString(), so an unset device ID reads as that fixed
        // text rather than as an empty string.
        get { return PlayerPrefs.GetString(DEVICE_ID, System.Guid.Empty.ToString()); }
        set { PlayerPrefs.SetString(DEVICE_ID, value); PlayerPrefs.Save(); }
    }

	#endregion

	#region ソート情報

	/// <summary>ソート_キャラ一覧部隊</summary>
	public static string SortCharaParty
	{
		get { return PlayerPrefs.GetString(SORT_CHARA_PARTY, "部隊"); }
		// No Save call: the new label stays in PlayerPrefs memory until a later save flushes it.
		set { PlayerPrefs.SetString(SORT_CHARA_PARTY, value); }
	}
	/// <summary>
	/// Kept apart from the label so the label and its order can change independently; defaults to
	/// 1.
	/// </summary>
	public static int SortCharaPartyOrder
	{
		get { return PlayerPrefs.GetInt(SORT_CHARA_PARTY_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_CHARA_PARTY_ORDER, value); }
	}

	/// <summary>ソート_キャラ一覧治療院</summary>
	public static string SortCharaTreatment
	{
		// Uses the same default label as SortCharaParty, as do the revive-target, skill-target and
		// devotion lists.
		get { return PlayerPrefs.GetString(SORT_CHARA_TREATMENT, "部隊"); }
		set { PlayerPrefs.SetString(SORT_CHARA_TREATMENT, value); }
	}
	public static int SortCharaTreatmentOrder
	{
		get { return PlayerPrefs.GetInt(SORT_CHARA_TREATMENT_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_CHARA_TREATMENT_ORDER, value); }
	}

	/// <summary>ソート_キャラ一覧蘇生対象</summary>
	public static string SortCharaReviveBase
	{
		get { return PlayerPrefs.GetString(SORT_CHARA_REVIVE_BASE, "部隊"); }
		set { PlayerPrefs.SetString(SORT_CHARA_REVIVE_BASE, value); }
	}
	public static int SortCharaReviveBaseOrder
	{
		get { return PlayerPrefs.GetInt(SORT_CHARA_REVIVE_BASE_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_CHARA_REVIVE_BASE_ORDER, value); }
	}
	/// <summary>ソート_キャラ一覧蘇生提供元</summary>
	public static string SortCharaReviveDonor
	{
		// The donor lists (revive donor, skill donor) and the farewell list default to the label
		// "レア" rather than "部隊".
		get { return PlayerPrefs.GetString(SORT_CHARA_REVIVE_DONOR, "レア"); }
		set { PlayerPrefs.SetString(SORT_CHARA_REVIVE_DONOR, value); }
	}
	public static int SortCharaReviveDonorOrder
	{
		get { return PlayerPrefs.GetInt(SORT_CHARA_REVIVE_DONOR_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_CHARA_REVIVE_DONOR_ORDER, value); }
	}

	// スキル強化情報反映

	public static string SortCharaSkillBase
	{
		get { return PlayerPrefs.GetString(SORT_CHARA_SKILL_BASE, "部隊"); }
		set { PlayerPrefs.SetString(SORT_CHARA_SKILL_BASE, value); }
	}
	public static int SortCharaSkillBaseOrder
	{
		get { return PlayerPrefs.GetInt(SORT_CHARA_SKILL_BASE_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_CHARA_SKILL_BASE_ORDER, value); }
	}
	public static string SortCharaSkillDonor
	{
		get { return PlayerPrefs.GetString(SORT_CHARA_SKILL_DONOR, "レア"); }
		set { PlayerPrefs.SetString(SORT_CHARA_SKILL_DONOR, value); }
	}
	public static int SortCharaSkillDonorOrder
	{
		get { return PlayerPrefs.GetInt(SORT_CHARA_SKILL_DONOR_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_CHARA_SKILL_DONOR_ORDER, value); }
	}

	// 献身
	public static string SortCharaDevotion
	{
		get { return PlayerPrefs.GetString(SORT_CHARA_DEVOTION, "部隊"); }
		set { PlayerPrefs.SetString(SORT_CHARA_DEVOTION, value); }
	}
	public static int SortCharaDevotionOrder
	{
		get { return PlayerPrefs.GetInt(SORT_CHARA_DEVOTION_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_CHARA_DEVOTION_ORDER, value); }
	}

	// お別れ
	public static string SortCharaFarewell
	{
		get { return PlayerPrefs.GetString(SORT_CHARA_FAREWELL, "レア"); }
		set { PlayerPrefs.SetString(SORT_CHARA_FAREWELL, value); }
	}
	public static int SortCharaFarewellOrder
	{
		get { return PlayerPrefs.GetInt(SORT_CHARA_FAREWELL_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_CHARA_FAREWELL_ORDER, value); }
	}

    // レベルリセット
    public static string SortCharaLevelReset {
        // Level reset has its own default label, "レベル".
        get { return PlayerPrefs.GetString(SORT_CHARA_LEVEL_RESET, "レベル"); }
        set { PlayerPrefs.SetString(SORT_CHARA_LEVEL_RESET, value); }
    }
    public static int SortCharaLevelResetOrder {
        // Defaults to 0, while every other order property in this class defaults to 1.
        get { return PlayerPrefs.GetInt(SORT_CHARA_LEVEL_RESET_ORDER, 0); }
        set { PlayerPrefs.SetInt(SORT_CHARA_LEVEL_RESET_ORDER, value); }
    }


	/// <summary>ソート_装備品(武具)</summary>
	public static string SortEquipmentWeapon
	{
		// The weapon equipment list defaults to "攻撃力"; the guard and accessory lists both default
		// to "撃剣耐性".
		get { return PlayerPrefs.GetString(SORT_EQUIPMENT_WEAPON, "攻撃力"); }
		set { PlayerPrefs.SetString(SORT_EQUIPMENT_WEAPON, value); }
	}
	public static int SortEquipmentWeaponOrder
	{
		get { return PlayerPrefs.GetInt(SORT_EQUIPMENT_WEAPON_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_EQUIPMENT_WEAPON_ORDER, value); }
	}

	/// <summary>ソート_装備品(防具)</summary>
	public static string SortEquipmentGuard
	{
		get { return PlayerPrefs.GetString(SORT_EQUIPMENT_GUARD, "撃剣耐性"); }
		set { PlayerPrefs.SetString(SORT_EQUIPMENT_GUARD, value); }
	}
	public static int SortEquipmentGuardOrder
	{
		get { return PlayerPrefs.GetInt(SORT_EQUIPMENT_GUARD_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_EQUIPMENT_GUARD_ORDER, value); }
	}

	/// <summary>ソート_装備品(装飾品)</summary>
	public static string SortEquipmentAccessory
	{
		get { return PlayerPrefs.GetString(SORT_EQUIPMENT_ACCESSORY, "撃剣耐性"); }
		set { PlayerPrefs.SetString(SORT_EQUIPMENT_ACCESSORY, value); }
	}
	public static int SortEquipmentAccessoryOrder
	{
		get { return PlayerPrefs.GetInt(SORT_EQUIPMENT_ACCESSORY_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_EQUIPMENT_ACCESSORY_ORDER, value); }
	}

	/// <summary>ソート_購入(武具)</summary>
	public static string SortBuyWeapon
	{
		// Every buy, sell, blacksmith and enchant list starts with the label "デフォルト" and order 1.
		get { return PlayerPrefs.GetString(SORT_BUY_WEAPON, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_BUY_WEAPON, value); }
	}
	public static int SortBuyWeaponOrder
	{
		get { return PlayerPrefs.GetInt(SORT_BUY_WEAPON_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_BUY_WEAPON_ORDER, value); }
	}

	/// <summary>ソート_購入(防具)</summary>
	public static string SortBuyGuard
	{
		get { return PlayerPrefs.GetString(SORT_BUY_GUARD, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_BUY_GUARD, value); }
	}
	public static int SortBuyGuardOrder
	{
		get { return PlayerPrefs.GetInt(SORT_BUY_GUARD_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_BUY_GUARD_ORDER, value); }
	}

	/// <summary>ソート_購入(装飾品)</summary>
	public static string SortBuyAccessory
	{
		get { return PlayerPrefs.GetString(SORT_BUY_ACCESSORY, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_BUY_ACCESSORY, value); }
	}
	public static int SortBuyAccessoryOrder
	{
		get { return PlayerPrefs.GetInt(SORT_BUY_ACCESSORY_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_BUY_ACCESSORY_ORDER, value); }
	}

	/// <summary>ソート_売却(武具)</summary>
	public static string SortSellWeapon
	{
		get { return PlayerPrefs.GetString(SORT_SELL_WEAPON, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_SELL_WEAPON, value); }
	}
	public static int SortSellWeaponOrder
	{
		get { return PlayerPrefs.GetInt(SORT_SELL_WEAPON_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_SELL_WEAPON_ORDER, value); }
	}

	/// <summary>ソート_売却(防具)</summary>
	public static string SortSellGuard
	{
		get { return PlayerPrefs.GetString(SORT_SELL_GUARD, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_SELL_GUARD, value); }
	}
	public static int SortSellGuardOrder
	{
		get { return PlayerPrefs.GetInt(SORT_SELL_GUARD_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_SELL_GUARD_ORDER, value); }
	}

	/// <summary>ソート_売却(装飾品)</summary>
	public static string SortSellAccessory
	{
		get { return PlayerPrefs.GetString(SORT_SELL_ACCESSORY, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_SELL_ACCESSORY, value); }
	}
	public static int SortSellAccessoryOrder
	{
		get { return PlayerPrefs.GetInt(SORT_SELL_ACCESSORY_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_SELL_ACCESSORY_ORDER, value); }
	}

	/// <summary>ソート_売却(道具)</summary>
	public static string SortSellItem
	{
		// Items have a sell sort only; there is no item key for the buy, blacksmith or enchant
		// groups.
		get { return PlayerPrefs.GetString(SORT_SELL_ITEM, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_SELL_ITEM, value); }
	}
	public static int SortSellItemOrder
	{
		get { return PlayerPrefs.GetInt(SORT_SELL_ITEM_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_SELL_ITEM_ORDER, value); }
	}

	/// <summary>ソート_鍛冶屋(武具)</summary>
	public static string SortBlacksmithWeapon
	{
		get { return PlayerPrefs.GetString(SORT_BLACKSMITH_WEAPON, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_BLACKSMITH_WEAPON, value); }
	}
	public static int SortBlacksmithWeaponOrder
	{
		get { return PlayerPrefs.GetInt(SORT_BLACKSMITH_WEAPON_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_BLACKSMITH_WEAPON_ORDER, value); }
	}

	/// <summary>ソート_鍛冶屋(防具)</summary>
	public static string SortBlacksmithGuard
	{
		get { return PlayerPrefs.GetString(SORT_BLACKSMITH_GUARD, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_BLACKSMITH_GUARD, value); }
	}
	public static int SortBlacksmithGuardOrder
	{
		get { return PlayerPrefs.GetInt(SORT_BLACKSMITH_GUARD_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_BLACKSMITH_GUARD_ORDER, value); }
	}

	/// <summary>ソート_鍛冶屋(装飾品)</summary>
	public static string SortBlacksmithAccessory
	{
		get { return PlayerPrefs.GetString(SORT_BLACKSMITH_ACCESSORY, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_BLACKSMITH_ACCESSORY, value); }
	}
	public static int SortBlacksmithAccessoryOrder
	{
		get { return PlayerPrefs.GetInt(SORT_BLACKSMITH_ACCESSORY_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_BLACKSMITH_ACCESSORY_ORDER, value); }
	}

	/// <summary>ソート_付与(武具)</summary>
	public static string SortEnchantWeapon
	{
		get { return PlayerPrefs.GetString(SORT_ENCHANT_WEAPON, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_ENCHANT_WEAPON, value); }
	}
	public static int SortEnchantWeaponOrder
	{
		get { return PlayerPrefs.GetInt(SORT_ENCHANT_WEAPON_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_ENCHANT_WEAPON_ORDER, value); }
	}

	/// <summary>ソート_付与(防具)</summary>
	public static string SortEnchantGuard
	{
		get { return PlayerPrefs.GetString(SORT_ENCHANT_GUARD, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_ENCHANT_GUARD, value); }
	}
	public static int SortEnchantGuardOrder
	{
		get { return PlayerPrefs.GetInt(SORT_ENCHANT_GUARD_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_ENCHANT_GUARD_ORDER, value); }
	}

	/// <summary>ソート_付与(装飾品)</summary>
	public static string SortEnchantAccessory
	{
		get { return PlayerPrefs.GetString(SORT_ENCHANT_ACCESSORY, "デフォルト"); }
		set { PlayerPrefs.SetString(SORT_ENCHANT_ACCESSORY, value); }
	}
	public static int SortEnchantAccessoryOrder
	{
		get { return PlayerPrefs.GetInt(SORT_ENCHANT_ACCESSORY_ORDER, 1); }
		set { PlayerPrefs.SetInt(SORT_ENCHANT_ACCESSORY_ORDER, value); }
	}

	#endregion

	#region ユーザー

	public static bool IsPlayerDataSync
	{
		// Stored as an int and turned into a bool by the ToBool extension; reads 0 through it
		// until a value has been written.
		get { return PlayerPrefs.GetInt(PLAYER_DATA_SYNC, 0).ToBool(); }
		// Written through the ToInt extension so the stored form stays an int, matching what the
		// getter reads with GetInt.
		set { PlayerPrefs.SetInt(PLAYER_DATA_SYNC, value.ToInt()); }
	}
	public static string CreateAccountDatetime
	{
		// Timestamps are kept as plain strings, not DateTime; the fixed fallback text comes back
		// when nothing was stored, and any parsing is up to the caller.
		get { return PlayerPrefs.GetString(CREATE_ACCOUNT_DATETIME, "2016-05-01 00:00:00"); }
		set { PlayerPrefs.SetString(CREATE_ACCOUNT_DATETIME, value); }
	}
	/// <summary>前回ログイン日付</summary>
	public static string LastLoginDatetime
	{
		// Same string form and same fallback text as CreateAccountDatetime.
		get { return PlayerPrefs.GetString(LAST_LOGIN_DATETIME, "2016-05-01 00:00:00"); }
		set { PlayerPrefs.SetString(LAST_LOGIN_DATETIME, value); }
	}
	/// <summary>連続ログインボーナスフラグ</summary>
	public static bool IsContinuationBonus
	{
		get { return PlayerPrefs.GetInt(IS_CONTINUATION_BONUS, 0).ToBool(); }
		set { PlayerPrefs.SetInt(IS_CONTINUATION_BONUS, value.ToInt()); }
	}
	/// <summary>連続ログインボーナスJSON</summary>
	public static string ContinuationBonusJSON
	{
		// Holds raw JSON text and returns an empty string when nothing was stored, so check for
		// empty before deserializing.
		get { return PlayerPrefs.GetString(CONTINUATION_BONUS_JSON, string.Empty); }
		set { PlayerPrefs.SetString(CONTINUATION_BONUS_JSON, value); }
	}
	/// <summary>サーバ保存の連続ログイン日数</summary>
	public static int TotalContinueDays
	{
		// Reads 0 days until a count has been stored.
		get { return PlayerPrefs.GetInt(TOTAL_CONTINUE_DAYS, 0); }
		set { PlayerPrefs.SetInt(TOTAL_CONTINUE_DAYS, value); }
	}

	#endregion

	#region システム設定

	/// <summary>BGM再生音量</summary>
	public static float VolumeBGM
	{
		// Both volumes default to 0.5f; no clamping is done, so any float set here is returned
		// unchanged.
		get { return PlayerPrefs.GetFloat(VOLUME_BGM, 0.5f); }
		set { PlayerPrefs.SetFloat(VOLUME_BGM, value); }
	}
	/// <summary>SE再生音量</summary>
	public static float VolumeSE
	{
		get { return PlayerPrefs.GetFloat(VOLUME_SE, 0.5f); }
		set { PlayerPrefs.SetFloat(VOLUME_SE, value); }
	}
	/// <summary>ローカル通知設定</summary>
	public static int NotificationLocal
	{
		// Kept as an int rather than a bool; this toggle, BattleFailedAutoLog and DeviceShake all
		// default to 1 on a fresh install.
		get { return PlayerPrefs.GetInt(NOTIFICATION_LOCAL, 1); }
		set { PlayerPrefs.SetInt(NOTIFICATION_LOCAL, value); }
	}
	/// <summary>戦闘行動ログ詳細表示設定</summary>
	public static int BattleFailedAutoLog
	{
		get { return PlayerPrefs.GetInt(BATTLE_FAILED_AUTO_LOG, 1); }
		set { PlayerPrefs.SetInt(BATTLE_FAILED_AUTO_LOG, value); }
	}
	/// <summary>デバイスシェイク設定/// </summary>
	public static int DeviceShake
	{
		get { return PlayerPrefs.GetInt(DEVICE_SHAKE, 1); }
		set { PlayerPrefs.SetInt(DEVICE_SHAKE, value); }
	}
	/// <summary>初心者ダイアログ進捗表示/// </summary>
	public static int BeginnerHintProgress
	{
		// Starts at 0 and returns whatever int was last stored; no range is enforced.
		get { return PlayerPrefs.GetInt(BEGINNER_HINT_PROGRESS, 0); }
		set { PlayerPrefs.SetInt(BEGINNER_HINT_PROGRESS, value); }
	}

	#endregion

	#region その他

	/// <summary> メールアドレス登録フラグ </summary>
	public static int RegisterFlag
	{
		// Exposed as a raw int defaulting to 0, unlike the bool-backed flags that go through
		// ToBool.
		get { return PlayerPrefs.GetInt(REGISTER_FLAG, 0); }
		set { PlayerPrefs.SetInt(REGISTER_FLAG, value); }
	}
	/// <summary> キャラ図鑑本日表示</summary>
	public static bool CharacterBookDisplay
	{
		// Uses the same ToBool/ToInt pair as IsPlayerDataSync, with a stored default of 0.
		get { return PlayerPrefs.GetInt(CHARACTERBOOK_DISPLAY, 0).ToBool(); }
		set { PlayerPrefs.SetInt(CHARACTERBOOK_DISPLAY, value.ToInt()); }
	}
	/// <summary> チュートリアルステップ</summary>
	public static int TutorialStep
	{
		// The tutorial step starts at 1, not 0, when no step has been stored.
		get { return PlayerPrefs.GetInt(TUTORIAL_STEP, 1); }
		set { PlayerPrefs.SetInt(TUTORIAL_STEP, value); }
	}
	/// <summary>フォトモード使用可能判定</summary>
	public static bool IsPhotoEnabled
	{
		// Reads the stored int through ToBool with a default of 0 until something sets it.
		get { return PlayerPrefs.GetInt(PHOTO_ENABLED, 0).ToBool(); }
		set { PlayerPrefs.SetInt(PHOTO_ENABLED, value.ToInt()); }
	}

	#endregion
}
