/*
 * Shows the confirmation step before deleting one of the base character's skills and sends the
 * delete request. Open reads the base character, material character and chosen skill IDs from the
 * shared SkillChangeScene. It fills the panel and keeps the coin cost that the material's rarity
 * calls for. The enter button checks that cost against the player's coins before posting. The
 * response callback updates the local character data and hands the result to
 * SkillChangeDirectStage, which plays the result screen and later hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SkillChange
{
	public class SkillChangeDeleteConfirmPanel : MonoBehaviour
	{
		[SerializeField] string subTitleString;
		[SerializeField] SubTitle subTitle;

		[SerializeField] GameObject sceneScript;
		[SerializeField] GameObject materialCharacterSelectPanel;
		[SerializeField] GameObject characterSelectPanel;
		[SerializeField] SkillChangeDirectStage DirectStage;

		[SerializeField] Text textBaseName;
		[SerializeField] Text textMaterialName;

		[SerializeField] Image imageBaseCharacter;
		[SerializeField] Image imageMaterialCharacter;

		[SerializeField] Text textProbability;
		[SerializeField] Text textCost;

		//------------
		[SerializeField] Text textSkillName;
		[SerializeField] Text textSkillDescription;
		[SerializeField] Image imageSkillRankIcon;

		private int needCost = 0;

		/// <summary>
		/// The base character built in Open. It is kept so the callback can pass the same character
		/// to the result screen.
		/// </summary>
		common.Character character;


		void Start()
		{
		}

		/// <summary>
		/// Must run after the scene has stored baseCharacterId, materialCharacterId and
		/// baseSkillId, because every label here is built from those three IDs.
		/// </summary>
		public void Open()
		{
			subTitle.SetInformation (subTitleString);

			SkillChangeScene script = sceneScript.GetComponent<SkillChangeScene>();

			// キャラクター情報
			character = new common.Character( CharacterDatabase.GetStatus (script.baseCharacterId) );
			textBaseName.text = character.name + " Lv." + character.level;
			imageBaseCharacter.sprite = AssetBundleKeeper.GetCharaIcon (character);

			common.Character materialCharacter = new common.Character(CharacterDatabase.GetStatus (script.materialCharacterId));
			textMaterialName.text = materialCharacter.name + " Lv." + materialCharacter.level;
			imageMaterialCharacter.sprite = AssetBundleKeeper.GetCharaIcon (materialCharacter);


			mst.mst_ClassSkill baseSkill = CharacterDatabase.getMstClassSkillData (script.baseSkillId);
			textSkillName.text = baseSkill.name;
			textSkillDescription.text = baseSkill.effect;
			// The rank appears to be 1-based, so rank 1 picks rarityIcons[0].
			imageSkillRankIcon.sprite = script.rarityIcons [baseSkill.rank-1];

			//--------
			mst.mst_SoulForget data = TempleDatabase.GetSoulForgetDataFromRare (materialCharacter.rare);
			textProbability.text = data.success_percent.ToString() + "%";
			textCost.text = data.game_coin.ToCommaFormat();
			// Kept for OnClick_EnterButton, which compares it with the player's coins without
			// looking the cost up again.
			needCost = data.game_coin;

			gameObject.SetActive(true);
		}

		public void Close()
		{
			this.gameObject.SetActive(false);
		}


		public void OnClick_EnterButton()
		{
			AudioManager.instance.PlayYes ();

			//============
			// 所持金チェック
			common.Player player = PlayerDatabase.GetPlayerData ();
			// An equal balance passes: with 500 coins and a cost of 500, the request is still
			// sent.
			if (player.game_coin < needCost) {

				DialogManager.instance.modalDialog.ErrorMessage ("銭貨が不足しています", string.Empty);
				return;
			}
			//============

			DialogManager.instance.waitDialog.Connecting ();

			// The request carries the same three IDs that Open displayed, read again from the
			// scene at click time.
			SkillChangeScene script = sceneScript.GetComponent<SkillChangeScene>();

			HttpManager.instance.Post<send.send_SoulForget> ( URL.SOUL_FORGET, new send.send_SoulForget ( script.baseCharacterId, script.materialCharacterId, script.baseSkillId ), SoulForgetCallback );
		}

		/// <summary>
		/// The wait dialog is closed first, so it also goes away when the response check fails and
		/// the method returns early.
		/// </summary>
		public void SoulForgetCallback(string json)
		{
			DialogManager.instance.waitDialog.Close ();

			response.response_SoulForget response;
			if ( util.ResponseHelper.CheckResponse<response.response_SoulForget>
				( json, out response, DialogManager.instance.modalDialog ) == false ) return;

			// Only a response text containing a "soul_result" key goes on to update data and show
			// the result. Any other passing response ends here with no further UI change.
			if (json.IndexOf ("\"soul_result\"") >= 0) {
				
				SkillChangeScene script = sceneScript.GetComponent<SkillChangeScene>();
				// The current mode is saved before the reset to SelectBase, so the result screen
				// can still choose the delete wording.
				SkillChangeScene.Status status = script.status;
				script.status = SkillChangeScene.Status.SelectBase;

				if (CharacterDatabase.SkillDelete (response) == false) {
					DialogManager.instance.modalDialog.ErrorMessage (Dialog.ErrorType.WriteError, true);
					return;
				}

				// 結果表示
				DirectStage.Open( character, int.Parse(response.soul_result.status), status, this.gameObject );
			}
		}

		public void OnClick_ReturnButton()
		{
			AudioManager.instance.PlayReturn ();

			Close ();
			// Going back reopens the material list, which rebuilds itself for the current mode.
			materialCharacterSelectPanel.GetComponent<SkillChangeMaterialCharacterSelectPanel> ().Open ();
		}
	}
}
