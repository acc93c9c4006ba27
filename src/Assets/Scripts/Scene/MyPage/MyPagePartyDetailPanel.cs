/*
 * Shows the detail view of the party whose id is in GameManager.selectPartyID: its number image,
 * member buttons, sortie state, log buttons and a countdown until return. Open refreshes status
 * and members, closes the select panel and plays the in animation. Close only plays the out
 * animation; OnCompleteAnimeOut then reopens the select panel and deactivates this one. While the
 * party is in a dungeon, a coroutine checks the clock every half second and moves the party to
 * Return or Dead status when a deadline passes. Instant return is two server calls, a cost query
 * and then a finish request, linked through dialog callbacks and the shortcutCost field. A member
 * swap made in CharaList is applied when OnSceneResume reports that scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using common;
using response;
using local;
using send;
using trn;
using MyPage;
using util;
using def;

namespace MyPage
{

    /// <summary>
    /// 出陣詳細
    /// </summary>
    public class MyPagePartyDetailPanel : MonoBehaviour
    {
        [Header("Inspector")]
        [SerializeField]
        MyPagePartySelectPanel PartySelectPanel = null;			// 画面全体のスクリプト
        [SerializeField]
        GameObject hiddenGroup = null;							// 隠されるグループ.
        [SerializeField]
        MyPageCharacterButton[] myPageCharacterButtons = null;	// メンバー情報
        [SerializeField]
        MyPagePartyNo myPagePartyNo = null;						// 部隊番号
        [SerializeField]
        MyPageSortieButton comebackButton = null;				// 帰還ボタン
        [SerializeField]
        MyPageSortieButton escapeButton = null;					// 撤退ボタン

        [SerializeField]
        Button sortieButton = null;								// 出陣ボタン
        [SerializeField]
        GameObject sortieIcon = null;							// 出陣中アイコン

        [SerializeField]
        Button oldLogButton = null;								// 直近のログ
        [SerializeField]
        Button latestLogButton = null;							// 最新のログ

        [SerializeField]
        Text comebackTime = null;								// 帰還時間

        [SerializeField]
        MyPageScene myPageScene = null;							// シーンスクリプト
        [SerializeField]
        GameObject allow;

			[SerializeField]
			Animator animator;

        /// <summary>
        /// Deadline checked by the countdown after returnDdate. If it passes first, the party is
        /// marked Dead. It is assigned together with returnDdate in UpdateStatus.
        /// </summary>
        System.DateTime? returnEndDate = null;					// 帰還予定日時
        /// <summary>
        /// Countdown target shown in comebackTime. When it is reached, the party becomes Return.
        /// Null means no countdown is pending.
        /// </summary>
        System.DateTime? returnDdate = null;					// 撤退予定日時

        /// <summary>
        /// Enumerator of the running countdown. It is cleared whenever the countdown ends or is
        /// reset.
        /// </summary>
        IEnumerator routine = null;								// 部隊の時間を計るコルーチン

        //ここから下は確認modal用
        Party.Status partyStatus;
        /// <summary>
        /// Holds two values in turn. It first holds the pre-discount figure used to build the
        /// message, then the amount actually payable, which ComebackYesCallback compares with the
        /// player's RG.
        /// </summary>
        int shortcutCost;//即時帰還のコスト

        /// <summary>
        /// The panel subscribes to scene resume only while it is enabled. A member swap from
        /// CharaList is therefore applied only if the panel is active when that scene returns.
        /// </summary>
        void OnEnable()
        {
            if (MonoSingleton<GameManager>.instance)
            {
                MonoSingleton<GameManager>.instance.OnSceneResume += OnSceneResume;
            }
        }

        /// <summary>
        /// Removes the handler added in OnEnable, so a hidden panel does not react to resumed
        /// scenes.
        /// </summary>
        void OnDisable()
        {
            if (MonoSingleton<GameManager>.instance)
            {
                MonoSingleton<GameManager>.instance.OnSceneResume -= OnSceneResume;
            }
        }

        /// <summary>
        /// 開く
        /// </summary>
        public void Open()
        {
            // The object is activated before UpdateStatus because Unity cannot start the countdown
            // coroutine on an inactive GameObject.
            gameObject.SetActive(true);
            // UpdateStatus sets partyStatus before UpdateParty, which passes that status to every
            // character button.
            UpdateStatus();
            myPageScene.ChangeLeader(true);
            UpdateParty();
            PartySelectPanel.Close();

            hiddenGroup.SetActive(false);

		animator.Play("PartyDetailIn");
            // && binds tighter than ||. The arrow is shown for QuestStart or QuestRetry, but only
            // when subProgress is 2.
            if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart && BeginnerHint.subProgress == 2
                || PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry && BeginnerHint.subProgress == 2)
            {
                allow.SetActive(true);
            }
        }

        /// <summary>
        /// The panel stays active here. Hiding, and reopening the select panel, happen in
        /// OnCompleteAnimeOut.
        /// </summary>
        public void Close()
        {
		        animator.Play("PartyDetailOut");
        }
			/// <summary>
			/// Deactivating this GameObject at the end also stops the countdown coroutine and,
			/// through OnDisable, removes the resume handler.
			/// </summary>
			public void OnCompleteAnimeOut()
			{
			    hiddenGroup.SetActive(true);
			    PartySelectPanel.Open();
			    gameObject.SetActive(false);	
			}



        /// <summary>
        /// シーン移行後に元のシーンへ戻ってきたときの処理
        /// </summary>
        /// <param name="prevScene">前のシーン</param>
        void OnSceneResume(string prevScene)
        {
            // Only a return from CharaList changes data. Returning from Log or any other scene
            // leaves the current display untouched.
            switch (prevScene)
            {
                case "CharaList":
                    ExchangePartyMember();
                    break;

                case "Log":
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// ステータスのアップデート。
        /// </summary>
        void UpdateStatus()
        {
            // 選択している部隊の情報を取得する(部隊ディレクトリからIDを指定して)
            long trn_party_id = GameManager.instance.selectPartyID;
            // The party is read fresh from PartyDatabase on each call, so partyStatus reflects any
            // status the countdown or a server response has written.
            Party myParty = PartyDatabase.GetPartyData(trn_party_id);
            myPagePartyNo.SetInformation(myParty.party_index);
            partyStatus = myParty.status;

            // 出陣しているかどうか.
            bool isSortie = (partyStatus == Party.Status.Dungeon);

            // While in a dungeon, the sortie button is hidden and the in-sortie icon is shown;
            // otherwise the reverse.
            sortieButton.gameObject.SetActive(!isSortie);				//出陣ボタンと出陣中アイコンを入れ替える
            sortieIcon.SetActive(isSortie);

            comebackButton.SetEnabled(isSortie);						//帰還・撤退ボタンの操作の可能不可を設定する.
            escapeButton.SetEnabled(isSortie);

            //帰還時間の表示をクリアする
            comebackTime.text = string.Empty;

            // ここから ログ表示に関して
            int dungeon_log_count = DungeonDatabase.GetDungeonLogCount(trn_party_id);
            //最新ログ
            latestLogButton.interactable = (isSortie ? dungeon_log_count > 1 : dungeon_log_count > 0);
            //直近ログ
            oldLogButton.interactable = (isSortie ? dungeon_log_count > 2 : dungeon_log_count > 1);

            // コルーチン関連の変数を初期化する.
            returnEndDate = null;
            returnDdate = null;
            routine = null;
            // Any countdown started earlier is stopped before a new one may start, so a refresh
            // never leaves two coroutines writing comebackTime.
            StopAllCoroutines();

            // 出陣中の部隊だったら、帰還時間の更新を開始する
            if (isSortie)
            {
                // 出陣中のダンジョンの終了日時
                var dungeonDateData = DungeonDatabase.GetDatabaseEndDate(trn_party_id);
                // If no end-date record exists, the time text stays empty and no countdown runs,
                // although the return and retreat buttons remain enabled.
                if (dungeonDateData != null)
                {
                    returnEndDate = dungeonDateData.EndDate;
                    returnDdate = dungeonDateData.Ddate;
                    routine = updateTimeText();
                    // The coroutine reads returnDdate and returnEndDate from the fields, so they
                    // must be assigned before it starts.
                    StartCoroutine(routine);
                }
            }
        }
        
		/// <summary>
		/// 部隊メンバー交代！(from CharacterList Panel.)
		/// </summary>
		void ExchangePartyMember ()
        {
            // 交代する部隊メンバーの情報をGameManagerから取得する.
            int trn_member_index = GameManager.instance.selectPartyMemberIndex;
            long trn_base_character = GameManager.instance.selectBaseCharacter;
            long trn_material_character = GameManager.instance.selectMaterialCharacter;
                                        
            // materialがない場合は何もしない.
				if (trn_material_character < 0)	{
					// A negative material id means CharaList produced no selection, so the
					// database is not touched.
					return;
				}
			// baseとmaterialが同じ場合は何もしない.
				if (trn_material_character == trn_base_character) {
					return;
				}
			
                // keyとなるPARTY_IDを取得して、UPDATE処理に入る.
				long trn_party_id = GameManager.instance.selectPartyID;

				// The swap is written first. UpdateParty then re-reads the members from the
				// database rather than patching the buttons.
				PartyDatabase.UpdatePartyMember( trn_party_id, trn_member_index, trn_base_character, trn_material_character );
                
           // 部隊情報の更新
                UpdateParty();
                
                // リーダーが変わったら表示を更新する.
                if(trn_member_index == 0) {
                    // Slot 0 is the leader, the same slot UpdateParty checks to enable the sortie
                    // button.
                    myPageScene.ChangeLeader(true);
                }
		}
        
        /// <summary>
        /// 部隊情報
        /// </summary>
        void UpdateParty()
        {
            // リーダーがいるかどうか
            bool isMember = false;
            // Button i shows member i, so myPageCharacterButtons must have at least as many
            // entries as the party has members.
            local_party_members[] members = PartyDatabase.GetPartyMembers(GameManager.instance.selectPartyID);
            for (int member_index = 0; member_index < members.Length ; member_index++) {
			local_party_members member = members[member_index];
                
				myPageCharacterButtons[member_index].SetInformation(member.character_stack_id, member_index,partyStatus);
                //リーダー(index : 0)がいるかどうか
				if (member_index == 0 && member.character_stack_id > 0) {
					// Only slot 0 counts here. A stack id of zero or below in the first slot
					// leaves the sortie button non-interactable.
					isMember = true;
				}
            }
            
            //リーダーがいなければ出陣ボタンを押せないようにする
            sortieButton.interactable = isMember;
        }
        
        /// <summary>
        /// 「変更する」ボタンを押したとき
        /// </summary>
        public void OnClick_CharacterButton()
        {
            AudioManager.instance.PlayYes();
            // CharaList is loaded additively. When GameManager later reports CharaList as the
            // resumed scene, ExchangePartyMember applies the choices it left in GameManager.
            myPageScene.AdditiveSecne("CharaList");
        }
        
        /// <summary>
        /// 「最新報告」ボタンを押したとき
        /// </summary>
        public void OnClick_LastLogButton()
        {
            AudioManager.instance.PlayYes();

            // The order is shifted by one while in a dungeon, matching UpdateStatus. During a
            // sortie the latest button needs more than one log and the old button more than two;
            // otherwise the thresholds are more than zero and more than one. For example, with 2
            // logs in a dungeon, latest opens order 1 and the old button (order 2) stays disabled.
            if (partyStatus == Party.Status.Dungeon) {
                GameManager.instance.selectLogOrder = 1;	//出陣中
            } else {
                GameManager.instance.selectLogOrder = 0;	//出陣中でない
            } myPageScene.AdditiveSecne("Log");
        }
        
        /// <summary>
        /// 「直近報告」ボタンを押した時
        /// </summary>
        public void OnClick_OldLogButton()
        {
            AudioManager.instance.PlayYes();
            if (partyStatus == Party.Status.Dungeon) {
                // The old log is one step past the latest one, so it is 2 during a sortie and 1
                // otherwise.
                GameManager.instance.selectLogOrder = 2;	//出陣中
            } else {
                GameManager.instance.selectLogOrder = 1;	//出陣中でない
            }
            myPageScene.AdditiveSecne("Log");
        }
        
        /// <summary>
        /// 「出陣」ボタンを押した時
        /// </summary>
        public void OnClick_SortieButton()
        {
            // プレイヤー情報の取得
            DataRow playerInfo = PlayerDatabase.GetPlayerInfoData();

            // 志士チェック
            int uniqueCharacterCount = CharacterDatabase.GetStackCount();
            // The caps come from the player row as strings and are parsed on each click. The
            // checks run in order (characters, storage, then party errors), and the first failure
            // shows its dialog and ends the method.
            if (uniqueCharacterCount > int.Parse(playerInfo["max_unique_character_number"].ToString())) {
                AudioManager.instance.PlayYes();
                MonoSingleton<DialogManager>.instance.modalDialog.Message("志士の所持数が上限を超えています\n旅立ちなどで数を減らしてください", "出陣できません");
                return;
            }
            
            // アイテムチェック
            int storageCount = GoodsDatabase.GetStorageCount();
            if (storageCount > int.Parse(playerInfo["max_storage_value"].ToString())) {
                AudioManager.instance.PlayYes();
                MonoSingleton<DialogManager>.instance.modalDialog.Message("アイテムの所持数が上限を超えています\n売却などで数を減らしてください", "出陣できません");
                return;
            }

            // サーバーと同じく出陣できない状態をチェック
            int errorType = PartyDatabase.GetSortieError(GameManager.instance.selectPartyID);
            // Error code 1 (injury) and code 3 (status ailment) both offer Treatment, and code 2
            // offers Revive. Any other value falls through to the actual sortie.
            if (errorType == 1) {
                // 怪我状態有り
                AudioManager.instance.PlayYes();
                MonoSingleton<DialogManager>.instance.modalDialog.Question("部隊内に軽傷または重傷の志士がいます\n\n治療を行いますか？", "出陣できません", OnYesToTreatment);
                return;
            } else if (errorType == 2) {
                // 死亡状態有り
                AudioManager.instance.PlayYes();
                MonoSingleton<DialogManager>.instance.modalDialog.Question("部隊内に重篤の志士がいます\n\n施術を行いますか？", "出陣できません", OnYesToRevive);
                return;
            } else if (errorType == 3) {
                // 状態異常有り
                AudioManager.instance.PlayYes();
                MonoSingleton<DialogManager>.instance.modalDialog.Question("部隊内に状態異常の志士がいます\n\n治療を行いますか？", "出陣できません", OnYesToTreatment);
                return;
            }
            
            // ここから先が出陣できるとき
            myPageScene.OnClick_SortieButton();
        }
        
        /// <summary>
        /// 治療所へ
        /// </summary>
        void OnYesToTreatment()
        {
            AudioManager.instance.PlayYes();
            // Answering yes leaves MyPage for the Treatment sub scene.
            GameManager.instance.ChangeSubScene("Treatment");
        }
        
        /// <summary>
        /// 施術所へ
        /// </summary>
        void OnYesToRevive()
        {
            AudioManager.instance.PlayYes();
            // Answering yes leaves MyPage for the Revive sub scene.
            GameManager.instance.ChangeSubScene("Revive");
        }
        
        /// <summary>
        /// 「帰還」ボタンを押した
        /// </summary>
        public void OnClick_ComebackButton()
        {
            // This first request only asks the server for the price. Nothing is spent until
            // ComebackYesCallback sends the finish request.
            AudioManager.instance.PlayYes();
            MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
            send_DungeonShortcut send = new send_DungeonShortcut();
            MonoSingleton<HttpManager>.instance.Post<send_DungeonShortcut>(
                URL.DUNGEON_SHORTCUT_COST,
                send,
                ShortcutCostCallback
            );
        }

        //帰還ボタン押した時のコールバック
       void ShortcutCostCallback(string json)
        {
            // The wait dialog is closed on every response, before CheckResponse can end the method
            // early.
            MonoSingleton<DialogManager>.instance.waitDialog.Close();
            response_DungeonShortcutCost response;
            if (!ResponseHelper.CheckResponse<response_DungeonShortcutCost>(json, out response, MonoSingleton<DialogManager>.instance.modalDialog, false, true))
            {
                return;
            }
            //割引時間が割り引いた後の時間であるため比較して出力
            if (response.discount == 0) { shortcutCost = response.cost; }//割引してなければ
            else { shortcutCost = DungeonDatabase.GetShortcutCost(GameManager.instance.selectPartyID); }//割引時間が割り引いた後の時間であるため出力

            // 確認メッセージを作成する
            string comebackMessage = "金貨を使用して部隊を即帰還します\n\n";
            // When the two figures match, a single price is shown and the discount line is left
            // out.
            if (shortcutCost == response.cost)
            {
                comebackMessage += "<color='" + GameSystem.GetCoinHtmlString(CoinType.rg) + "'>必要 : 金貨 " + response.cost + " 枚</color>";
            }
            else
            {
                comebackMessage += "<color='" + GameSystem.GetCoinHtmlString(CoinType.rg) + "'>必要 : 金貨 " + shortcutCost + " → " + response.cost + " 枚</color>"
                    + "\n<size=26>携行品【時間】使用により" + response.discount + "％ 割引！</size>";
            }
            comebackMessage += "\n\nよろしいですか？";
            // The field is overwritten here, so the confirm step always checks the payable amount,
            // not the displayed pre-discount figure.
            shortcutCost = response.cost;//所持金貨と比べるのは支払う（割引後の）金額

            MonoSingleton<DialogManager>.instance.modalDialog.Question(
                comebackMessage,
                "即帰還確認",
                ComebackYesCallback
                );
        }

        /// <summary>
        /// 帰還を行う（Yesコールバック）
        /// </summary>
        void ComebackYesCallback()
        {
            AudioManager.instance.PlayYes();
            // RG is read at confirm time. If it is short, the user is offered the purchase scene
            // and no request is sent.
            if (shortcutCost > PlayerDatabase.GetPlayerData().RG)
            { //足りなかったら
                AnalyticsHelper.GoldLack();
                MonoSingleton<DialogManager>.instance.modalDialog.Question(
                    "<color=#e7bd2c>金貨</color>が不足しています\n\n購入しますか？",
                    "金貨不足",
                    ChangePurchaseScene
                    );
                return;
            }

            // The dungeon id is looked up only to report the shortcut to analytics before the
            // request.
            int sortieDungeonID = DungeonDatabase.GetSortieDundeonID(GameManager.instance.selectPartyID);
            AnalyticsHelper.DungeonShortcut(sortieDungeonID);

            MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
            send_DungeonShortcut send = new send_DungeonShortcut();
            MonoSingleton<HttpManager>.instance.Post<send_DungeonShortcut>(
                URL.DUNGEON_SHORTCUT_FINISH,
                send,
                ShortcutFinishCallback
            );
        }

        /// <summary>
        /// 金貨購入画面へ
        /// </summary>
        void ChangePurchaseScene()
        {
            // 購入シーンへ
            AnalyticsHelper.GoldLackPurchase("MyPage");
            GameManager.instance.ChangeSubScene("Purchase");
        }

        /// <summary>
        /// 帰還を完了する
        /// </summary>
        /// <param name="json"></param>
        void ShortcutFinishCallback(string json)
        {
            MonoSingleton<DialogManager>.instance.waitDialog.Close();
            response_DungeonShortcutFinish response;
            if (!ResponseHelper.CheckResponse<response_DungeonShortcutFinish>(json, out response, MonoSingleton<DialogManager>.instance.modalDialog, false, true))
            {
                return;
            }

            // The party is read to find its index, whose scheduled local notification is removed
            // now that the party is back.
            Party myParty = PartyDatabase.GetPartyData(GameManager.instance.selectPartyID);
			NotificationHelper.LocalPushRemove(myParty.party_index);

            // This local reset mirrors the countdown's Return branch. Stopping coroutines keeps
            // the old countdown from later marking the party Dead.
            returnEndDate = null;
            returnDdate = null;
            routine = null;
            partyStatus = Party.Status.Return;
            comebackButton.SetEnabled(false);
            escapeButton.SetEnabled(false);
            StopAllCoroutines();
        
            // Log 0 supplies the dungeon id that ExecPartyReturn needs along with the raw server
            // json.
            local_dungeon_logs localDungeonLog = DungeonDatabase.Get_local_dungeon_logs(GameManager.instance.selectPartyID, 0);
            myPageScene.ExecPartyReturn(json, localDungeonLog.mst_dungeon_id);
            // Close only starts the out animation, so the select panel reappears once it finishes.
            Close ();
        }

        /// <summary>
        /// 「撤退」ボタンを押した
        /// </summary>
        public void OnClick_EscapeButton()
        {
            // Nothing is sent until the user confirms; EscapeYesCallback makes the request.
            AudioManager.instance.PlayYes();
            MonoSingleton<DialogManager>.instance.modalDialog.Question(
                "部隊を撤退させます\n<color=yellow>※出撃による獲得物は全て破棄されます</color>\n\nよろしいですか？",
                "撤退確認",
                EscapeYesCallback
                );
        }

        void EscapeYesCallback()
        {
            AudioManager.instance.PlayYes();
            MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
            send_DungeonGiveup send = new send_DungeonGiveup();
            MonoSingleton<HttpManager>.instance.Post<send_DungeonGiveup>(
                URL.DUNGEON_GIVEUP,
                send,
                DungeonGiveupCallback
            );
        }

        void DungeonGiveupCallback(string json)
        {
            Debug.Log(json);
            MonoSingleton<DialogManager>.instance.waitDialog.Close();
            response_DungeonGiveup response;
            if (!ResponseHelper.CheckResponse<response_DungeonGiveup>(json, out response, MonoSingleton<DialogManager>.instance.modalDialog, false, true))
            {
                return;
            }

            // The server result is written locally first. On failure, a write error is shown and
            // neither the notification nor the display is updated.
            if (!DungeonDatabase.DungeonGiveup(response))
            {
                MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true, null);
                return;
            }

            Party myParty = PartyDatabase.GetPartyData(GameManager.instance.selectPartyID);
			NotificationHelper.LocalPushRemove(myParty.party_index);

            // UpdateStatus re-reads the party, which is no longer in a dungeon, so the sortie
            // button returns and the countdown stops.
            UpdateStatus();
            MonoSingleton<DialogManager>.instance.modalDialog.Message("撤退を実行しました.", string.Empty, OnCloseGiveup);
        }

        /// <summary>
        /// This runs when the retreat message is dismissed and ignores the result value. Every
        /// member button is forced to Wait status.
        /// </summary>
        void OnCloseGiveup(int result)
        {
            for (int i = 0; i < myPageCharacterButtons.Length; i++)
            {
                myPageCharacterButtons[i].SetPartyStatus(Party.Status.Wait);
            }
            myPageScene.ChangeLeader(true);
        }

		public void OnClick_ReturnButton()
		{
            AudioManager.instance.PlayReturn();
            // チュートリアル
            if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart
                || PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry)
            {
                // During the quest tutorial stages, leaving steps the hint back one sub-step and
                // hides the arrow that Open may have shown.
                BeginnerHint.subProgress--;
                allow.SetActive(false);
            }
			Close();
		}

        /// <summary>
        /// 部隊の経過情報を表示
        /// </summary>
        /// <returns></returns>
        IEnumerator updateTimeText()
        {
            if (returnDdate == null)
            {
                // With no return date, the coroutine ends at once and the time text stays empty.
                yield break;
            }

            long trn_party_id = GameManager.instance.selectPartyID;
            // The dungeon name is looked up once and reused on every tick.
            string dungeonName = DungeonDatabase.GetSortieDungeonName(trn_party_id);

            while (true)
            {
                // 表示更新
                if (returnDdate == null) {
                    yield return def.Time.WAIT_FOR_SECOND_0_5;
                }
                // The remaining time is clamped to zero and formatted by TimeSpan. For example,
                // 3725 seconds shows as 01:02:05.
                System.TimeSpan ts = (System.DateTime)returnDdate - GameManager.instance.GetCurrentDateTime();
                int secondsToDdate = (int)ts.TotalSeconds;
                if (secondsToDdate < 0)
                {
                    secondsToDdate = 0;
                }
                comebackTime.text = "" + dungeonName + "から帰還まで\u3000" + System.TimeSpan.FromSeconds(secondsToDdate);
                //帰還中に変更
                if (secondsToDdate == 0) {
                    // At zero, Return status is saved to the database and mirrored locally. The
                    // buttons are disabled and the loop ends.
                    PartyDatabase.UpdateStatus(trn_party_id, (int)Party.Status.Return);
                    partyStatus = Party.Status.Return;
                    returnDdate = null;

                    comebackButton.SetEnabled(false);
                    escapeButton.SetEnabled(false);
                    routine = null;
                    yield break;
                }

                // This is reached only while the return deadline is still ahead. If returnEndDate
                // has already passed, the party is saved as Dead and the time text is cleared.
                ts = (System.DateTime)returnEndDate - GameManager.instance.GetCurrentDateTime();
                int secondsToEndDate = (int)ts.TotalSeconds;
                if (secondsToEndDate <= 0)
                {
                    PartyDatabase.UpdateStatus(trn_party_id, (int)Party.Status.Dead);
                    partyStatus = Party.Status.Dead;
                    returnDdate = null;

                    comebackButton.SetEnabled(false);
                    escapeButton.SetEnabled(false);
                    routine = null;

                    comebackTime.text = string.Empty;	//帰還時間を空欄にする
                    
                    yield break;
                }

                // The display is refreshed twice a second until one of the deadlines ends the
                // loop.
                yield return def.Time.WAIT_FOR_SECOND_0_5;
            }
        }
    }
}
