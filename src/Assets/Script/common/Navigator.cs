/*
 * Shows a navigator character's portrait and one line of dialogue, chosen from master and local
 * data. Each SetInformation variant fills the character, navigator and asset bundle ids, then
 * calls RefreshFukidashi to choose and format a line, then Reset to hide the fukidashi and disable
 * the expander and floater, and then SetCharacter. SetCharacter's loader calls OnCompleteGetAB,
 * which sets the sprite and starts the slide-in and fade-in tweens. RefreshFukidashi reads
 * mst_navigator_id and navigatorPlace, so both must be set before it runs. A tap calls
 * OnClickFukidashi, which loads the random lines for the current navigator once and swaps one of
 * them in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace common
{
	public class Navigator : MonoBehaviour
	{

		//=========================================================
		// Instance
		//=========================================================

		//** public
		public def.NavigatorPlace navigatorPlace;

		public Image charaPort;

		//** private
		[SerializeField]
		private Image fukidashi;
		[SerializeField]
		private Image charaNamePlate;
		[SerializeField]
		private Text charaName;
		[SerializeField]
		private Text message;
		[SerializeField]
		private CanvasGroup fukidashiGroup;

		[SerializeField]
		private Expander expander;
		[SerializeField]
		private Floater floater;
		[SerializeField]
		private Animation fukidashiAnimation;

		/// <summary>
		/// Local x recorded in Awake; every slide-in starts 500 units left of this value, so
		/// repeated loads begin from the same place.
		/// </summary>
		private float charaPortX;

		private int mst_character_id;	// プレハブ、キャラポートのIDとして
		private int mst_navigator_id;
		private int asset_bundle_id;
		private string character_name;
		/// <summary>
		/// Set only by the quest overload of SetInformation; the Present condition in CheckTerms
		/// passes only while it is above zero, and the field stays 0 until that overload sets it.
		/// </summary>
		private int notRead;

		/// <summary>
		/// True once the random lines are loaded; CreateRandomWords checks it so they are fetched
		/// once per character.
		/// </summary>
		private bool isClickFukidashi;
		private int randomWordsIndex;
		private List<string> randomWords = new List<string> ();

		[Header ("Prefabs")]
		[SerializeField]
		private AssetBundleGetter assetBundleGetter;



		//=========================================================
		// MonoBehaviour methods.
		//=========================================================

		// Use this for initialization
		void Awake ()
		{
			charaPortX = charaPort.transform.localPosition.x;
			// Hidden until OnCompleteGetAB has a sprite to show.
			charaPort.enabled = false;

			fukidashiGroup.alpha = 0f;
		}

		void OnDisable(){
			// Stops iTween tweens on this object, passing true so that children are included, so
			// no tween keeps running or calling back while disabled.
			iTween.Stop (gameObject, true);
			// Asks Unity to unload assets that nothing references any more.
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// ユーザーデータから初期設定
		/// </summary>
		public void SetInformation ()
		{
			//------------------------------------------
			// セリフセットID.
			//------------------------------------------
			switch (navigatorPlace) {
			// Each listed place maps to a fixed navigator id; any other place leaves the previous
			// mst_navigator_id unchanged.
			case def.NavigatorPlace.GachaShop:
				mst_navigator_id = 10101;
				break;
			case def.NavigatorPlace.Shop:
				mst_navigator_id = 10301;
				break;
			case def.NavigatorPlace.Temple:
				mst_navigator_id = 10201;
				break;
			case def.NavigatorPlace.Quest:
				mst_navigator_id = 10001;
				break;
			default:
				break;

			}
			mst.mst_Navigator navigator = NavigatorDatabase.GetMstNavigator (mst_navigator_id);
			character_name = navigator.name;
			// The master record's image string is parsed and used as both the character id and the
			// asset bundle id; int.Parse throws if it is not a whole number.
			mst_character_id = asset_bundle_id = int.Parse (navigator.image);

			RefreshFukidashi ();
			// RefreshFukidashi sets the alpha to 1 when it finds a line, and Reset sets it back to
			// 0, so the line stays hidden until the load callback fades it in.
			Reset ();

			// Place-based and beginner navigators load the chara_navi bundle type; the
			// character-based setters load chara_port.
			SetCharacter (def.AssetBundleType.chara_navi);
		}

		/// <summary>
		/// クエスト画面からナビの情報を取得
		/// </summary>
		/// <param name="character">Character.</param>
		public void SetInformation (mst.mst_Character character, int notRead = -1)
		{
			this.notRead = notRead;
			// The leader change is recorded before the same-character check, so it happens even
			// when nothing else changes.
			NavigatorDatabase.ChangePartyLeader (character.id, GameManager.instance.selectPartyID);

			// すでにそのキャラが設定されていたら処理をキャンセル
			if (character.id == mst_character_id) {
				// Same character: only the line is chosen again and the portrait stays. No load
				// follows, so the wait state is ended here, just as OnCompleteGetAB would end it.
				RefreshFukidashi ();

				if (GameManager.instance.isChangeSceneBusy) {
					GameManager.instance.isChangeSceneBusy = false;
				} else {
					DialogManager.instance.waitDialog.Close ();
				}
				return;
			}

			mst_character_id = character.id;
			mst_navigator_id = character.navi_id;	// セリフセットID.
			asset_bundle_id = character.asset_bundle_id;
			character_name = character.name;

			// Clearing this makes the next tap fetch random lines for the new navigator.
			isClickFukidashi = false;

			RefreshFukidashi ();		// セリフが無い場合は先にfalse.
			Reset ();

			SetCharacter (def.AssetBundleType.chara_port);
		}

		/// <summary>
		/// パーティ画面からナビの情報を取得
		/// </summary>
		/// <param name="character">Character.</param>
		public void SetInformationByParty (mst.mst_Character character)
		{
			// Set first so that RefreshFukidashi uses the Party terms and words.
			navigatorPlace = def.NavigatorPlace.Party;

			// すでにそのキャラが設定されていたら処理をキャンセル
			if (character.id == mst_character_id) {
				RefreshFukidashi ();
				return;
			}

			mst_character_id = character.id;
			mst_navigator_id = character.navi_id;	// セリフセットID.
			asset_bundle_id = character.asset_bundle_id;
			character_name = character.name;

			isClickFukidashi = false;

			RefreshFukidashi ();
			Reset ();

			SetCharacter (def.AssetBundleType.chara_port);
		}

		/// <summary>
		/// 初心者パーティリーダーを設定
		/// </summary>
		public void SetInformationByBeginner ()
		{
			// Same fixed navigator id as the Quest place.
			mst_navigator_id = 10001;
			mst.mst_Navigator navigator = NavigatorDatabase.GetMstNavigator (mst_navigator_id);
			character_name = navigator.name;
			mst_character_id = asset_bundle_id = int.Parse (navigator.image);

			RefreshFukidashi ();
			Reset ();

			SetCharacter (def.AssetBundleType.chara_navi);
		}

		/// <summary>
		/// ナビ情報を初期化
		/// </summary>
		private void Reset ()
		{
			// OnCompleteChara turns both back on after the slide-in ends.
			expander.enabled = false;
			floater.enabled = false;	// anchoredPosition.ySetしているので.

			fukidashiGroup.alpha = 0f;
		}

		private void SetCharacter (def.AssetBundleType abType)
		{
			// A new getter is instantiated under this object for each load; OnCompleteGetAB
			// handles a null result.
			AssetBundleGetter getter = Instantiate (this.assetBundleGetter, transform);
			getter.Setup (abType, asset_bundle_id.ToString (), OnCompleteGetAB);
		}

		private void OnCompleteGetAB (UnityEngine.Object asset)
		{
			// The wait state ends before the null checks, so it is cleared even when the load
			// gives nothing or the portrait is gone.
			if (GameManager.instance.isChangeSceneBusy) {
				GameManager.instance.isChangeSceneBusy = false;
			} else {
				DialogManager.instance.waitDialog.Close ();
			}

			if (asset == null) {
				return;
			}
			if (charaPort == null) {
				return;
			}

			// "as Sprite" yields null if the asset is some other type.
			charaPort.sprite = asset as Sprite;
			charaPort.enabled = true;

			// MoveFrom puts the portrait 500 units left of its Awake x and eases it back to its
			// current position over 0.28 s, then calls OnCompleteChara on this object.
			Hashtable table = iTween.Hash ("x", charaPortX - 500f,	"time", 0.28f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncompletetarget", gameObject, "oncomplete", "OnCompleteChara");
			iTween.MoveFrom (charaPort.gameObject, table);

			// With no text, the fukidashi stays at the alpha of 0 that Reset left.
			if (string.IsNullOrEmpty (message.text)) {
				return;
			}

			// ふきだし.
			table = iTween.Hash ("from", 0f, "to", 1f, "time", 0.32f, "onupdate", "OnUpdateFukidashi");
			// Tweens a value from 0 to 1 over 0.32 s and passes each step to OnUpdateFukidashi,
			// which uses it as the group alpha.
			iTween.ValueTo (gameObject, table);
		}

		private void OnCompleteChara ()
		{
			expander.enabled = true;
			floater.enabled = true;
		}

		private void OnUpdateFukidashi (float value)
		{
			fukidashiGroup.alpha = value;

			if (value == 1f) {
			}
		}

		/// <summary>
		/// 吹き出しセリフをユーザー情報から再更新
		/// </summary>
		private void RefreshFukidashi ()
		{
			mst.mst_NavigatorWords[] navigatorWordList = NavigatorDatabase.GetNavigatorWords (mst_navigator_id, navigatorPlace);
			local.local_navigator_talk[] navigatorTalkList = NavigatorDatabase.GetNavigatorTalk (mst_navigator_id);
			// Holds 100 until the first match, then that match's priority; the break below
			// compares against it.
			int priority = 100;
			def.NavigatorContent[] terms = def.NavigatorData.termsDict [navigatorPlace];

			// 決められた条件に当てはまるデータ.
			List<mst.mst_NavigatorWords> clearWordList = new List<mst.mst_NavigatorWords> ();
			List<int> clearPartyIndexList = new List<int> ();	// 引数のインデックスになる.
			List<string> clearNameList = new List<string> ();	// 引数のダンジョン名.

			for (int i = 0; i < navigatorWordList.Length; i++) {
				mst.mst_NavigatorWords navigatorWords = navigatorWordList [i];

				// ナビの会話の種類がリストに含まれていないデータ.
				if (Array.IndexOf (terms, (def.NavigatorContent)navigatorWords.content) < 0) {
					continue;
				}

				// 検査対象の会話よりも優先順位が大きいデータがリストに入っている場合.
				if (navigatorWords.priority < priority && clearWordList.Count > 0) {
					// For priorities 5, 5, 3 where the first 5 matches: priority becomes 5, the
					// second 5 is still tested, and the 3 ends the scan, so only priority-5 lines
					// compete. While the list is empty, an entry never ends the scan.
					break;
				}

				// Entries at priority 1 or below skip the read-count limit.
				if (navigatorWords.priority > 1) {

					// 読んだ回数条件を満たしていないもの（スキップ）.
					if (IsRecorderCount (navigatorWords, navigatorTalkList)) {
						continue;
					}
				}

				// ナビの会話決められた条件を調べる.
				int partyIndex;			// 帰還したパーティのインデックス、異常のあるパーティのインデックス.
				string dungeonName;		// ダンジョン探検中パーティの派遣先ダンジョンの名前
				// CheckTerms fills partyIndex and dungeonName only for conditions that name a
				// party or a dungeon; otherwise they stay -1 and empty.
				if (CheckTerms (navigatorWords, out partyIndex, out dungeonName)) {

					// The three lists stay parallel, so one index gives a line together with its
					// party index and dungeon name.
					clearWordList.Add (navigatorWords);
					clearPartyIndexList.Add (partyIndex);
					clearNameList.Add (dungeonName);

					priority = navigatorWords.priority;
				}

			}

			//------------------------------------------
			// 全ての会話でヒットしない場合は、フキダシを非表示.
			//------------------------------------------
			if (clearWordList.Count == 0) {

				// テキスト.
				charaName.text = string.Empty;
				message.text = string.Empty;

				fukidashiGroup.alpha = 0f;

				// When no line qualifies, both texts are cleared; OnCompleteGetAB then skips the
				// fade because the message is empty.
				return;
			}

			//------------------------------------------
			// 優先度の高いリストの中からランダムに選ぶ.
			//------------------------------------------
			int index = UnityEngine.Random.Range (0, clearWordList.Count);
			// Random.Range with int bounds excludes the upper bound, so index is always a valid
			// position in the list.
			mst.mst_NavigatorWords word = clearWordList [index];

			// 読んだ時の処理.
			NavigatorDatabase.Talk (word.id, mst_character_id);

			// テキスト.
			charaName.text = character_name;

			message.text = ToReplace (word.words, clearPartyIndexList [index], clearNameList [index]);

			fukidashiGroup.alpha = 1f;
		}

		/// <summary>
		/// 会話の読んだ回数の検査
		/// </summary>
		/// <returns><c>true</c>, if recorder count was ised, <c>false</c> otherwise.</returns>
		/// <param name="mnw">Mnw.</param>
		/// <param name="lnts">Lnts.</param>
		bool IsRecorderCount (mst.mst_NavigatorWords mnw, local.local_navigator_talk[] lnts)
		{
			// A limit of 0 means reads are unlimited, so the entry is never skipped.
			if (mnw.recorder_count == 0) {
				return false;
			}

			for (int i = 0; i < lnts.Length; i++) {
				// 会話idが一致した会話の読んだ回数と基準を確認
				if (lnts [i].id == mnw.id) {
					// Returns true (skip) once the recorded count reaches the limit, e.g. a limit
					// of 3 with 3 reads; an entry with no local record is kept.
					return (lnts [i].recorder_count >= mnw.recorder_count);
				}
			}

			return false;
		}

		public void OnClickFukidashi ()
		{
			// アプリ起動中は喋りません～
			if (GameManager.instance.currentSubScene == "Start") {
				return;
			}

			CreateRandomWords ();

			if (randomWords.Count == 0) {
				return;
			}

			// フキダシをタップしたら、セリフをランダムであて直す.
			randomWordsIndex = ProbabilityHelper.Range (0, randomWords.Count);
			string note = randomWords [randomWordsIndex];
			// Random lines get no party index or dungeon name.
			message.text = ToReplace (note, -1, string.Empty);

			// Replays only when normalized time is exactly 0 or 1, so a tap during playback
			// changes the text without restarting the clip.
			float time = fukidashiAnimation ["Navigator_Fukidashi"].normalizedTime;
			if (time == 0 || time == 1) {
				fukidashiAnimation.Play ();
			}
		}

		void CreateRandomWords ()
		{
			// 一度タップしたらもう読み込まない.
			if (isClickFukidashi) {
				return;
			}

			isClickFukidashi = true;

			randomWords = NavigatorDatabase.GetNavigatorRandomWords (mst_navigator_id, navigatorPlace);
		}

		bool CheckTerms (mst.mst_NavigatorWords mnw, out int partyIndex, out string dungeonName)
		{
			long partyMstID = GameManager.instance.selectPartyID;	// 編成中のパーティーのマスターID.

			// These defaults are returned for every condition that does not set them.
			partyIndex = -1;
			dungeonName = string.Empty;

			// ナビ会話一覧で行われているauto_IDによって何の条件を調べるのかを決めている
			switch ((def.NavigatorContent)mnw.content) {
			case def.NavigatorContent.Normal:
				return true;
			case def.NavigatorContent.ReturnSingle:
			case def.NavigatorContent.ReturnMulti:

				int[] indexs = NavigatorDatabase.GetReturnPartyIndexes ();
				if (indexs.Length == 0) {
					// With no returned parties, both return conditions fail.
					return false;
				}

				// 一つ
				if (mnw.content == (int)def.NavigatorContent.ReturnSingle && indexs.Length == 1) {
					// ReturnSingle needs exactly one returned party and names that party.
					partyIndex = indexs [0];
					return true;
				}

				// 複数
				if (mnw.content == (int)def.NavigatorContent.ReturnMulti && indexs.Length > 1) {
					// ReturnMulti needs two or more returned parties and names none of them.
					return true;
				}

				return false;
			case def.NavigatorContent.AbnormalMember:	// 何かしらの状態異常があるメンバーがいる「パーティ名」に、◯✕を治療してあげて」.
				partyIndex = NavigatorDatabase.GetAbnormalPartyIndex ();
				// A negative index means no party has an abnormal member.
				return (partyIndex >= 0);
			case def.NavigatorContent.Present:
				return notRead > 0;
			case def.NavigatorContent.Comeback:
				// Passes at 30 days or more.
				return GameManager.instance.returnDays >= 30;
			case def.NavigatorContent.Continuation:
				// Continuation falls through to the final return false, as does any content value
				// not listed.
				break;
			case def.NavigatorContent.PartyMember:
				return NavigatorDatabase.IsPartyMember (partyMstID, mnw.target_mst_id);	// パーティに特定のキャラがいる.
			case def.NavigatorContent.NotPartyMemberCharacterStack:
				return NavigatorDatabase.IsNotPartyMemberCharacterStack (partyMstID, mnw.target_mst_id);	// パーティに特定のキャラがいない、かつ自キャラのstackがtarget_keyのキャラ stack以下
			case def.NavigatorContent.NotCharacterStack:
				return NavigatorDatabase.IsNotCharacterStack (mnw.target_mst_id);	// 自キャラのstackがtarget_keyのキャラ stack以下
			case def.NavigatorContent.WordsMe:
				return NavigatorDatabase.IsWordsMe (mnw.target_mst_id, mst_character_id);
			case def.NavigatorContent.WordsOther:
				return NavigatorDatabase.IsWordsOther (mnw.target_mst_id, mst_character_id);
			case def.NavigatorContent.NaviSkill:	// リーダースキル
				return NavigatorDatabase.IsNaviSkill (partyMstID, mnw.target_mst_id);
			case def.NavigatorContent.NotNaviSkill:	// リーダースキルでない
				return !NavigatorDatabase.IsNaviSkill (partyMstID, mnw.target_mst_id);

			case def.NavigatorContent.QuestClear:	// ◯◯クエストをクリアしていたら
				return MenuManager.instance.IsQuestClear;

			case def.NavigatorContent.NaviEquipment:	// 装備中の武器と何かのIDが一致.
				return NavigatorDatabase.IsNaviEquipment (partyMstID, mnw.target_mst_id);
			case def.NavigatorContent.NotStack:	// 「 」が特定のidのstackをしていなかったら
				return !NavigatorDatabase.IsEquipmentStack (mnw.target_mst_id);
			case def.NavigatorContent.NaviNotEquipmentNotStack:	// 「 」が特定のidのstackをしておらず、装備武器が特定の武器でもない.
				return NavigatorDatabase.IsNaviNotEquipmentButStack (partyMstID, mnw.target_mst_id);
			case def.NavigatorContent.NaviNotEquipmentOtherEquipment:	// 「 」が特定のidじゃない武器を装備してる
				return NavigatorDatabase.IsNaviNotEquipmentOtherEquipment (mnw.target_mst_id, partyMstID);
			case def.NavigatorContent.EquipmentTraining:	// isTraining
				return true;	// 武器強化は会話できなくしておく.
			case def.NavigatorContent.EquipmentTrainingMax:	// isTrainingMax
				return true;	// 武器強化は会話できなくしておく.
			case def.NavigatorContent.NaviDeadFlg:	// 装備中の武器と同じキャラが死んでいたら
				return NavigatorDatabase.IsLeaderDeadFlg (partyMstID, mnw.target_mst_id);
			case def.NavigatorContent.NaviLevelLess:	// ナビスキルのつけるキャラの基準レベル <= target_key
				// Negation of NaviLevelMore called with the same arguments.
				return !NavigatorDatabase.IsNaviLevelMore (partyMstID, mnw.target_mst_id);
			case def.NavigatorContent.NaviLevelMore:	// ナビスキルのつけるキャラの基準レベル >= target_key
				return NavigatorDatabase.IsNaviLevelMore (partyMstID, mnw.target_mst_id);
			case def.NavigatorContent.PartyWait:	// パーティが待機

				// 待機中はrestTimeの値が0になっている仕様により、ダンジョン冒険中の場合か判定できない.			
				return NavigatorDatabase.IsPartyStatus (partyMstID, Party.Status.Wait, out dungeonName);
			case def.NavigatorContent.PartyDungeon:	// パーティがダンジョン冒険中

				return NavigatorDatabase.IsPartyStatus (partyMstID, Party.Status.Dungeon, out dungeonName);
			case def.NavigatorContent.PartyReturn:	// パーティが帰還

				return NavigatorDatabase.IsPartyStatus (partyMstID, Party.Status.Return, out dungeonName);
			case def.NavigatorContent.Period:
				return GameManager.instance.IsInPeriod (mnw.Start_datetime, mnw.End_datetime);
			case def.NavigatorContent.FirstLogin:	// ログイン初日
				// Passes only when the two stored datetimes are equal.
				return PlayerPrefsHelper.LastLoginDatetime == PlayerPrefsHelper.CreateAccountDatetime;
			case def.NavigatorContent.Birthday:	// 誕生日
				return NavigatorDatabase.IsBirthday ();
			default:
				break;
			}
			return false;
		}

		/// <summary>
		/// フキダシの文字を置換.
		/// </summary>
		private string ToReplace (string message, int partyIndex = -1, string dungeonName = "")
		{
			DateTime day = DateTime.Today;
			// Month and day are written without padding; the replacements run in the order shown.
			message = message.Replace ("<today>", string.Format ("{0}月{1}日", day.Month, day.Day));
			message = message.Replace ("<username>", MenuManager.instance.GetUserName ());
			message = message.Replace ("<br>", "\n");
			// The tap path passes -1 here unchanged.
			message = message.Replace ("<partyindex>", def.defParty.GetPartyName (partyIndex));
			message = message.Replace ("<dungeonname>", dungeonName);

			return message;
		}

	}
}
