/*
 * Lists the owned characters as cells for choosing one to level-reset, greys out those that do not
 * qualify, and hands the chosen id to the confirm panel. Party and sortie data are read once in
 * Start. CreateCharaList rebuilds cells from fresh character data and applies the saved sort, and
 * ExecSort keeps characterCellButtons in display order. A return from the Status scene after a
 * lock change updates that character's cell and its disabled state.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using common;

namespace LevelReset
{
    public class LevelResetCharacterSelect : MonoBehaviour
    {
        [Header("Inspector")]
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private SortOpenButton sortOpenButton;

        [Header("Panel")]
        [SerializeField] private LevelResetConfirmPanel confirmPanel;
        [SerializeField] private GameObject statusPanel;

        [Header("Prefab")]
        [SerializeField] private CharacterCellButton characterCellButtonPrefab;

        List<Character> characterList;
        /// <summary>
        /// Loaded only in Start; Refresh and CreateCharaList reuse these values as they were then.
        /// </summary>
        Dictionary<long, int> belongParties;
        List<long> sorties;

        List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>();

        private void Start()
        {
            this.sortOpenButton.Setup(
                PlayerPrefsHelper.SortCharaLevelReset,
                PlayerPrefsHelper.SortCharaLevelResetOrder,
                OnCloseSortDialog);

            characterList = CharacterDatabase.GetCharacters();
            belongParties = PartyDatabase.GetAllPartyMembers();
            sorties = CharacterDatabase.GetSortieIDs();

            CreateCharaList();
        }

        /// <summary>
        /// Replaces the list entry and cell data for the character whose lock changed in the Status
        /// scene, then re-evaluates whether it can be picked.
        /// </summary>
        private void OnSceneResume(string prevScene)
        {
            if (prevScene == "Status" && util.MonoSingleton<GameManager>.instance.isChangeLockChara)
            {
                Character chara = CharacterDatabase.GetCharacterData(util.MonoSingleton<GameManager>.instance.selectStatusCharacter);

                int idx = SearchCharacterIndex(util.MonoSingleton<GameManager>.instance.selectStatusCharacter);
                characterList[idx] = chara;

                CharacterCellButton cell = SearchCharacterCellButton(util.MonoSingleton<GameManager>.instance.selectStatusCharacter);
                cell.SetInformation(chara);
                cell.SetDisabled(GetCharacterDisabled(chara));
            }
        }

        /// <summary>
        /// Detaches handlers from the old cells before clearing the list, then rebuilds it; party
        /// and sortie data are not reloaded here.
        /// </summary>
        public void Refresh()
        {
            RemoveListeners();
            characterCellButtons.Clear();
            CreateCharaList();
        }

        private void OnEnable()
        {
            util.MonoSingleton<GameManager>.instance.OnSceneResume += OnSceneResume;
        }

        private void OnDisable()
        {
            util.MonoSingleton<GameManager>.instance.OnSceneResume -= OnSceneResume;
        }

        private void OnDestroy()
        {
            RemoveListeners();
        }

        /// <summary>
        /// Optionally rebuilds the list, then hides the status panel and shows this one.
        /// </summary>
        public void Open(bool isRefresh = false)
        {
            if (isRefresh)
            {
                Refresh();
            }

            statusPanel.SetActive(false);
            this.gameObject.SetActive(true);
        }

        public void Close()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the existing cells and creates one per owned character, passing its sortie
        /// flag, party number (-1 if none) and disabled result, then applies the saved sort.
        /// </summary>
        void CreateCharaList()
        {
            ExtensionTransform.DestroyChildren(scrollRect.content);

            characterList = CharacterDatabase.GetCharacters();

            for (int i = 0; i < characterList.Count; i++)
            {
                CharacterCellButton cell = scrollRect.content.InstantiateChild<CharacterCellButton>(characterCellButtonPrefab.gameObject);
                characterCellButtons.Add(cell);

                Character c = characterList[i];

                int partyNumber = -1;
                if (belongParties.ContainsKey(c.id))
                {
                    partyNumber = belongParties[c.id];
                }

                cell.SetInformation(c, sorties.Contains(c.id), partyNumber, GetCharacterDisabled(c));
                cell.OnClickCharacterCell += OnClickCharacterCell;
            }

            var param = new SortParam(PlayerPrefsHelper.SortCharaLevelReset, PlayerPrefsHelper.SortCharaLevelResetOrder);
            ExecSort(param);
        }

        /// <summary>
        /// Stores the picked id on GameManager.selectBaseCharacter, then closes this list and fills
        /// and opens the confirm panel in that order.
        /// </summary>
        public void OnClickCharacterCell(long characterId)
        {
            util.MonoSingleton<AudioManager>.instance.PlayYes();

            util.MonoSingleton<GameManager>.instance.selectBaseCharacter = characterId;

            Close();
            confirmPanel.SetInforamtion();
            confirmPanel.Open(true);
        }

        void RemoveListeners()
        {
            for (int i = 0; i < characterCellButtons.Count; i++)
            {
                CharacterCellButton cell = characterCellButtons[i];
                // Skips list entries whose objects Unity has already destroyed.
                if (!cell) continue;

                cell.OnClickCharacterCell -= OnClickCharacterCell;
            }
        }

        public void OnClick_ReturnButton()
        {
            util.MonoSingleton<AudioManager>.instance.PlayReturn();
            util.MonoSingleton<GameManager>.instance.ChangeSubScene("Temple");
        }

        void OnCloseSortDialog(SortParam sortParam)
        {
            ExecSort(sortParam);
        }

        /// <summary>
        /// Saves the sort choice and orders cells by the id sequence the database returns, looking
        /// them up in the old field list before swapping in the new one. Order 1 reverses the list
        /// except for the 部隊 sort, and cells take sibling indices from 1 upward.
        /// </summary>
        void ExecSort(SortParam sortParam)
        {
            var sort = sortParam.name;
            var order = sortParam.order;

            PlayerPrefsHelper.SortCharaLevelReset = sort;
            PlayerPrefsHelper.SortCharaLevelResetOrder = order;

            List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>();
            foreach (long cid in CharacterDatabase.GetCharacters(sort, order))
            {
                CharacterCellButton button = SearchCharacterCellButton(cid);
                if (button)
                {
                    characterCellButtons.Add(button);
                }
            }

            this.characterCellButtons.Clear();
            this.characterCellButtons = characterCellButtons;
            if (sort != "部隊" && order == 1)
                this.characterCellButtons.Reverse();

            for (int i = 0; i < this.characterCellButtons.Count; i++)
            {
                this.characterCellButtons[i].SetSort(sort);
                this.characterCellButtons[i].transform.SetSiblingIndex(i + 1);
            }
        }

        /// <summary>
        /// A character cannot be picked when it is below level 70, abnormal, has a nonzero dead
        /// flag, or is on a sortie. A level 69 character is disabled; a level 70 one passing the
        /// other checks is not.
        /// </summary>
        private bool GetCharacterDisabled(Character c)
        {
            if (c.level < 70 || c.IsAbnormal || c.dead_flg != 0 || sorties.Contains(c.id))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Linear search; returns -1 when the id is absent.
        /// </summary>
        private int SearchCharacterIndex(long id)
        {
            for (int i = 0; i < characterList.Count; i++)
            {
                if (characterList[i].id == id)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Linear search over the cells; returns null when none matches.
        /// </summary>
        private CharacterCellButton SearchCharacterCellButton(long id)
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
