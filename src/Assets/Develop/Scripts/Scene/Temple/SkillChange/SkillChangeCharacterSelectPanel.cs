/*
 * Lists every character so the player can choose the base character for a skill change.
 * CreateCharaList builds one cell per character, marks abnormal, dead and sortie characters as
 * locked, and passes each character's party number; ExecSort then orders the cells by the saved
 * sort settings. Picking a cell stores the id on SkillChangeScene, hides this panel and opens the
 * skill select panel. Coming back from the Status scene rebuilds the list so lock states are
 * current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SkillChange
{
    //志士能力選択パネル
    public class SkillChangeCharacterSelectPanel : MonoBehaviour
    {
        [Header("Inspector")]
        [SerializeField]
        string subTitleString;

        [SerializeField]
        SubTitle subTitle;
        [SerializeField]
        ScrollRect scrollRect;
        [SerializeField]
        SortOpenButton sortOpenButton;

        [Header("Panel"), SerializeField]
        SkillChangeScene skillChangeScene;
        [SerializeField]
        SkillChangeSkillSelectPanel skillSelectPanel;

        [Header("Prefab"), SerializeField]
        CharacterCellButton characterCellButtonPrefab;

        /// <summary>
        /// Cells in display order after ExecSort; RemoveListners walks this list, so it must still
        /// hold the old cells when listeners are detached.
        /// </summary>
        List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>();

        void Start()
        {
            subTitle.SetInformation(subTitleString);

            // The sort button starts from the saved sort key and order, and reports later choices
            // through OnCloseSortDialog.
            sortOpenButton.Setup(PlayerPrefsHelper.SortCharaSkillBase,
                                 PlayerPrefsHelper.SortCharaSkillBaseOrder,
                                 OnCloseSortDialog);

            Refresh();
        }

        // シーンへ帰ってきた時
        private void OnSceneResume(string prevScene)
        {
            // Only a return from the Status scene triggers a rebuild, since lock-related state can
            // change there.
            if (prevScene == "Status")
            {
                RefreshLock();
            }
        }

        public void Refresh()
        {
            // Listeners are detached before Clear, which would otherwise drop the only references
            // to the old cells.
            RemoveListners();

            characterCellButtons.Clear();
            CreateCharaList();
        }

        private void RefreshLock()
        {
            RemoveListners();

            characterCellButtons.Clear();
            CreateCharaList();
        }

        void OnEnable()
        {
            // Subscribed only while enabled, so resume rebuilds happen only while this panel is
            // active; OnDisable removes the handler.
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

        void CreateCharaList()
        {
            // Destroys the previous cells; the button list is already cleared by the callers.
            scrollRect.content.DestroyChildren();

            var partyMembers = PartyDatabase.GetAllPartyMembers();
            var sortieIDs = CharacterDatabase.GetSortieIDs();
            var characters = CharacterDatabase.GetCharacters();

            // No character is skipped here; ineligible ones still appear but get the lock flag.
            for (int i = 0; i < characters.Count; i++)
            {
                // 生成
                CharacterCellButton newCharacterCellButton = scrollRect.content.InstantiateChild<CharacterCellButton>(characterCellButtonPrefab.gameObject);

                // 登録
                characterCellButtons.Add(newCharacterCellButton);

                common.Character character = characters[i];
                // Stays -1 for characters in no party; otherwise takes the party number from the
                // map.
                int partyNumber = -1;
                if (partyMembers.ContainsKey(character.id))
                {
                    partyNumber = partyMembers[character.id];
                }

                // Abnormal, dead or sortie status sets the lock; party membership alone does not.
                bool isLockButton = false;

                // 異常状態
                if (character.IsAbnormal == true)
                {
                    isLockButton = true;
                }

                // 死亡状態
                if (character.dead_flg != 0)
                {
                    isLockButton = true;
                }

                // 出陣中
                if (sortieIDs.Contains(character.id) == true)
                {
                    isLockButton = true;
                }

                // 情報セット
                newCharacterCellButton.SetInformation(character, sortieIDs.Contains(character.id), partyNumber, isLockButton);

                // イベント登録
                newCharacterCellButton.OnClickCharacterCell += OnClick_CharacterSelectButton;
            }

            SortParam sortParam = new SortParam(PlayerPrefsHelper.SortCharaSkillBase,
                                                PlayerPrefsHelper.SortCharaSkillBaseOrder);
            ExecSort(sortParam);
        }

        public void OnClick_CharacterSelectButton(long characterId)
        {
            AudioManager.instance.PlayYes();

            // The id is stored on the scene before switching panels, so the skill select panel can
            // read it.
            skillChangeScene.SelectBaseCharacterid(characterId);

            Close();
            skillSelectPanel.Open();
        }

        public void OnClick_ReturnButton()
        {
            AudioManager.instance.PlayReturn();

            // Leaves this sub scene entirely and returns to Temple.
            GameManager.instance.ChangeSubScene("Temple");
        }

        void RemoveListners()
        {
            for (var i = 0; i < characterCellButtons.Count; i++)
            {
                CharacterCellButton cell = characterCellButtons[i];
                if (cell == null)
                {
                    continue;
                }
                cell.OnClickCharacterCell -= OnClick_CharacterSelectButton;
            }
        }

        public void Open(bool isRefresh=true)
        {
            // With false, the existing cells and their order are kept and the panel is just shown
            // again.
            if (isRefresh)
            {
                Refresh();
            }

            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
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
            PlayerPrefsHelper.SortCharaSkillBase = sortName;
            PlayerPrefsHelper.SortCharaSkillBaseOrder = sortOrder;

            // 指定した順番のリストに作り直す
            List<CharacterCellButton> newCharacterCellButtons = new List<CharacterCellButton>();
            // The database returns ids in sort order; only ids that have a cell are kept.
            List<long> characterIdList = new List<long>(CharacterDatabase.GetCharacters(sortName, sortOrder));
            foreach (long id in characterIdList)
            {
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
