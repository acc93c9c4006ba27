/*
 * Lists the characters whose dead_flg is 3 as buttons in a scroll view, sorts them, and hands the
 * chosen one to the donor panel. Refresh and RefreshLock detach the click handlers, rebuild the
 * list with MakeReviveCharacterList and update MenuManager's temple count. ExecSort reorders the
 * existing cells by the ids CharacterDatabase returns for the chosen sort key and saves that key
 * in PlayerPrefsHelper. Clicking a cell stores the character id on GameManager, closes this panel
 * and opens the donor panel. While enabled, the panel also listens for scene resumes and rebuilds
 * after returning from the Status scene.
 */
using common;
using def;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using util;

namespace Revive
{
    /// <summary>
    /// ベースキャラ選択パネル
    /// </summary>
    public class ReviveBasePanel : MonoBehaviour
    {
        #region
        //========================================
        //　インスペクタ用変数
        [Header("Inspector")]
        [SerializeField]
        private SubTitle subTitle;
        [SerializeField]
        private ScrollRect scrollRect;
        [SerializeField]
        private SortOpenButton sortOpenButton;
        [SerializeField]
        private GameObject notRequiredText;

        [Header("Panel")]
        [SerializeField]
        private ReviveDonorPanel donorPanel;

        [Header("Prefab")]
        [SerializeField]
        private CharacterCellButton characterCellButtonPrefab;
        //========================================
        #endregion

        /// <summary>
        /// 施術キャラ選択リスト
        /// </summary>
        private List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>();



        //
        // Use this for initialization
        //
        void Start()
        {
            subTitle.SetInformation("◆施術　<size=24>施術する志士を選択してください</size>");

            //　キャラ並び替え
            sortOpenButton.Setup(PlayerPrefsHelper.SortCharaReviveBase, PlayerPrefsHelper.SortCharaReviveBaseOrder, OnCloseSortDialog);

            Open();
        }



        /// <summary>
        /// 寺院パネルを開く
        /// </summary>
        public void Open()
        {
            gameObject.SetActive(true);
            Refresh();
        }

        /// <summary>
        /// 寺院パネルを閉じる
        /// </summary>
        public void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 画面更新
        /// </summary>
        public void Refresh()
        {
            // Handlers are detached before the list is cleared, because after Clear the old cells
            // can no longer be reached to unsubscribe.
            RemoveListners();
            characterCellButtons.Clear();
            MakeReviveCharacterList();
            // 寺院　全キャラの検査
            MonoSingleton<MenuManager>.instance.UpdateTempleCount();
        }

        void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable means only an enabled panel reacts
            // to scene resumes.
            MonoSingleton<GameManager>.instance.OnSceneResume += OnSceneResume;
        }

        void OnDisable()
        {
            MonoSingleton<GameManager>.instance.OnSceneResume -= OnSceneResume;
        }

        void OnDestroy()
        {
            // The same handler detach runs when the panel is destroyed.
            RemoveListners();
        }

        /// <summary>
        /// シーン復帰
        /// </summary>
        /// <param name="prevScene"></param>
        void OnSceneResume(string prevScene)
        {
            if (prevScene == "Status")
            {
                RefreshLock();
            }
        }

        /// <summary>
        /// ロック状態の更新
        /// </summary>
        void RefreshLock()
        {
            RemoveListners();
            characterCellButtons.Clear();
            MakeReviveCharacterList();
            MonoSingleton<MenuManager>.instance.UpdateTempleCount();
        }

        /// <summary>
        /// 施術先のキャラクター一覧作り
        /// </summary>
        public void MakeReviveCharacterList()
        {
            scrollRect.content.DestroyChildren();

            Dictionary<long, int> partyMembers = PartyDatabase.GetAllPartyMembers();
            List<long> sortieID = CharacterDatabase.GetSortieIDs();

            List<Character> list = CharacterDatabase.GetCharacters();
            int deadCount = 0;

            for (int i = 0; i < list.Count; i++)
            {
                Character character = list[i];
                // Only characters with dead_flg 3 get a cell. deadCount counts them and decides
                // whether the empty-list text is shown.
                if (character.dead_flg != 3)
                {
                    continue;
                }
                deadCount++;

                var cellButton = scrollRect.content.InstantiateChild<CharacterCellButton>(characterCellButtonPrefab.gameObject);
                characterCellButtons.Add(cellButton);

                // 部隊番号
                int partyNo = -1;
                // partyNo stays -1 for a character in no party; otherwise it is the party number
                // the map holds for that character id.
                if (partyMembers.ContainsKey(character.id))
                {
                    partyNo = partyMembers[character.id];
                }

                // The second argument is whether the character's id appears in the sortie id list.
                cellButton.SetInformation(character, sortieID.Contains(character.id), partyNo);
                cellButton.OnClickCharacterCell += OnClick_ReviveCellButton;
            }

            // ●キャラクター情報を更新　抑制する項目
            ExecSort(new SortParam(PlayerPrefsHelper.SortCharaReviveBase, PlayerPrefsHelper.SortCharaReviveBaseOrder));

            // 施術の必要なキャラはいない
            notRequiredText.SetActive(deadCount == 0);
        }

        #region
        //========================================
        //　インスペクタ用関数
        public void OnClick_ReviveCellButton(long characterId)
        {
            MonoSingleton<AudioManager>.instance.PlayYes();

            // The chosen id is stored on GameManager; donorPanel.Open takes no arguments.
            MonoSingleton<GameManager>.instance.selectBaseCharacter = characterId;
            Close();
            donorPanel.Open();
        }
        //========================================
        #endregion

        /// <summary>
        /// ドナー選択パネルを閉じる（キャラクター情報を更新）
        /// </summary>
        public void closeDonorPanel()
        {
            // Rebuilds the cell list and then closes the donor panel; this panel's own active
            // state is not changed here.
            characterCellButtons.Clear();
            MakeReviveCharacterList();
            donorPanel.Close();
        }

        /// <summary>
        /// リスナー削除
        /// </summary>
        private void RemoveListners()
        {
            for (int i = 0; i < characterCellButtons.Count; i++)
            {
                var cellButton = characterCellButtons[i];

                // Unity's implicit bool is false for a destroyed cell, for example one removed by
                // DestroyChildren, so such cells are skipped.
                if (!cellButton)
                {
                    continue;
                }
                cellButton.OnClickCharacterCell -= OnClick_ReviveCellButton;
            }
        }

        /// <summary>
        /// ソートダイアログが閉じた
        /// </summary>
        void OnCloseSortDialog(SortParam sortParam)
        {
            ExecSort(sortParam);
        }

        /// <summary>
        /// ソートする
        /// </summary>
        /// <param name="sortParam"></param>
        private void ExecSort(SortParam sortParam)
        {
            string targetSortType = sortParam.name;
            int targetSortOrder = sortParam.order;

            // The chosen key and order are saved, and MakeReviveCharacterList reads them back when
            // it sorts a rebuilt list.
            PlayerPrefsHelper.SortCharaReviveBase = targetSortType;
            PlayerPrefsHelper.SortCharaReviveBaseOrder = targetSortOrder;

            // ソート順作り
            List<CharacterCellButton> newCharacterCellButtons = new List<CharacterCellButton>();
            // Ids come back in the database's order for the key. An id with no cell in this list
            // makes SearchCharacterCellButton return null and is dropped, so only the listed
            // characters remain.
            foreach (long characterId in CharacterDatabase.GetCharacters(targetSortType, targetSortOrder))
            {
                CharacterCellButton cell = SearchCharacterCellButton(characterId);
                if (cell)
                {
                    newCharacterCellButtons.Add(cell);
                }
            }
            // 再登録
            characterCellButtons.Clear();
            characterCellButtons = newCharacterCellButtons;

            // 並び順が降順のものは逆順にする
            if (targetSortType != "部隊" && targetSortOrder == 1)
            {
                // For any key other than "部隊", order 1 reverses the list: cells ordered A, B, C
                // become C, B, A.
                characterCellButtons.Reverse();
            }

            // 並び替え
            for (int i = 0; i < characterCellButtons.Count; i++)
            {
                // ソートによるプロパティ抑制。対象を他のネームに変更する
                characterCellButtons[i].SetSort(targetSortType);
                // Cell i is placed at sibling index i + 1, so the first cell goes to index 1
                // rather than 0.
                characterCellButtons[i].transform.SetSiblingIndex(i + 1);
            }
        }

        /// <summary>
        /// Linear search by character id, returning null when no cell matches. ExecSort calls it
        /// once per returned id, so sorting costs grow with ids times cells.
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
