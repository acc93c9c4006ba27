/*
 * Builds the list of skill slots each time the panel is enabled, so Open always shows the current
 * mode. In Add and Mix modes it shows the material character's skills, and in any other mode it
 * shows the base character's skills. Add mode hides skills the base character already has. Mix
 * mode hides skills that are not a material for a composite recipe of the chosen base skill. Each
 * slot gets a cell button, and a hidden slot is passed with ID 0, so the cell hides itself or acts
 * as an empty slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace SkillChange
{
	public class SkillChangeSkillSelectPanel : MonoBehaviour
	{
		[SerializeField] string[] subTitleStrings;		// ベーススキル、付加スキル、複合スキル
		[SerializeField] SubTitle subTitle;

		[SerializeField] GameObject sceneScript;
		[SerializeField] GameObject characterSelectPanel;
		[SerializeField] GameObject materialSelectPanel;

		[SerializeField] Image charaFace;
		[SerializeField] Text charaName;
		[SerializeField] ScrollRect scrollView;
		[SerializeField] GameObject skillCellButton;		// スキルボタンPrefab


		/// <summary>
		/// Setting an already active panel active does not raise OnEnable again, so the list only
		/// rebuilds after the panel has been hidden.
		/// </summary>
		void OnEnable()
		{
			SkillChangeScene script = sceneScript.GetComponent<SkillChangeScene> ();

			long charaId = 0;								// キャラID
			List<int> excludeList = new List<int>();	// 除外スキルIDリスト
			List<int> compositeList = new List<int> ();	// 複合スキルIDリスト
			List<mst.mst_CompositeSkill> compositeDataList = null;	// 複合スキルデータリスト

			if ( script.status == SkillChangeScene.Status.SelectAdd ) {	// 付加するスキルの時
				subTitle.SetInformation (subTitleStrings [1]);

				charaId = script.materialCharacterId;
				trn.trn_PlayerUnit baseCharacter = CharacterDatabase.GetPlayerUnitData (script.baseCharacterId);
				excludeList.Add (baseCharacter.skill_1);
				excludeList.Add (baseCharacter.skill_2);
				excludeList.Add (baseCharacter.skill_3);
				excludeList.Add (baseCharacter.skill_4);
				excludeList.Add (baseCharacter.skill_5);
				excludeList.Add (baseCharacter.skill_6);
				excludeList.Add (baseCharacter.skill_7);
				excludeList.Add (baseCharacter.skill_8);
				excludeList.Add (baseCharacter.skill_9);
				excludeList.Add (baseCharacter.skill_10);

			} else if ( script.status == SkillChangeScene.Status.SelectMix ) {
				subTitle.SetInformation (subTitleStrings [2]);

				charaId = script.materialCharacterId;

				compositeDataList = TempleDatabase.GetCompositeSkillList (script.baseSkillId);
				// The -1 keeps the list non-empty, so the filter below still runs when no recipes
				// exist and then hides every slot.
				compositeList.Add (-1);	// -1は非表示にする、thisPanelで処理

				foreach (mst.mst_CompositeSkill compositeData in compositeDataList) {
					compositeList.Add ( compositeData.material_skill_id );
				}

			} else {
				subTitle.SetInformation (subTitleStrings [0]);
				charaId = script.baseCharacterId;
			}

			// キャラクター情報
			common.Character character = CharacterDatabase.GetCharacterData (charaId);

			charaFace.sprite = AssetBundleKeeper.GetCharaIcon (character);
			charaName.text = character.name + " Lv." + character.level;

			// 一旦リストを削除する
			scrollView.content.DestroyChildren ();

			// スキル表示処理
			trn.trn_PlayerUnit baseUnit = CharacterDatabase.GetPlayerUnitData (charaId);

			int[] skillIds = new int[]{ 
				baseUnit.skill_1, baseUnit.skill_2, baseUnit.skill_3, baseUnit.skill_4, baseUnit.skill_5,
				baseUnit.skill_6, baseUnit.skill_7, baseUnit.skill_8, baseUnit.skill_9, baseUnit.skill_10
			};

			common.ClassSkill[] skillData = CharacterDatabase.GetClassSkills (charaId);
			int skillCountMax = character.Skill_count_max;
			// Example: a Skill_count_max of 12 is clamped to 10, the number of skill columns.
			if (skillCountMax > skillIds.Length) {
				skillCountMax = skillIds.Length;
			}
			for (int i = 0; i < skillCountMax; i++) {

				GameObject resultObject = Instantiate( skillCellButton ) as GameObject;
				resultObject.transform.SetParent( scrollView.content.transform );
				resultObject.transform.localScale = Vector3.one;
				SkillChangeSkillCellButton cellButton = resultObject.GetComponent<SkillChangeSkillCellButton> ();

				string name = "なし";
				string description = string.Empty;
				int rank = 0;
				int kind = 0;
				int skillId = skillIds [i];
				int resultSkillId = 0;

				// 除外リスト
				if ( excludeList.Contains (skillId) == true ) {
					skillId = 0;
				}

				// 複合スキルリスト
				if (compositeList.Count > 0) {

					if ( compositeList.Contains (skillId) == false ) {
						skillId = 0;
					} else {
						// If several recipes use the same material skill, the last one in the list
						// sets the result.
						foreach (mst.mst_CompositeSkill compositeData in compositeDataList) {
							if (compositeData.material_skill_id == skillId) {
								resultSkillId = compositeData.result_skill_id;
							}
						}
					}
				}

				// スキル情報
				if (skillId != 0) {

					mst.mst_ClassSkill skill = CharacterDatabase.getMstClassSkillData ( skillId );
					if (skill != null) {
						name = skill.name;
						description = skill.effect;
						rank = skill.rank;
						kind = skill.kind;

						// A recipe result takes priority. Otherwise the result comes from the
						// character's class skill entry at the same slot index.
						if ( resultSkillId == 0 ) {
							resultSkillId = skillData [i].result_skill_id;
						}
					}
					else {
						// A skill ID with no master entry keeps the defaults "なし" and rank 0, but
						// the non-zero ID is still passed to the cell.
						Debug.Log ("スキルID: " + skillId + " が見つからないようです");
					}
				}

				cellButton.SetInformation (skillId, rank, kind, name, description, resultSkillId);
			}
		}

		public void Open()
		{
			this.gameObject.SetActive (true);
		}

		public void Close()
		{
			this.gameObject.SetActive (false);
		}

		public void OnClick_ReturnButton()
		{
			AudioManager.instance.PlayReturn ();

			Close ();
			SkillChangeScene script = sceneScript.GetComponent<SkillChangeScene> ();

			// Add and Mix came from the material list, so they go back to it. Base and Delete
			// return to the base character list.
			switch ( script.status ) {
			case SkillChangeScene.Status.SelectAdd:
			case SkillChangeScene.Status.SelectMix:
				// 素材キャラ選択に戻る
				materialSelectPanel.GetComponent<SkillChangeMaterialCharacterSelectPanel>().Open();
				break;
			default:
				// ベースキャラ選択に戻る
				characterSelectPanel.GetComponent<SkillChangeCharacterSelectPanel> ().Open(false);
				break;
			}
		}
	}
}
