/*
 * Shows and sends the confirmation step of a skill change. Open reads the character ids, skill ids
 * and status from SkillChangeScene, shows both characters and skills, and works out the success
 * rate and coin cost, storing the cost and base character in fields. OnClick_EnterButton checks
 * coins and posts either a learn or a composite request, and both answers come to
 * SoulLearnCallback. The callback resets the scene status to SelectBase, writes the result through
 * CharacterDatabase.SkillChange and opens the result stage with the status it had before, so Open
 * must run before the enter button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SkillChange
{
    //確認パネル
    public class SkillChangeConfirmPanel : MonoBehaviour
    {
        /// <summary>
        /// Index 0 is the subtitle for SelectAdd and index 1 for SelectMix, so at least two entries
        /// are needed.
        /// </summary>
        [SerializeField]
        string[] subTitleStrings;
        [SerializeField]
        SubTitle subTitle;
        [SerializeField]
        GameObject sceneScript;
        [SerializeField]
        GameObject skillSelectPanel;
        [SerializeField]
        GameObject characterSelectPanel;
        [SerializeField]
        SkillChangeDirectStage DirectStage;


        [SerializeField]
        Button mixButton;
        [SerializeField]
        Button addButton;

        [SerializeField]
        GameObject mixBaseName;
        [SerializeField]
        GameObject addBaseName;
        [SerializeField]
        Text textBaseName;
        [SerializeField]
        Text textMaterialName;
        [SerializeField]
        Image imageBaseCharacter;
        [SerializeField]
        Image imageMaterialCharacter;
        [SerializeField]
        Text textProbability;
        [SerializeField]
        Text textCost;
        [SerializeField]
        Text textBaseSkillName;
        [SerializeField]
        Text textBaseSkillDescription;
        [SerializeField]
        Image imageBaseSkillRankIcon;
        [SerializeField]
        Text textSkillName;
        [SerializeField]
        Text textSkillDescription;
        [SerializeField]
        Image imageSkillRankIcon;

        /// <summary>
        /// Set in Open and compared with the player's coins in OnClick_EnterButton.
        /// </summary>
        int needCost;
        /// <summary>
        /// Base character built in Open; SoulLearnCallback passes it to the result stage.
        /// </summary>
        common.Character character;

        void Start()
        {
        }

        // 表示開く
        public void Open()
        {
            SkillChangeScene skillChangeScene = sceneScript.GetComponent<SkillChangeScene>();
            character = new common.Character(CharacterDatabase.GetStatus(skillChangeScene.baseCharacterId));
            common.Character material = new common.Character(CharacterDatabase.GetStatus(skillChangeScene.materialCharacterId));
            textMaterialName.text = material.name + " Lv." + material.level;
            imageMaterialCharacter.sprite = AssetBundleKeeper.GetCharaIcon(material);

            mst.mst_ClassSkill materialSkill;

            int skillId = 0;
            // The status chooses which skill is shown as gained, the material's own skill when
            // adding or the result skill when mixing, and which button and label pair is visible.
            switch (skillChangeScene.status)
            {
                //合体素材
                case SkillChangeScene.Status.SelectAdd:
                    skillId = skillChangeScene.materialSkillId;
                    subTitle.SetInformation(subTitleStrings[0]);
                    mixButton.gameObject.SetActive(false);
                    mixBaseName.SetActive(false);
                    addButton.gameObject.SetActive(true);
                    addBaseName.SetActive(true);
                    break;
                //合成素材
                case SkillChangeScene.Status.SelectMix:
                    skillId = skillChangeScene.resultSkillId;
                    subTitle.SetInformation(subTitleStrings[1]);
                    mixButton.gameObject.SetActive(true);
                    mixBaseName.SetActive(true);
                    addButton.gameObject.SetActive(false);
                    addBaseName.SetActive(false);
                    break;
            }

            materialSkill = CharacterDatabase.getMstClassSkillData(skillId);

            //スキル
            textSkillName.text = materialSkill.name;
            textSkillDescription.text = materialSkill.effect;
            // Skill ranks start at 1, so rank 1 uses rarityIcons[0].
            imageSkillRankIcon.sprite = skillChangeScene.rarityIcons[materialSkill.rank - 1];

            float per = 0;

            // The cost row type is 4 when a base skill is set and 3 otherwise, and the row is
            // chosen by the material's rarity.
            int type = 3;
            if (skillChangeScene.baseSkillId != 0)
            {
                type = 4;
            }

            //コスト情報
            mst.mst_CostRate costData = TempleDatabase.GetCostData(type, material.rare);

            int bonus = 0;

            switch (skillChangeScene.status)
            {
                //合体素材
                case SkillChangeScene.Status.SelectAdd:
                    //ベーススキル無し
                    textBaseSkillName.text = "なし";
                    textBaseSkillDescription.text = string.Empty;
                    imageBaseSkillRankIcon.gameObject.SetActive(false);

                    mst.mst_SoulLearn soulData = TempleDatabase.GetSoulLearnDataFromRank(materialSkill.rank);
                    //コスト倍率
                    per = (int)(soulData.success_percent * costData.rate * 10f + 0.9f);
                    break;
                //合成素材
                case SkillChangeScene.Status.SelectMix:
                    //ベーススキル
                    mst.mst_ClassSkill baseSkill = CharacterDatabase.getMstClassSkillData(skillChangeScene.baseSkillId);
                    textBaseSkillName.text = baseSkill.name;
                    textBaseSkillDescription.text = baseSkill.effect;
                    imageBaseSkillRankIcon.gameObject.SetActive(true);
                    imageBaseSkillRankIcon.sprite = skillChangeScene.rarityIcons[baseSkill.rank - 1];

                    mst.mst_ClassSkill matSkill = CharacterDatabase.getMstClassSkillData(skillChangeScene.materialSkillId);
                    float sp = TempleDatabase.GetCompositeSkillSuccessPercent(baseSkill.rank, matSkill.rank, materialSkill.rank);
                    per = (int)(sp * costData.rate * 10f + 0.9f);


                    // Only when both characters share a master id is the bonus read from cost row
                    // type 7; a missing row leaves it at 0.
                    if (character.mst_character_id == material.mst_character_id) //同じ志士なら
                    {
                        //同士適正ボーナス
                        mst.mst_CostRate bonusData = TempleDatabase.GetCostData(7, material.rare);
                        if (bonusData != null)
                        {
                            bonus = bonusData.success_percent;
                        }
                    }

                    break;
            }

            // per is a float, so the tenths become one decimal place: 495 gives 49.5, then the
            // bonus is added, the sum is capped at 100, and it shows as 49.5% when there is no
            // bonus.
            per = per / 10 + bonus;
            if (per > 100)
            {
                per = 100;
            }
            textProbability.text = per + "%";
            textCost.text = costData.cost.ToCommaFormat();
            // Kept for the coin check in OnClick_EnterButton.
            needCost = costData.cost;

            gameObject.SetActive(true);

            textBaseName.text = character.name + " Lv." + character.level;
            imageBaseCharacter.sprite = AssetBundleKeeper.GetCharaIcon(character);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
        // 決定ボタン処理
        public void OnClick_EnterButton()
        {

            AudioManager.instance.PlayYes();

            // 所持金が足りているかチェック
            common.Player player = PlayerDatabase.GetPlayerData();
            // When coins are short, an error is shown, the panel stays open and no request is
            // sent.
            if (player.game_coin < needCost)
            {
                DialogManager.instance.modalDialog.ErrorMessage("銭貨が不足しています");

                return;
            }

            DialogManager.instance.waitDialog.Connecting();

            SkillChangeScene skillChangeScene = sceneScript.GetComponent<SkillChangeScene>();

            // 合体リクエスト
            if (skillChangeScene.baseSkillId == 0 && skillChangeScene.materialSkillId != 0)
            {
                util.AnalyticsHelper.SkillLearn(skillChangeScene.materialSkillId);
                send.send_SoulLearn request = new send.send_SoulLearn(skillChangeScene.baseCharacterId, skillChangeScene.materialCharacterId, skillChangeScene.materialSkillId);
                HttpManager.instance.Post<send.send_SoulLearn>(URL.SOUL_LEARN, request, SoulLearnCallback);
            }
            else //合成APIへ
            {
                util.AnalyticsHelper.SkillComposite(skillChangeScene.materialSkillId);
                // The composite id is looked up from the base, material and result skill ids.
                int compId = TempleDatabase.GetCompositeSkillId(skillChangeScene.baseSkillId, skillChangeScene.materialSkillId, skillChangeScene.resultSkillId);
                send.send_SoulComposite request = new send.send_SoulComposite(skillChangeScene.baseCharacterId, skillChangeScene.materialCharacterId, compId);
                HttpManager.instance.Post<send.send_SoulComposite>(URL.SOUL_COMPOSITE, request, SoulLearnCallback);
            }
        }


        //合体結果
        public void SoulLearnCallback(string json)
        {
            DialogManager.instance.waitDialog.Close();

            response.response_SoulLearn response;

            if (!util.ResponseHelper.CheckResponse<response.response_SoulLearn>(json, out response, DialogManager.instance.modalDialog))
            {
                return;
            }

            SkillChangeScene skillChangeScene = sceneScript.GetComponent<SkillChangeScene>();
            // The previous status is kept because it is reset next, and the result stage needs to
            // know whether this was an add or a mix.
            SkillChangeScene.Status status = skillChangeScene.status;
            // Reset before the write, so even after a write failure the scene is back in the
            // SelectBase state.
            skillChangeScene.status = SkillChangeScene.Status.SelectBase;
            if (!CharacterDatabase.SkillChange(response))
            {
                DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true);
                return;
            }


            // The result status arrives as a string and is parsed here; int.Parse throws if it is
            // not numeric.
            DirectStage.Open(character, int.Parse(response.soul_result.status), status, gameObject);
        }

        // 戻るボタン処理
        public void OnClick_ReturnButton()
        {
            AudioManager.instance.PlayReturn();

            Close();
            SkillChangeSkillSelectPanel panel = skillSelectPanel.GetComponent<SkillChangeSkillSelectPanel>();
            panel.Open();
        }
    }
}
