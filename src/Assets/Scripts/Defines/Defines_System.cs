/*
 * Shared game-wide constants and small helpers: UI colours, a coin colour lookup and rich-text
 * formatting, sort-button label sets per screen, a version string, cache clearing, and iTween
 * animation settings. The coin helpers all read the one private COIN_COLOR_DICT. GetSortPreset
 * assembles its arrays from the SORT_ label constants declared after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace def {
    public class GameSystem {
        public static readonly string ApplicationName = "サムライスキーマ";

        /// <summary>
        /// 名前長押し判定時間
        /// </summary>
        public const float LONG_TOUCH_DURATION = 0.3f;

        /// <summary>
        /// ダンジョンのシリーズ数
        /// </summary>
        public static readonly int[] DUNGEON_SERIESES = new int[] {
            1001, 1011, 1021, 1031, 1041, 1051, 1061, 1071, 1081, 1091 };

        // カラー
        public static readonly Color COLOR_NORMAL = new Color(1f, 1f, 1f, 1f);
        /// <summary>
        /// Colour components are floats from 0 to 1: grey-down halves RGB at full alpha, and
        /// transparency is white at alpha 0.
        /// </summary>
        public static readonly Color COLOR_GREY_DOWN = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static readonly Color COLOR_TRANSPARENCY = new Color(1f, 1f, 1f, 0f);
        /// <summary>
        /// Yellow marks an increase and a light blue marks a decrease, both fully opaque.
        /// </summary>
        public static readonly Color COLOR_UP = new Color(1f, 1f, 0f, 1f);
        public static readonly Color COLOR_DOWN = new Color(0f, 0.8f, 1f, 1f);
        public static readonly Color COLOR_PARAM_NORMAL
            = new Color(0.97f, 0.90f, 0.05f, 1f);
        public static readonly Color COLOR_PARAM_MAX
            = new Color(0.94f, 0.43f, 0.43f, 1f);
        public static readonly Color COLOR_PARAM_ADD
            = new Color(1f, 0.65f, 0.02f, 1f);

        // コインのカラー
        private static readonly Dictionary<CoinType, string> COIN_COLOR_DICT
            = new Dictionary<CoinType, string>() {
                {CoinType.rg,              "#e7bd2c" },
                {CoinType.adventure_point, "#afafb0" },
                {CoinType.game_coin,       "#975029" }
            };

        public static string Version()
        {
			// Debug builds report the fixed string on the next line; other builds report
			// Application.version from the player settings.
			if (Debug.isDebugBuild) {
				return "1.1.0";	// BG_VERSION
			}
            return Application.version;
        }
                                
        /// <summary>
        /// キャッシュを削除
        /// </summary>
                                
        public static void CacheClear()
        {
            // Caching.CleanCache deletes Unity's cached AssetBundles, so later bundle loads must
            // fetch them again.
            Caching.CleanCache();
        }

        /// <summary>
        /// コインの種類に対応するColorを取得
        /// </summary>
        /// <param name="coinType"></param>
        /// <returns></returns>
        public static Color GetCoinColor(CoinType coinType)
        {
            // The dictionary indexer throws KeyNotFoundException for any CoinType other than rg,
            // adventure_point and game_coin. A stored string that fails to parse falls back to
            // white COLOR_NORMAL.
            if(!ColorUtility.TryParseHtmlString(COIN_COLOR_DICT[coinType], out var color)) {
                return COLOR_NORMAL;
            }
            return color;
        }

        /// <summary>
        /// コインの種類に対応する文字列を取得
        /// </summary>
        /// <param name="coinType"></param>
        /// <returns></returns>
        public static string GetCoinHtmlString(CoinType coinType)
        {
            // Returns the raw HTML colour string, including its leading #, for callers that build
            // their own tags; unknown coin types throw as in GetCoinColor.
            return COIN_COLOR_DICT[coinType];
        }

        /// <summary>
        /// コインの金額部分の文字列を取得
        /// </summary>
        /// <param name="coinType"></param>
        /// <param name="coin"></param>
        /// <returns></returns>
        public static string GetCoinRichText(CoinType coinType, int coin)
        {
            // Wraps the comma-formatted amount from ExtensionNumber.ToCommaFormat in a color tag,
            // so for rg the result has the form <color=#e7bd2c>amount</color>.
            string text = "<color=";
            text += COIN_COLOR_DICT[coinType] + ">";
            text += ExtensionNumber.ToCommaFormat(coin) + "</color>";

            return text;
        }

        /// <summary>
        /// SortPresetから各ボタンに表示するソート名を取得
        /// </summary>
        /// <param name="sortPreset"></param>
        /// <returns></returns>
        public static string[] GetSortPreset(SortPreset sortPreset)
        {
            // Each call allocates a fresh array, so changing the returned array does not affect
            // later calls.
            switch (sortPreset) {
                case SortPreset.Character:
                    return new string[] { SORT_PARTY, SORT_RARE, SORT_LEVEL, SORT_NEW, SORT_HP, SORT_STR, SORT_VIT, SORT_DEX, SORT_PIE, SORT_AGI, SORT_INT, SORT_LUK, SORT_SKILL };
                case SortPreset.PictureBook:
                    return new string[] { SORT_RARE, SORT_LEVEL, SORT_NEW, SORT_HP, SORT_STR, SORT_VIT, SORT_VIT, SORT_DEX, SORT_PIE, SORT_AGI, SORT_INT, SORT_LUK, SORT_SKILL };
                case SortPreset.TrnGoods:
                    return new string[] { SORT_PRODUCT, SORT_RARE, SORT_PRICE, SORT_PHYSICAL_DEFENCE, SORT_MAGIC_DEFENCE, SORT_EVASION_RATE, SORT_NEW };
                case SortPreset.MstGoods:
                    return new string[] { SORT_PRODUCT, SORT_PRICE, SORT_RARE, SORT_PHYSICAL_DEFENCE, SORT_MAGIC_DEFENCE, SORT_EVASION_RATE };
                case SortPreset.TrnWeapons:
                    return new string[] { SORT_PRODUCT, SORT_RARE, SORT_PRICE, SORT_ATTACK, SORT_ATTACK_COUNT, SORT_HIT, SORT_NEW };
                case SortPreset.MstWeapons:
                    return new string[] { SORT_PRODUCT, SORT_PRICE, SORT_RARE, SORT_ATTACK, SORT_ATTACK_COUNT, SORT_HIT };
                case SortPreset.TrnGoodsEquip:
                    return new string[] { SORT_DEFAULT, SORT_RARE, SORT_PHYSICAL_DEFENCE, SORT_MAGIC_DEFENCE, SORT_EVASION_RATE, SORT_NEW };
                case SortPreset.TrnWeaponsEquip:
                    return new string[] { SORT_DEFAULT, SORT_RARE, SORT_ATTACK, SORT_ATTACK_COUNT, SORT_HIT, SORT_NEW };
                case SortPreset.TrnItems:
                    return new string[] { SORT_DEFAULT, SORT_PRICE, SORT_POSSESSION };
                case SortPreset.TrnWeaponBlacksmith:
                    return new string[] { SORT_PARTY, SORT_DEFAULT, SORT_RARE, SORT_ATTACK, SORT_ATTACK_COUNT, SORT_HIT, SORT_NEW, SORT_TRAINING, SORT_OVERLIMIT };
                case SortPreset.TrnGuardBlacksmith:
                    return new string[] { SORT_PARTY, SORT_DEFAULT, SORT_RARE, SORT_PHYSICAL_DEFENCE, SORT_MAGIC_DEFENCE, SORT_EVASION_RATE, SORT_NEW, SORT_TRAINING, SORT_OVERLIMIT };
                case SortPreset.TrnAccessoryBlacksmith:
                    return new string[] { SORT_PARTY, SORT_DEFAULT, SORT_RARE, SORT_PHYSICAL_DEFENCE, SORT_MAGIC_DEFENCE, SORT_EVASION_RATE, SORT_NEW };
                // Any preset without a case returns an empty array rather than null.
                default:
                    break;
            }
            return new string[0];
        }

        // 志士ソート名
        public const string SORT_PARTY = "部隊";
        public const string SORT_RARE = "レア";
        public const string SORT_LEVEL = "レベル";
        public const string SORT_NEW = "入手";
        public const string SORT_HP = "体力";
        public const string SORT_STR = "撃剣";
        public const string SORT_VIT = "防御";
        public const string SORT_DEX = "銃術";
        public const string SORT_PIE = "医術";
        public const string SORT_AGI = "俊敏";
        public const string SORT_INT = "学識";
        public const string SORT_LUK = "命運";
        public const string SORT_SKILL = "スキル数";
        public const string SORT_TRAINING = "鍛錬";
        public const string SORT_OVERLIMIT = "鍛錬最大";
        public const string SORT_ENCHANT = "改良";
        /// <summary>
        /// SORT_PRODUCT and SORT_DEFAULT hold the same label text, so the goods, weapon and equip
        /// presets all show the same caption on their first sort entry whichever constant they use.
        /// </summary>
        public const string SORT_PRODUCT = "デフォルト";

        // 購入・売却系ソート名
        public const string SORT_DEFAULT = "デフォルト";
        public const string SORT_PRICE = "価格";
        public const string SORT_PRICE_HIGH = "価格高";
        public const string SORT_PRICE_LOW = "価格低";
        public const string SORT_ATTACK = "攻撃力";
        public const string SORT_ATTACK_COUNT = "攻撃回数";
        public const string SORT_HIT = "命中";
        public const string SORT_PHYSICAL_DEFENCE = "撃剣耐性";
        public const string SORT_MAGIC_DEFENCE = "砲撃耐性";
        public const string SORT_EVASION_RATE = "回避率";
        public const string SORT_POSSESSION = "所持数";

        /// <summary>
        /// 開くアニメーションHash
        /// </summary>
        public static readonly Hashtable OPEN_ANIME_HASH = iTween.Hash(
                "x", 1, "y", 1, "z", 1,
                "time", 0.36f, "easeType", iTween.EaseType.spring);

        /// <summary>
        /// 閉じるアニメーションHash
        /// </summary>
        public static readonly Hashtable CLOSE_ANIME_HASH = iTween.Hash(
            "x", 0, "y", 0, "time", 0.22f);
    }
}
