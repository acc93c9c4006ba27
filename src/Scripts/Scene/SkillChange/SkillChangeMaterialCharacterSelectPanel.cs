/*
 * Lists the characters that can serve as the material for the current skill operation, and sends
 * the player on to the next step when one is picked. The shared SkillChangeScene status chooses
 * the subtitle and extra filtering. Add and Mix build an allow-list of character IDs from the
 * player's unit table, and Delete uses the general filters only. Each rebuild destroys the cells,
 * creates new ones for the characters that pass, and sorts them by the saved sort order. Click
 * handlers are added to each cell and removed before each rebuild. The list also rebuilds itself
 * when the player returns from the Status scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


namespace SkillChange
{
	public class SkillChangeMaterialCharacterSelectPanel : MonoBehaviour
	{
		[Header("Inspector")]
		[SerializeField] string[] subTitleStrings;				// 付加スキル、複合スキル、削除スキル
		[SerializeField] SubTitle subTitle;
		[SerializeField] ScrollRect scrollRect;             // キャラクター選択スクロールビュー
		[SerializeField] SortOpenButton sortOpenButton;         // ソートダイアログを開くボタン
		[SerializeField] GameObject notRequiredText;        // 「譲渡可能なキャラクターが居ません。」の文字表示object

		[Header("Panel")]
		[SerializeField] SkillChangeScene skillChangeScene;
		[SerializeField] SkillChangeCharacterSelectPanel characterSelectPanel;
		[SerializeField] SkillChangeSkillSelectPanel skillSelectPanel;
		[SerializeField] SkillChangeDeleteConfirmPanel deleteConfirmPanel;	// 亡魂確認パネル

		[Header("Prefab")]
		[SerializeField] CharacterCellButton characterCellButtonPrefab;
		/// <summary>
		/// Holds the live cells in display order. ExecSort replaces this list with a sorted copy.
		/// </summary>
		private List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>();


		void Start()
		{
			// The sort button reads and writes the same preference keys that ExecSort saves, so a
			// sort chosen here becomes the default for the next rebuild.
			sortOpenButton.Setup(PlayerPrefsHelper.SortCharaSkillDonor, PlayerPrefsHelper.SortCharaSkillDonorOrder, OnCloseSortDialog);

			Refresh();
		}

		private void OnSceneResume(string prevScene)
		{
			// ステータス画面およびデッキ編集画面から戻ってきたときのパターン
			if (prevScene == "Status")
			{
				RefreshLock();
			}
		}


		public void Refresh()
		{
			if (skillChangeScene.status == SkillChangeScene.Status.SelectDelete) {
				subTitle.SetInformation (subTitleStrings[2]);
			} else if (skillChangeScene.status == SkillChangeScene.Status.SelectMix) {
				subTitle.SetInformation (subTitleStrings[1]);
			} else {
				subTitle.SetInformation (subTitleStrings[0]);
			}

			// キャラクター一覧を更新する
			RemoveListners();
			// Handlers are removed before the list is cleared. Once cleared, the old cells could
			// no longer be reached to unsubscribe them.
			characterCellButtons.Clear();
			CreateCharaList();
		}

		// StatusScene への譲渡やトレードの結果をリストに反映させる
		private void RefreshLock()
		{
			// キャラクター一覧を更新する
			RemoveListners();
			characterCellButtons.Clear();
			CreateCharaList();
		}

		void OnEnable()
		{
			// Subscribing only while enabled means a hidden panel does not rebuild when a scene
			// resumes.
			GameManager.instance.OnSceneResume += OnSceneResume;
		}

		void OnDisable()
		{
			GameManager.instance.OnSceneResume -= OnSceneResume;
		}

        private void OnDestroy()
        {
			RemoveListners();
        }

		private void CreateCharaList()
		{
			// The old cells are destroyed here, but they stay in characterCellButtons until the
			// caller clears it. RemoveListners skips the destroyed entries using Unity's null
			// check.
			scrollRect.content.DestroyChildren();

			// パーティメンバーキャラクターのID取得
			Dictionary<long, int> members = PartyDatabase.GetAllPartyMembers ();

			List<common.Character> characters = CharacterDatabase.GetCharacters ();

			// Stays null in Delete mode, which turns off the allow-list filter below.
			List<long> compositeCharacterIdList = null;

			switch (skillChangeScene.status) {
			case SkillChangeScene.Status.SelectAdd:
				compositeCharacterIdList = getEnableAddCharacterList (skillChangeScene.baseCharacterId);
				break;
			case SkillChangeScene.Status.SelectMix:
				compositeCharacterIdList = getEnableCompositeCharacterList (skillChangeScene.baseCharacterId, skillChangeScene.baseSkillId);
				break;
			}

			// Counts only the characters that pass every filter. Zero shows the "no characters"
			// text.
			int charaCounter = 0;

			for (int i = 0; i < characters.Count; i++)
			{
				// 固有IDがベースキャラクターIDと一致するものはスルー
				if (characters[i].id == skillChangeScene.baseCharacterId)
				{
					continue;
				}

				// 状態異常が付いてたらスルー
				if (characters[i].abnormal_condition != common.Character.ABNORMAL_CONDITION_NON)
				{
					continue;
				}

				// 死んでたらスルー
				if (characters[i].dead_flg != 0)
				{
					continue;
				}

				// パーティメンバーはスルー
				if (members.ContainsKey(characters[i].id))
				{
					continue;
				}

				// 付加と昇魂で選択可能キャラ一覧にないものではスルー
				if ( compositeCharacterIdList != null && ! compositeCharacterIdList.Contains(characters[i].id) )
				{
					continue;
				}

				charaCounter++;

				// キャラクターセルを生成する
				CharacterCellButton cellButton =
					scrollRect.content.InstantiateChild<CharacterCellButton>(characterCellButtonPrefab.gameObject);
				characterCellButtons.Add(cellButton);

				cellButton.SetInformation(characters[i], false, -1, characters[i].IsLock);
				// Each click passes the cell's character ID to the handler, which decides the next
				// panel from the status.
				cellButton.OnClickCharacterCell += OnClick_MaterialCharacterSelectButton;
			}

			//----
			// デフォルトソートかけ
			ExecSort(new SortParam(PlayerPrefsHelper.SortCharaSkillDonor, PlayerPrefsHelper.SortCharaSkillDonorOrder));

			// 該当キャラクターが居ない事へ対して表示の切り替え
			notRequiredText.SetActive(charaCounter == 0);
		}

		private void RemoveListners()
		{
			for (int i = 0; i < characterCellButtons.Count; i++)
			{
				CharacterCellButton cellButton = characterCellButtons[i];

				if (!cellButton)
				{
					continue;
				}

				cellButton.OnClickCharacterCell -= OnClick_MaterialCharacterSelectButton;
			}
		}


		// 素材キャラごと選択ボタンハンドル
		public void OnClick_MaterialCharacterSelectButton( long characterId )
		{
			AudioManager.instance.PlayYes ();

			skillChangeScene.SelectMaterialCharacterId (characterId);
			Close ();

			switch ( skillChangeScene.status ) {
			case SkillChangeScene.Status.SelectDelete:
				deleteConfirmPanel.Open ();
				break;
			default:
				skillSelectPanel.Open ();
				break;
			}
		}

		// 素材キャラ選択パネル開く
		public void Open()
		{
			Refresh();
			this.gameObject.SetActive (true);
		}

		public void Close()
		{
			this.gameObject.SetActive (false);
		}


		// ートキャラ事選択に戻る
		public void OnClick_ReturnButon()
		{
			AudioManager.instance.PlayReturn ();

			Close ();
			skillChangeScene.status = SkillChangeScene.Status.SelectBase;
			skillSelectPanel.Open ();
		}

		//=============================
		void OnCloseSortDialog(SortParam sortParam)
		{
			ExecSort(sortParam);
		}

		// ソート実行
		private void ExecSort(SortParam sortParam)
		{
			string sortWord = sortParam.name;
			int sortOrder = sortParam.order;

			// ソート本体
			PlayerPrefsHelper.SortCharaSkillDonor = sortWord;
			PlayerPrefsHelper.SortCharaSkillDonorOrder = sortOrder;

			List<CharacterCellButton> sortedList = new List<CharacterCellButton>();

			// The database returns every character ID in sort order. Cells are matched to these
			// IDs, and IDs with no cell are skipped.
			List<long> idList = new List<long>(CharacterDatabase.GetCharacters(sortWord, sortOrder));

			foreach (long id in idList)
			{
				CharacterCellButton cellButton = SearchCharacterCellButton(id);

				if (cellButton)
				{
					sortedList.Add(cellButton);
				}
			}

			// Cells whose ID is not in the returned order are left out of the new list.
			characterCellButtons.Clear();
			characterCellButtons = sortedList;

			// 経験値キャラであれば経験値はレベル順に表示したいので、
			// ソートするときに UI では逆順に並び替える必要がある
			if (sortWord != "部隊" && sortOrder == 1)
			{
				characterCellButtons.Reverse();
			}

			for (int i = 0; i < characterCellButtons.Count; i++)
			{
				characterCellButtons[i].SetSort(sortWord);
				characterCellButtons[i].transform.SetSiblingIndex(i + 1);
			}
		}

		/// <summary>
		/// A linear search over the cells, so each sort takes cells times IDs steps.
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
		//===========================



		// 付加できるキャラかどうかを判定
		private List<long> getEnableAddCharacterList( long baseCharacterId )
		{
			List<long> addCharacterIdList = new List<long> ();
			List<int> currentSkillList = new List<int>();

			trn.trn_PlayerUnit baseCharacter = CharacterDatabase.GetPlayerUnitData (baseCharacterId);
			currentSkillList.Add ( baseCharacter.skill_1 );
			currentSkillList.Add ( baseCharacter.skill_2 );
			currentSkillList.Add ( baseCharacter.skill_3 );
			currentSkillList.Add ( baseCharacter.skill_4 );
			currentSkillList.Add ( baseCharacter.skill_5 );
			currentSkillList.Add ( baseCharacter.skill_6 );
			currentSkillList.Add ( baseCharacter.skill_7 );
			currentSkillList.Add ( baseCharacter.skill_8 );
			currentSkillList.Add ( baseCharacter.skill_9 );
			currentSkillList.Add ( baseCharacter.skill_10 );

			DataTable table = CharacterDatabase.GetPlayerUnitDataAll ();
			foreach (DataRow row in table.Rows) {
				for (int i = 1; i <= 10; i++) {
					string key = "skill_" + i;
					int skill = int.Parse( row[key].ToString() );

					if ( currentSkillList.Contains (skill) == false ) {
						addCharacterIdList.Add (long.Parse(row["trn_character_stack_id"].ToString()));
						break; // 一部スキルがユーザーのスキルと同じ時はforでスキルをスルー
					}
				}
			}

			return addCharacterIdList;
		}

		// 昇魂できるキャラかどうかを判定
		private List<long> getEnableCompositeCharacterList( long baseCharacterId, int baseSkillId )
		{
			List<long> addCharacterIdList = new List<long> ();
			List<int> currentSkillList = new List<int>();

			trn.trn_PlayerUnit baseCharacter = CharacterDatabase.GetPlayerUnitData (baseCharacterId);
			currentSkillList.Add ( baseCharacter.skill_1 );
			currentSkillList.Add ( baseCharacter.skill_2 );
			currentSkillList.Add ( baseCharacter.skill_3 );
			currentSkillList.Add ( baseCharacter.skill_4 );
			currentSkillList.Add ( baseCharacter.skill_5 );
			currentSkillList.Add ( baseCharacter.skill_6 );
			currentSkillList.Add ( baseCharacter.skill_7 );
			currentSkillList.Add ( baseCharacter.skill_8 );
			currentSkillList.Add ( baseCharacter.skill_9 );
			currentSkillList.Add ( baseCharacter.skill_10 );

			List<mst.mst_CompositeSkill> skillDataList = TempleDatabase.GetCompositeSkillList (baseSkillId);
			List<int> materialSkillList = new List<int> ();
			foreach (mst.mst_CompositeSkill skillData in skillDataList) {

				// キャラクターが既に重複したスキルを覚えてるなら無視
				if (currentSkillList.Contains (skillData.result_skill_id) == true) {
					continue;
				}

				materialSkillList.Add ( skillData.material_skill_id );
			}

			DataTable table = CharacterDatabase.GetPlayerUnitDataAll ();
			foreach (DataRow row in table.Rows) {
				for (int i = 1; i <= 10; i++) {
					string key = "skill_" + i;
					int skill = int.Parse( row[key].ToString() );

					if ( materialSkillList.Contains (skill) == true ) {
						addCharacterIdList.Add (long.Parse(row["trn_character_stack_id"].ToString()));
						break; // 一部スキルがユーザーのスキルと同じ時はforでスキルをスルー
					}
				}
			}

			return addCharacterIdList;
		}
	}
}
