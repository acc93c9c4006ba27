/*
 * Static helpers that send gameplay events to Unity Analytics. Each method builds an event name,
 * sometimes from its arguments, and puts one or two parameters into a new dictionary. It then
 * passes both to Analytics.CustomEvent. The methods share no state and need no call order, except
 * that SetUserInfo hands the given id to Analytics.SetUserId.
 */
using def;
using common;
using System.Collections.Generic;

namespace util
{
	/// <summary>
	/// Holds no fields; every method is static.
	/// </summary>
	public class AnalyticsHelper
	{
		public AnalyticsHelper ()
		{
		}

		public static void Tutorial(int page)
		{
			string eventName = "tutorial";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			// The page number is sent as a prefixed string rather than a number. For example, page
			// 3 becomes "step_3".
			eventParam.Add ("page","step_" + page);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		public static void SetUserInfo(string userId)
		{
			UnityEngine.Analytics.Analytics.SetUserId (userId);
		}

		//action
		//  progressbar
		//  paner
		public static void Abandonment(string action)
		{
			// The action string is forwarded unchanged as the "action" parameter.
			string eventName = "abandonment";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("action",action);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		//ダンジョン開始時に使用
		public static void DungeonStart(Dungeon dungeon)
		{
			// A null dungeon sends no event at all.
			if(dungeon == null){
				return;
			}

			// The event name depends on the dungeon type. A Normal dungeon of series 7 gives
			// "dungeon_series_7". Week gives "dungeon_week". Any type value outside the four cases
			// gives "dungeon_unknown".
			string eventName = "dungeon_";
			switch((DungeonType)dungeon.dungeon_type){
				case DungeonType.Normal:
					eventName += "series_" + dungeon.series_id;
					break;
				case DungeonType.Week:
					eventName += "week";
					break;
				case DungeonType.TimeLimit:
					eventName += "timelimit";
					break;
				case DungeonType.Event:
					eventName += "event";
					break;
				default:
					eventName += "unknown";
					break;
			}

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			// The dungeon id is prefixed, so id 12 is sent as "dungeon_12".
			eventParam.Add ("mst_dungeon_id","dungeon_" + dungeon.id);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		public static void DungeonShortcut(int mst_dungeon_id)
		{
			string eventName = "shortcut";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("mst_dungeon_id","dungeon_" + mst_dungeon_id);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		public static void Review(int star)
		{
			// Clamps the rating into 1..5 before sending. Star 0 becomes "star_1" and star 9
			// becomes "star_5".
			if(star < 1){
				star = 1;
			}else if(star > 5){
				star = 5;
			}

			string eventName = "review";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("rate","star_" + star);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		//レビューをストアに誘導した数
		public static void ReviewToStore()
		{
			string eventName = "store_review";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			// The platform is sent as the name of the RuntimePlatform enum value.
			eventParam.Add ("platform",UnityEngine.Application.platform.ToString());

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		public static void Gacha(int mst_summon_series_id, GachaPayType type)
		{
			string eventName = "gacha";
			// There is no default case, so a pay type not listed here sends the bare name "gacha".
			switch(type){
				case GachaPayType.RG:
					eventName += "_rg";
					break;
				case GachaPayType.AdventurePoint:
					eventName += "_adventurepoint";
					break;
				case GachaPayType.Ticket:
					eventName += "_ticket";
					break;
			}

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("mst_summon_series_id","summon_series_" + mst_summon_series_id);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		//ユーザーが必要なゴールドを所持していない場合に記録
		public static void GoldLack()
		{
			string eventName = "gold_lack";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("platform",UnityEngine.Application.platform.ToString());

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		public static void GoldLackPurchase(string sceneName)
		{
			// Records the scene name alongside the platform.
			string eventName = "gold_lack_purchase";
			Dictionary<string, object> eventParam = new Dictionary<string, object> ();
			eventParam.Add ("scene_name", sceneName);
			eventParam.Add ("platform",UnityEngine.Application.platform.ToString());
			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		//消費品ガチャですら制限があり、それを避けた数を記録
		//ただし、交換所が実装されたらいつもと変わらなくなるかもしれない
		public static void Blacksmith(int mst_training_stone_id)
		{
			string eventName = "blacksmith";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("mst_training_stone_id","training_stone_" + mst_training_stone_id);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		//消費品ガチャですら制限があり、それを避けた数を記録
		//ただし、交換所が実装されたらいつもと変わらなくなるかもしれない
		public static void Enchant(int mst_jewel_id)
		{
			string eventName = "enchant";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("mst_jewel_id","jewel_" + mst_jewel_id);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		public static void SkillLearn(int mst_skill_id)
		{
			string eventName = "skill_learn";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("mst_skill_id","skill_" + mst_skill_id);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		public static void SkillComposite(int mst_skill_id)
		{
			string eventName = "skill_composite";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("mst_skill_id","skill_" + mst_skill_id);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		public static void Devotion(int mst_seed_id)
		{
			string eventName = "devotion";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("mst_seed_id","seed_" + mst_seed_id);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		public static void LevelReset(int level,long exp)
		{
			string eventName = "levelreset";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			// Level and exp are sent as raw numbers, unlike the prefixed strings used by the other
			// events.
			eventParam.Add ("level",level);
			eventParam.Add ("exp", exp);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}

		public static void RoyalShop(int mst_royal_shop_id)
		{
			string eventName = "royalshop";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			eventParam.Add ("mst_royal_shop_id","royal_shop_" + mst_royal_shop_id);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}
		
		//type : "junni" "honbu"
		public static void Practice(string type)
		{
			string eventName = "practice";

			Dictionary<string, object> eventParam = new Dictionary<string, object>();
			// The type string is forwarded as given.
			eventParam.Add ("type",type);

			UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventParam);
		}
	}
}
