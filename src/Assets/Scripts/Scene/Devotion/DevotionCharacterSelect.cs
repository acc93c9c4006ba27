/*
 * Builds the scrollable devotion list with one cell per character from the character database.
 * Each cell gets its party unit number and a lock flag, and the cells are sorted by the saved sort
 * mode and order. Tapping a cell stores the character in GameManager.selectBaseCharacter and hands
 * off to the seed selection panel, which reads that value. Closing the sort dialog re-sorts the
 * existing cells, while returning from the Status scene rebuilds them. Click handlers are
 * unsubscribed before the cell list is cleared or the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using util;
using UnityEngine.UI;

namespace Devotion {
		/// <summary>
		/// 精進
		/// 精進する志士選択
		/// </summary>
		public class DevotionCharacterSelect : MonoBehaviour
		{

				[Header("Inspector")]
				[SerializeField]
				private SubTitle subTitle;
				[SerializeField]
				private ScrollRect scrollRect;
				[SerializeField]
				private SortOpenButton sortOpenButton;

				[Header("Panel")]
				[SerializeField]
				private GameObject StatusPanel;
				[SerializeField]
				private DevotionSeedSelect seedSelectPanel;

				[Header("Prefab")]
				[SerializeField]
				private CharacterCellButton characterCellButtonPrefab;

				/// <summary>
				/// Holds the cells in display order. ExecSort replaces this list with a sorted one,
				/// and RemoveListners walks it to unsubscribe.
				/// </summary>
				private List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>( );

				private void Start ()
				{
						subTitle.SetInformation ("◆精進　<size=24>精進する志士を選択してください</size>");
						// The sort button starts from the saved mode and order and reports the
						// player's choice through OnCloseSortDialog.
						sortOpenButton.Setup (PlayerPrefsHelper.SortCharaDevotion, PlayerPrefsHelper.SortCharaDevotionOrder, OnCloseSortDialog);
						CreateCharaList ();
				}

				/// <summary>
				/// シーン再開時に呼ばれます
				/// </summary>
				/// <param name="prevScene">破棄されたシーン名</param>
				private void OnSceneResume (string prevScene)
				{
						// Only a return from the Status scene rebuilds the list; any other resumed
						// scene leaves the cells as they are.
						if (prevScene == "Status") {
								RefreshLock ();
						}
				}

				public void Refresh ()
				{
						// Handlers are removed before the list is cleared, because once it is
						// cleared the old cells can no longer be reached to unsubscribe them.
						RemoveListners ();
						characterCellButtons.Clear ();
						CreateCharaList ();
				}

				private void RefreshLock ()
				{
						RemoveListners ();
						characterCellButtons.Clear ();
						CreateCharaList ();
				}

				private void OnEnable ()
				{
						//インスタンスが再び構築された時のイベント通知先を登録
						GameManager.instance.OnSceneResume += OnSceneResume;
				}

				private void OnDisable ()
				{
						//インスタンスが再び構築された時のイベント通知先を解除
						GameManager.instance.OnSceneResume -= OnSceneResume;
				}

				void OnDestroy ()
				{
						RemoveListners ();
				}

				public void Open ()
				{
						StatusPanel.SetActive (false);
						gameObject.SetActive (true);
				}

				public void Close ()
				{
						gameObject.SetActive (false);
				}

				/// <summary>
				/// 志士リスト作成
				/// </summary>
				private void CreateCharaList ()
				{
						// Existing children are destroyed first so that a rebuild never leaves
						// stale cells under the content.
						scrollRect.content.DestroyChildren ();
						Dictionary<long, int> partyMembers = PartyDatabase.GetAllPartyMembers ();

						List<long> sortieIDs = CharacterDatabase.GetSortieIDs ();

						List<common.Character> data = CharacterDatabase.GetCharacters ();
						for (int i = 0; i < data.Count; i++) {
								var chara = scrollRect.content.InstantiateChild<CharacterCellButton> (characterCellButtonPrefab.gameObject);
								characterCellButtons.Add (chara);

								var c = data [i];

								// -1 means the character belongs to no party; otherwise this holds
								// the unit number from the party map.
								int selectedUnitNum = -1;
								if (partyMembers.ContainsKey (c.id)) {
										selectedUnitNum = partyMembers [c.id];
								}

								// A cell is locked when any of three checks holds: the character
								// is abnormal, its dead flag is nonzero, or its ID is among the
								// sortie IDs.
								bool isLock = false;
								if (c.IsAbnormal) {
										isLock = true;
								}
								if (c.dead_flg != 0) {
										isLock = true;
								}
								if (sortieIDs.Contains (c.id)) {
										isLock = true;
								}
								chara.SetInformation (c, sortieIDs.Contains (c.id), selectedUnitNum, isLock);
								chara.OnClickCharacterCell += OnClick_DevotionInfoButton;
						}

						// The list is sorted once right after it is built, using the same saved
						// settings the sort button was set up with.
						var sortParam = new SortParam (PlayerPrefsHelper.SortCharaDevotion, PlayerPrefsHelper.SortCharaDevotionOrder);
						ExecSort (sortParam);
				}

				/// <summary>
				/// キャラ詳細ボタン
				/// </summary>
				public void OnClick_DevotionInfoButton (long characterId)
				{
						AudioManager.instance.PlayYes ();
						// The seed selection panel's Open reads this value, so it must be set
						// before that panel opens.
						GameManager.instance.selectBaseCharacter = characterId;

						Close ();
						seedSelectPanel.Open ();
				}

				/// <summary>
				/// コンポーネントからイベントを削除
				/// </summary>
				private void RemoveListners ()
				{
						for (int i = 0; i < characterCellButtons.Count; i++) {
								var cell = characterCellButtons [i];
								if (!cell) {
										continue;
								}
								cell.OnClickCharacterCell -= OnClick_DevotionInfoButton;
						}
				}

				/// <summary>
				/// もどる
				/// </summary>
				public void OnClick_ReturnButton ()
				{
						AudioManager.instance.PlayReturn ();
						ChangeSubScene ("Temple");
				}

				/// <summary>
				/// シーン切り替え
				/// </summary>
				public void ChangeSubScene (string sceneName)
				{
						GameManager.instance.ChangeSubScene (sceneName);
				}

				/// <summary>
				/// 並び替えダイアログが閉じた時
				/// </summary>
				private void OnCloseSortDialog (SortParam sortParam)
				{
						ExecSort (sortParam);
				}

				/// <summary>
				/// 並び替え実行
				/// </summary>
				private void ExecSort (SortParam sortParam)
				{
						var mode = sortParam.name;
						var order = sortParam.order;
						// The chosen mode and order are saved first so that the next build uses
						// them.
						PlayerPrefsHelper.SortCharaDevotion = mode;
						PlayerPrefsHelper.SortCharaDevotionOrder = order;

						var newCharacterCellButtons = new List<CharacterCellButton> ();
						// The database returns IDs in sorted order. Cells whose ID it does not
						// return drop out of the list.
						foreach (long characterID in CharacterDatabase.GetCharacters(mode, order)) {
								CharacterCellButton btn = SearchCharacterCellButton (characterID);
								if (btn) {
										newCharacterCellButtons.Add (btn);
								}
						}
						characterCellButtons.Clear ();
						characterCellButtons = newCharacterCellButtons;

						// Order 1 reverses the list for every mode except the unit mode.
						if (mode != "部隊" && order == 1) {
								characterCellButtons.Reverse ();
						}

						for (int i = 0; i < characterCellButtons.Count; i++) {
								characterCellButtons [i].SetSort (mode);
								// Positions start at 1, so sibling index 0 stays ahead of all
								// cells; for example, three cells get indexes 1, 2 and 3.
								characterCellButtons [i].transform.SetSiblingIndex (i + 1);
						}
				}


				/// <summary>
				/// キャラボタン検索
				/// </summary>
				private CharacterCellButton SearchCharacterCellButton (long id)
				{
						// Searches linearly by character ID and returns null when no cell matches,
						// which ExecSort skips.
						for (int i = 0; i < characterCellButtons.Count; i++) {
								if (characterCellButtons [i].GetCharacter.id == id) {
										return characterCellButtons [i];
								}
						}
						return null;
				}
		}
}
