/*
 * Lets the player choose up to five donor characters for a revive treatment of the character held
 * in GameManager.instance.selectBaseCharacter, shows the resulting success rate, and sends the
 * revive request. CreateDonorList rebuilds the cell list from the character database and skips
 * characters that cannot donate. ExecSort then reorders the cells by the saved sort settings. Cell
 * clicks toggle ids in selectCharacters, and RefreshSelected copies that list onto the cell
 * numbers and the revive button. OnClick_EnterButton builds a confirmation dialog,
 * QuestionYesCallback checks coins and posts the request, and ReviveCallback writes the returned
 * changes to the local databases before opening the result stage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using def;

namespace Revive
{
    // 死亡志士選択
    public class ReviveDonorPanel : MonoBehaviour
    {
        /// <summary>
        /// Upper bound on donors; once selectCharacters holds this many ids, OnClickCharaListCell
        /// refuses any further addition.
        /// </summary>
        const int SELECT_MAX = 5;

        [Header("Inspector"),SerializeField]
        SubTitle subTitle;
        [SerializeField]
        ScrollRect scrollRect;

        [SerializeField]
        GameObject nameText;
        [SerializeField]
        Button reviveButton;
        [SerializeField]
        SortOpenButton sortOpenButton;
        [SerializeField]
        GameObject notRequiredText;

        [SerializeField]
        Text perText;

        [Header("Panel"), SerializeField]
        ReviveBasePanel reviveBasePanel;
        [SerializeField]
        ReviveDirectStage directStage;
        [SerializeField]
        UnityEngine.UI.Image directStageFaceIcon;

        [Header("Prefab"), SerializeField]
        CharacterCellButton characterCellButtonPrefab;

        /// <summary>
        /// Treatment target, loaded in OnClick_EnterButton and read afterwards by
        /// QuestionYesCallback for the cost check and the request, and by ReviveCallback for the
        /// result icon.
        /// </summary>
        public common.Character selectCharacter;

        //キャラクターセルリスト
        List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>();

        /// <summary>
        /// Selected donor ids in click order; each id's index here becomes its cell's select
        /// number, and the list is sent unchanged in the revive request.
        /// </summary>
        List<long> selectCharacters = new List<long>();

        void Start()
        {
            subTitle.SetInformation("◆施術　<size=24>ドナーとなる志士を選択してください</size>");

            // The sort button starts from the saved sort key and order, and reports later choices
            // through OnCloseSortDialog.
            sortOpenButton.Setup(PlayerPrefsHelper.SortCharaReviveDonor,
                                 PlayerPrefsHelper.SortCharaReviveDonorOrder,
                                 OnCloseSortDialog);

            Refresh();
        }

        // 表示開く
        public void Open()
        {
            gameObject.SetActive(true);
            // The rate text otherwise changes only on a cell click, so it is reset here because
            // Refresh empties the selection.
            perText.text = "0％";

            Refresh();
        }

        public void Close()
        {
            gameObject.SetActive(false);
            // Listeners must be detached before the list is cleared below; after Clear the cells
            // can no longer be reached to remove OnClickCharaListCell.
            RemoveListners();

            selectCharacters.Clear();
            characterCellButtons.Clear();
        }

        void OnEnable()
        {
            // Subscribed only while enabled, so a resume rebuild happens only when this panel is
            // showing; OnDisable removes the same handler.
            GameManager.instance.OnSceneResume += OnSceneResume;
        }

        void OnDisable()
        {
            GameManager.instance.OnSceneResume -= OnSceneResume;
        }

        void OnDestroy()
        {
            RemoveListners();
        }

        void OnSceneResume(string prevScene)
        {
            // Lock flags can change in the Status scene, so the list is rebuilt while the current
            // selection is kept, unlike Refresh.
            if (prevScene == "Status")
            {
                RefreshLock();
            }
        }

        public void Refresh()
        {
            // Disabled because the selection is emptied next; RefreshSelected enables it again
            // once at least one donor is chosen.
            reviveButton.interactable = false;
            selectCharacters.Clear();
            characterCellButtons.Clear();
            CreateDonorList();
        }

        private void RefreshLock()
        {
            // selectCharacters is left intact so CreateDonorList can drop donors that became
            // locked, and RefreshSelected then puts the numbers back on the new cells.
            characterCellButtons.Clear();
            CreateDonorList();
            RefreshSelected();
        }

        private void RefreshSelected()
        {
            reviveButton.interactable = selectCharacters.Count > 0;
            for (var i = 0; i < characterCellButtons.Count; i++) {
                CharacterCellButton cell = characterCellButtons[i];
                // IndexOf gives -1 for an unselected cell and the 0-based pick order otherwise, so
                // the second donor picked gets 1.
                cell.SetSelectNum(selectCharacters.IndexOf(cell.TrnCharacterStackID));
            }
        }

        void CreateDonorList()
        {
            // Old cell objects are destroyed here; callers clear characterCellButtons first so
            // ExecSort never searches destroyed cells.
            scrollRect.content.DestroyChildren();

            var partyMembers = PartyDatabase.GetAllPartyMembers();
            var sortieIDs = CharacterDatabase.GetSortieIDs();
            var characters = CharacterDatabase.GetCharacters();

            // Counts only cells actually created; when it stays 0 the not-required text is shown
            // instead of an empty list.
            var count = 0;
            for (int i = 0; i < characters.Count; i++)
            {
                common.Character character = characters[i];

                // 通常施設「お好み処」で選択している志士
                if (GameManager.instance.selectBaseCharacter == character.id)
                {
                    // The treatment target is left out so it cannot donate to itself.
                    continue;
                }

                // 死亡状態
                if (character.dead_flg != 0)
                {
                    continue;
                }

                // 異常状態
                if (character.IsAbnormal == true)
                {
                    continue;
                }

                // 出陣中
                if (sortieIDs.Contains(character.id) == true)
                {
                    continue;
                }

                // 部隊
                if (partyMembers.ContainsKey(character.id) == true)
                {
                    // Party members are skipped outright rather than shown locked.
                    continue;
                }

                count++;

                // 生成
                CharacterCellButton newCharacterCellButton = scrollRect.content.InstantiateChild<CharacterCellButton>(characterCellButtonPrefab.gameObject);

                // 登録
                characterCellButtons.Add(newCharacterCellButton);

                // ロック状態の志士は選択外す
                if (selectCharacters.IndexOf(character.id) >= 0 && character.IsLock == true)
                {
                    selectCharacters.Remove(character.id);
                }

                // 情報セット
                newCharacterCellButton.SetInformation(character, sortieIDs.Contains(character.id), -1, character.IsLock);

                // イベント登録
                newCharacterCellButton.OnClickCharacterCell += OnClickCharaListCell;
            }

            // Sorting right after the build makes the list order match the sort button's saved
            // setting.
            SortParam sortParam = new SortParam(PlayerPrefsHelper.SortCharaReviveDonor,
                                                PlayerPrefsHelper.SortCharaReviveDonorOrder);
            ExecSort(sortParam);

            notRequiredText.SetActive(count == 0);
        }

        void OnClickCharaListCell(long trn_character_stack_id)
        {
            AudioManager.instance.PlayYes();

            // A result below 0 means the id is not chosen yet, so it is added unless five are
            // already held; otherwise it is removed. With five chosen, clicking a sixth shows the
            // limit message and returns before RefreshSelected, so nothing changes; removing the
            // second of three shifts the third's number from 2 to 1.
            var selectNum = selectCharacters.IndexOf(trn_character_stack_id);
            if (selectNum < 0)
            {
                if (selectCharacters.Count >= SELECT_MAX)
                {
                    DialogManager.instance.modalDialog.Message("一度に" + SELECT_MAX + "人までしか" + Environment.NewLine + "選択できません", string.Empty);
                    return;
                }
                selectCharacters.Add(trn_character_stack_id);
            }
            else
            {
                selectCharacters.Remove(trn_character_stack_id);
            }
            RefreshSelected();

            // The rate is recomputed from the whole current selection on each click and capped at
            // 100 for display.
            List<common.Character> chrList = new List<common.Character>();
            for (int i=0;i<selectCharacters.Count;i++)
            {
                common.Character chr = CharacterDatabase.GetCharacterData(selectCharacters[i]);

                chrList.Add(chr);
            }

            int per = 0;
            per = getPerRevive(chrList);
            if (per > 100)
            {
                per = 100;
            }
            perText.text = per+"％";
        }

        // 戻るボタン処理
        public void OnClick_ReturnButton()
        {
            AudioManager.instance.PlayReturn();

            Close();
            reviveBasePanel.Open();
        }

        // 決定ボタン処理
        public void OnClick_EnterButton()
        {
            // Reloaded on each press so the name and cost come from the current database state.
            selectCharacter = CharacterDatabase.GetCharacterData(GameManager.instance.selectBaseCharacter);

            string message = "施術を実行します\n\n";
            message += "施術志士 :\n<color=#F50000FF>" + selectCharacter.name + "</color>\n\n";
            message += "ドナー志士 :\n<size=26>";
            List<common.Character> chrList = new List<common.Character>();
            for (int i = 0; i < selectCharacters.Count; i++)
            {
                common.Character chr = CharacterDatabase.GetCharacterData(selectCharacters[i]);
                // Shows the Rarity enum name for the donor's rare value, followed by two
                // full-width spaces.
                message += ((Rarity)chr.rare).ToString() + "\u3000\u3000";
                message += chr.NameAndLevel + "\n";

                chrList.Add(chr);
            }
            message += "</size><color=yellow>※ドナー志士はいなくなります</color>\n\n";

            int per = 0;
            // Same calculation and 100 cap as the click handler, so the dialog and the panel text
            // show the same rate.
            per = getPerRevive(chrList);
            if (per > 100)
            {
                per = 100;
            }

            message += "<color=" + GameSystem.GetCoinHtmlString(def.CoinType.game_coin) + ">";
            // The coin cost depends only on the treatment target, not on which or how many donors
            // are chosen.
            message += "使用 銭貨 : " + selectCharacter.getReviveCost().ToCommaFormat() + " 枚</color>\n";

            message += "成功確率 : " + per + " ％";

            message += "\n\nよろしいですか？";

            DialogManager.instance.modalDialog.Question(message, "施術確認",
                QuestionYesCallback);
        }

        void QuestionYesCallback()
        {
            AudioManager.instance.PlayYes();

            // 所持金が足りているかチェック
            common.Player player = PlayerDatabase.GetPlayerData();
            // Coins are checked again at confirmation; when short, an error is shown and no
            // request is sent.
            if (player.game_coin < selectCharacter.getReviveCost())
            {
                DialogManager.instance.modalDialog.ErrorMessage("銭貨が不足しています");

                return;
            }
            // The waiting dialog stays open until ReviveCallback closes it.
            DialogManager.instance.waitDialog.Connecting();

            var request = new send.send_Revive(selectCharacter.id, selectCharacters);
            HttpManager.instance.Post<send.send_Revive>(URL.TEMPLEABNORMAL_REVIVE, request, ReviveCallback);
        }

        //施術結果
        public void ReviveCallback(string data)
        {
            // Closed first so both the error paths and the success path leave it hidden.
            DialogManager.instance.waitDialog.Close();

            response.response_Revive response;
            // CheckResponse shows its own error through the modal dialog, so this path only
            // returns.
            if (!util.ResponseHelper.CheckResponse<response.response_Revive>(data, out response, DialogManager.instance.modalDialog))
            {
                return;
            }

            // Success is detected by the result key appearing in the raw response text; without it
            // a connection error is shown.
            if (data.IndexOf("\"character_revive_result\"") >= 0)
            {
                // 実際に使われたアイテムのみ反映する
                // 使われた志士を消滅
                if (response.trn_character_stack.update != null)
                {
                    for (int i = 0; i < response.trn_character_stack.update.Length; i++)
                    {
                        // Each write stops at the first failure with a write-error dialog; writes
                        // already done stay applied, later ones are skipped and the result stage
                        // never opens.
                        if (!response.trn_character_stack.update[i].UpdateDatabase())
                        {
                            DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true);
                            return;
                        }
                    }
                }

                if (response.trn_character_stack.delete != null)
                {
                    for (int i = 0; i < response.trn_character_stack.delete.Length; i++)
                    {
                        // Deleting these rows removes the consumed donors from the local character
                        // store.
                        if (!response.trn_character_stack.delete[i].DeleteDatabase())
                        {
                            DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true);
                            return;
                        }
                    }
                }

                // 装備している武装が変わるので、update した時点で反映する
                if (response.trn_weapon_stack.update != null)
                {
                    for (int i = 0; i < response.trn_weapon_stack.update.Length; i++)
                    {
                        if (!response.trn_weapon_stack.update[i].UpdateDatabase())
                        {
                            DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true);
                            return;
                        }
                    }
                }

                // 装備している防具が変わるので、update した時点で反映する
                if (response.trn_guard_stack.update != null)
                {
                    for (int i = 0; i < response.trn_guard_stack.update.Length; i++)
                    {
                        if (!response.trn_guard_stack.update[i].UpdateDatabase())
                        {
                            DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true);
                            return;
                        }
                    }
                }

                // 装備している装飾品が変わるので、update した時点で反映する
                if (response.trn_accessory_stack.update != null)
                {
                    for (int i = 0; i < response.trn_accessory_stack.update.Length; i++)
                    {
                        if (!response.trn_accessory_stack.update[i].UpdateDatabase())
                        {
                            DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true);
                            return;
                        }
                    }
                }

                // 使用された献身情報
                if (TrnManager.Delete<trn.trn_Devotion>(response.trn_devotion.delete) == false)
                {
                    DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true);
                    return;
                }

                // dead_flg arrives as a string; int.Parse throws if it is not numeric, before the
                // result stage opens.
                int deadFlg = int.Parse(response.character_revive_result.dead_flg);

                directStageFaceIcon.sprite = AssetBundleKeeper.GetCharaIcon(selectCharacter);
                directStage.Open(deadFlg);
            }
            else
            {
                DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.ConnectError, true);
            }

        }

        private void RemoveListners()
        {
            for (var i = 0; i < characterCellButtons.Count; i++)
            {
                CharacterCellButton cell = characterCellButtons[i];
                // Unity's overloaded null test also catches cells already destroyed, so they are
                // skipped instead of touched.
                if (cell == null)
                {
                    continue;
                }
                cell.OnClickCharacterCell -= OnClickCharaListCell;
            }
        }

        /// <summary>
        /// One revival master row: an inclusive min to max range and the percentage added when a
        /// value falls inside it.
        /// </summary>
        public class revivalPerData
        {
            public int min;
            public int max;
            public int per;
        }

        /// <summary>
        /// Builds the level, donor-count and rarity tables from the master rows, then adds one
        /// level bonus and one rarity bonus per donor, plus one count bonus for the whole list.
        /// Example: if two donors hit level rows worth 10 and 8 and rarity rows worth 5 each, and a
        /// count of 2 hits a row worth 20, the result is 48.
        /// </summary>
        public int getPerRevive(List<common.Character> chrList)
        {
            int per = 0;
            List<mst.mst_Revival> rivList = TempleDatabase.GetMstRevivalDataList();

            List<revivalPerData> lv_perData = new List<revivalPerData>();
            List<revivalPerData> num_perData = new List<revivalPerData>();
            List<revivalPerData> star_perData = new List<revivalPerData>();

            foreach (mst.mst_Revival riv in rivList)
            {
                revivalPerData data = new revivalPerData();
                data.min = riv.min;
                data.max = riv.max;
                data.per = riv.value;
                // Rows whose type is not 1, 2 or 3 are ignored.
                switch (riv.type)
                {
                    case 1:
                        lv_perData.Add(data);
                        break;
                    case 2:
                        num_perData.Add(data);
                        break;
                    case 3:
                        star_perData.Add(data);
                        break;
                }
            }

            for (int i = 0; i < chrList.Count; i++)
            {
                common.Character character = chrList[i];
                for (int j = 0; j < lv_perData.Count; j++)
                {
                    // Only the first matching row counts because of the break; a level in no range
                    // adds nothing.
                    if (character.level >= lv_perData[j].min && character.level <= lv_perData[j].max)
                    {
                        per += lv_perData[j].per;
                        break;
                    }
                }

                for (int j = 0; j < star_perData.Count; j++)
                {
                    if (character.rare >= star_perData[j].min && character.rare <= star_perData[j].max)
                    {
                        per += star_perData[j].per;
                        break;
                    }
                }
            }

            for (int j = 0; j < num_perData.Count; j++)
            {
                // Uses the donor count, so this bonus is added once, not per donor.
                if (chrList.Count >= num_perData[j].min && chrList.Count <= num_perData[j].max)
                {
                    per += num_perData[j].per;
                    break;
                }
            }

            // Returned unclamped; both callers cap it at 100.
            return per;
        }

        // ソートダイアログ操作時の通知コールバック
        void OnCloseSortDialog(SortParam sortParam)
        {
            ExecSort(sortParam);
        }

        //指定したソート順に並び変える
        void ExecSort(SortParam sortParam)
        {
            string sortName = sortParam.name;
            int sortOrder = sortParam.order;

            // Saving the settings makes later rebuilds and the sort button use the same order.
            PlayerPrefsHelper.SortCharaReviveDonor = sortName;
            PlayerPrefsHelper.SortCharaReviveDonorOrder = sortOrder;

            // 指定した順番のリストに作り直す
            List<CharacterCellButton> newCharacterCellButtons = new List<CharacterCellButton>();
            // The database returns ids in sort order; only ids that have a cell are kept, so
            // skipped characters drop out.
            List<long> characterIdList = new List<long>(CharacterDatabase.GetCharacters(sortName, sortOrder));
            foreach (long id in characterIdList)
            {
                // Linear search over the current cells for every id.
                CharacterCellButton button = SearchCharacterCellButton(id);
                if (button)
                {
                    newCharacterCellButtons.Add(button);
                }
            }

            characterCellButtons.Clear();
            characterCellButtons = newCharacterCellButtons;

            // Order 1 reverses the list, except for the 部隊 sort, which keeps the database order.
            if (sortName != "部隊" && sortOrder == 1)
            {
                characterCellButtons.Reverse();
            }

            for (int i = 0; i < characterCellButtons.Count; i++)
            {
                characterCellButtons[i].SetSort(sortName);
                // Positions start at 1, so child 0 of the content stays ahead of the first cell.
                characterCellButtons[i].transform.SetSiblingIndex(i + 1);
            }
        }

        // 指定したデータを持つボタンを返す
        CharacterCellButton SearchCharacterCellButton(long id)
        {
            for (int i = 0; i < characterCellButtons.Count; i++)
            {
                if (characterCellButtons[i].GetCharacter.id == id)
                {
                    return characterCellButtons[i];
                }
            }

            return null;
        }
    }
}
