/*
 * Shows the outcome of a finished dungeon trip: gold, dungeon name, rank image, contribution
 * points, turns and attack power, drops, and each member's level and exp progress. Open fills
 * every field and then scales the container in. The Next button scales it out, and the completion
 * handler OnCompleteClose advances the beginner hint if due. It then goes to Capture when captured
 * characters exist, or otherwise calls the callback given to Open. isClickLock allows only one
 * close per Open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using common;
using util;
using local;
using response;
using trn;
using def;


namespace MyPage
{
    /// <summary>
    /// 探索結果パネル
    /// </summary>
    public class MyPageResultPanel : MonoBehaviour
    {
        [SerializeField]
        Text textMoney = null;              // 探索で見つけたお金
        [SerializeField]
        Text textDungeonName = null;        // 探索ダンジョンの名前
        [SerializeField]
        Image resultRank = null;            // 結果のランク
        [SerializeField]
        Text textDrop = null;               // アイテムドロップ
        [SerializeField]
        Text textKouken = null;             // 功績ポイント

        [SerializeField]
        ResultCharacter[] resultCharacters = null;      // キャラクターごとの結果

        [SerializeField]
        GameObject container = null;        // コンテナです
        [SerializeField]
        GameObject rankingBadge = null;     // ランキングバッジ

        [SerializeField]
        Text turnText = null;             // ターン数

        [SerializeField]
        Text attackText = null;             // 攻撃力

        [SerializeField]
        Sprite[] resultRankSources = new Sprite[0];         // 結果のランク画像.

        /// <summary>
        /// Copy of the shared close animation hash with completion keys added; built in Start.
        /// </summary>
        Hashtable closeAnimeHash;

        System.Action callback;      //通信終了後のゲームフローのためのコールバック

        /// <summary>
        /// Reset in Open and set by the Next button, so extra clicks cannot start a second close.
        /// </summary>
        bool isClickLock; //クラス内共有のみ


        void Start()
        {
            // The shared hash is cloned so adding the completion keys does not alter
            // GameSystem.CLOSE_ANIME_HASH for other users.
            closeAnimeHash = GameSystem.CLOSE_ANIME_HASH.Clone() as Hashtable;
            closeAnimeHash.Add("oncompletetarget", gameObject);
            closeAnimeHash.Add("oncomplete", "OnCompleteClose");
        }

        #region UI

		/// <summary>
		/// Canvasのメニュー
		/// </summary>
		/// <param name="sceneName">Scene名</param>
		public void ChangeScene(string sceneName)
		{
			GameManager.instance.ChangeScene(sceneName);
		}

        #endregion
        

        /// <summary>
        /// パネルを開きます.
        /// </summary>
        public void Open(dungeon_result dungeonResult, int mst_dungeon_id, System.Action callback)
		{
            this.callback = callback;

            isClickLock = false;

            // A missing gold value is replaced with "0" so int.Parse below does not receive null.
            if (dungeonResult.result_data.sum_gold == null)
            {
                dungeonResult.result_data.sum_gold = "0";
            }
            textMoney.text = GameSystem.GetCoinRichText(CoinType.game_coin, int.Parse(dungeonResult.result_data.sum_gold));

            
            // ここから下はダンジョンの情報を取得する分野です.
            common.Dungeon dungeon = DungeonDatabase.GetDungeon(mst_dungeon_id);

            // If the dungeon is unknown, the name text and ranking badge keep whatever they showed
            // before.
            if(dungeon != null) {
                textDungeonName.text = dungeon.name;
                rankingBadge.SetActive(dungeon.ranking_flg.ToBool());
            }
            
            int rankIndex = 0;
            switch (dungeonResult.result_data.result_rank)
            {
                case "SSS":
                    rankIndex = (int)GameDefine.Rank.ResultSSS;
                    break;
                    
                case "SS":
                    rankIndex = (int)GameDefine.Rank.ResultSS;
                    break;
                    
                case "S":
                    rankIndex = (int)GameDefine.Rank.ResultS;
                    break;
                    
                case "A":
                    rankIndex = (int)GameDefine.Rank.ResultA;
                    break;
                    
                case "B":
                    rankIndex = (int)GameDefine.Rank.ResultB;
                    break;
                    
                default:
                    break;
            }
            // An unrecognised rank string leaves index 0, so resultRankSources must have an entry
            // at 0.
            resultRank.sprite = resultRankSources[rankIndex];
            resultRank.enabled = true;

            textKouken.text = dungeonResult.kouken.get_kouken_point.ToCommaFormat();

            // ターン数と攻撃力を取得する
            int turn, attackPower;
            // If no log summary exists, the turn and attack texts are left as they were.
            if (DungeonDatabase.GetDungeonLogSummary(GameManager.instance.selectPartyID, out turn, out attackPower))
            {
                turnText.text = string.Format("{0}ターン", turn);
                attackText.text = attackPower.ToCommaFormat();
            }
            
            textDrop.text = dungeonResult.drop_item_string;
            if (textDrop.text.Length == 0)
            {
                textDrop.text = "なし";
            }
            local_party_members[] localPartyMembers = PartyDatabase.GetPartyMembers(GameManager.instance.selectPartyID);
            // All seven slots are cleared first, so members missing from the update list stay
            // empty. resultCharacters needs at least seven entries.
            for (int i = 0; i < 7; i++)
            {
                resultCharacters[i].SetEmpty();
            }
            // Maps each level to the exp at which that level starts; it is used below to turn
            // total exp into progress within the level.
            Dictionary<int, int> currentExp = CharacterDatabase.GetCurrentExp(dungeonResult.party_character.update);
            for (int i = 0; i < dungeonResult.party_character.update.Length; i++)
            {
                trn_CharacterStack updateCharacter = dungeonResult.party_character.update[i];
                // The slot is the character's position in the party, matching the member layout.
                int index = PartyMemberIndex(localPartyMembers, updateCharacter.ID);
                ResultCharacter resultChara = resultCharacters[index];
                string levelText = "Lv." + updateCharacter.level;
                bool isLvChange = false;
                if (dungeonResult.result_data.level_up_list != null)
                {
                    foreach (response.level_up_list updateLevel in dungeonResult.result_data.level_up_list)
                    {
                        if (updateLevel == null)
                        {
                            continue;
                        }
                        // Level-up ids arrive as strings, so the numeric id is converted to a
                        // string for the comparison.
                        if (updateLevel.trn_character_stack_id == updateCharacter.ID + "")
                        {
                            isLvChange = true;
                            int before_level = int.Parse(updateLevel.before_level);
                            int current_level = int.Parse(updateLevel.current_level);
                            levelText = "Lv." + before_level + "→<color=#F7E60D>" + current_level + "</color>";
                        }
                    }
                }
                // Progress is (Exp − level start) / (Next_exp − level start). For example, Exp
                // 150, start 100 and Next_exp 200 give 0.5.
                resultChara.SetInfo(updateCharacter.ID, (float)(updateCharacter.Exp - currentExp[updateCharacter.level]) / (float)(updateCharacter.Next_exp - currentExp[updateCharacter.level])
                    , levelText, isLvChange);
            }

            // The container starts at 1% scale and any running tween is stopped before the open
            // tween grows it.
            container.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            iTween.Stop(container);
            iTween.ScaleTo(container, GameSystem.OPEN_ANIME_HASH);
        }

        /// <summary>
        /// 部隊内のインデックスを取得する
        /// </summary>
        /// <param name="lpms"></param>
        /// <param name="trn_character_stack_id"></param>
        /// <returns></returns>
        int PartyMemberIndex(local_party_members[] lpms, long trn_character_stack_id)
        {
            for (int i = 0; i < lpms.Length; i++)
            {
                if (lpms[i].character_stack_id == trn_character_stack_id)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 次へボタンを押すと結果を閉じます.
        /// </summary>
        public void OnClick_NextButton()
        {
            if (isClickLock) {
                return;
            }
            isClickLock = true;

            AudioManager.instance.PlayYes();
            Close();
        }

        /// <summary>結果を閉じます</summary>
        public void Close()
        {
            // Any running tween on the container is stopped first, so the close tween is not
            // fighting the open one.
            iTween.Stop(container);
            iTween.ScaleTo(container, closeAnimeHash);
        }
        
	void OnCompleteClose()
	{
		// && binds tighter than ||. At DungeonEntry or SecondStageEntry with subProgress 2, the
		// hint moves to the next stage, subProgress resets and the Quest menu gets its arrow.
		if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.DungeonEntry
			&& BeginnerHint.subProgress == 2
			|| PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.SecondStageEntry
			&& BeginnerHint.subProgress == 2)
		{
			PlayerPrefsHelper.BeginnerHintProgress++;
			BeginnerHint.subProgress = 0;
			MenuManager.instance.SetAllow("Quest", true);
		}

		// When captured characters are waiting, the Capture scene takes precedence and the
		// callback is not called.
		if (local_capture_characters.GetDatabaseCount() > 0) {
			GameManager.instance.ChangeSubScene("Capture");
			return;
		}

        // コールバックで処理を返す
        if (callback != null) callback();
	}
    }
}
