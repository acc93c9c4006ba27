/*
 * Shows a confirmation panel for resetting the selected base character to level 1 in exchange for
 * contribution points, and carries out the reset. SetInforamtion fills the status texts, bonus
 * texts and growth stars from local databases, and it must run before OnClick_ExecButton, which
 * reads the character it stores. Open shows the panel and, when reached from character select,
 * asks the server how many points the reset would give; OnCompleteGet keeps that count in
 * getKoukenPoint. Confirming posts the reset, OnCompleteReset writes the result locally and
 * updates the stored point total, and AnimationEnd shows the result dialog, whose closing returns
 * to character select.
 */
using UnityEngine;
using UnityEngine.UI;
using util;
using def;
using response;
using send;

namespace LevelReset
{
    public class LevelResetConfirmPanel : MonoBehaviour
    {
        /// <summary>
        /// Indexes into textParams. Level is 0, Hp through Luk are 1 to 8 and Hp_Add through
        /// Luk_Add are 9 to 16, so textParams needs 17 entries; Max (17) only bounds loops.
        /// </summary>
        private enum StatusParameters
        {
            Level, Hp, Str, Vit, Dex, Pie, Agi, Int, Luk, 
            Hp_Add, Str_Add, Vit_Add, Dex_Add, Pie_Add, Agi_Add, Int_Add, Luk_Add, Max
        }

        #region SerializeField

        [Header("Inspectors")]
        [SerializeField] SubTitle subTitle;
        [SerializeField] GameObject status;
        [SerializeField] GameObject statusPanelParameter;
        [SerializeField] GameObject statusPanelGrow;
        /// <summary>
        /// Status texts addressed by StatusParameters values; each base value and its bracketed
        /// bonus value sit 8 entries apart.
        /// </summary>
        [SerializeField] Text[] textParams;
        [SerializeField] Image star;
        [SerializeField] Image star_dark;
        /// <summary>
        /// One container per growth stat, filled with star images in the order str, vit, dex, pie,
        /// agi, int, luk of the growth array built in SetInforamtion.
        /// </summary>
        [SerializeField] GameObject[] statusStarArea;
        [SerializeField] Text nameCharacter;
        [SerializeField] Image imageCharacter;
        [SerializeField] Text getPointText;
        [SerializeField] Text totalPointText;
        [SerializeField] Slider slider;
        [SerializeField] Slider sliderAdd;
        [SerializeField] Text remainingText;
        [SerializeField] Text rewardText;
        [SerializeField] KoukenInfoGroup koukenInfoGroup;

        [Header("Panel")]
        [SerializeField] LevelResetCharacterSelect characterSelect;
        [SerializeField] LevelResetDirectStage directStage;
        [SerializeField] KoukenRewardsDialog koukenRewardsDialog;

        #endregion SerializeField

        /// <summary>
        /// Stays null until SetInforamtion runs; OnClick_ExecButton and OnCompleteReset dereference
        /// it.
        /// </summary>
        private common.Character character = null;
        /// <summary>
        /// Points the server reports for resetting, set in OnCompleteGet and shown by AnimationEnd;
        /// an Open without isFromCharacterSelect leaves the previous value in place.
        /// </summary>
        private int getKoukenPoint;
        
        /// <summary>
        /// Indexed by StatusParameters, so slot 0 (Level) is never set or read; slots 1 to 8 mark
        /// stats that equal their maximum.
        /// </summary>
        private bool[] isMaxStatus = new bool[9];

        // Use this for initialization
        private void Start()
        {
        }

        public void SetInforamtion()
        {
            //【Inspectron】Parameter
            character = new common.Character(CharacterDatabase.GetStatus(GameManager.instance.selectBaseCharacter));

            imageCharacter.sprite = AssetBundleKeeper.GetCharaIcon(character);
            nameCharacter.text = character.name;
            SetTextParams((int)StatusParameters.Level, character.level);
            SetTextParams((int)StatusParameters.Hp, character.hp);
            SetTextParams((int)StatusParameters.Str, character.str);
            SetTextParams((int)StatusParameters.Vit, character.vit);
            SetTextParams((int)StatusParameters.Dex, character.dex);
            SetTextParams((int)StatusParameters.Pie, character.pie);
            SetTextParams((int)StatusParameters.Agi, character.agi);
            SetTextParams((int)StatusParameters.Int, character.@int);
            SetTextParams((int)StatusParameters.Luk, character.luk);

            trn.trn_Devotion data = TempleDatabase.GetDevotionData(character.id);
            // Hides every bonus text first, so that SetAddTextParams shows only those with a
            // positive value.
            for (int i = (int)StatusParameters.Hp_Add; i < (int)StatusParameters.Max; i++)
            {
                textParams[i].gameObject.SetActive(false);
            }
            SetAddTextParams((int)StatusParameters.Hp_Add, data.hp);
            SetAddTextParams((int)StatusParameters.Str_Add, data.str);
            SetAddTextParams((int)StatusParameters.Vit_Add, data.vit);
            SetAddTextParams((int)StatusParameters.Dex_Add, data.dex);
            SetAddTextParams((int)StatusParameters.Pie_Add, data.pie);
            SetAddTextParams((int)StatusParameters.Agi_Add, data.agi);
            SetAddTextParams((int)StatusParameters.Int_Add, data.@int);
            SetAddTextParams((int)StatusParameters.Luk_Add, data.luk);

            for (int i = 1; i <= 8; i++)
            {
                isMaxStatus[i] = false;
            }
            isMaxStatus[(int)StatusParameters.Hp] = character.hp == character.max_hp;
            isMaxStatus[(int)StatusParameters.Str] = character.str == character.max_str;
            isMaxStatus[(int)StatusParameters.Vit] = character.vit == character.max_vit;
            isMaxStatus[(int)StatusParameters.Dex] = character.dex == character.max_dex;
            isMaxStatus[(int)StatusParameters.Pie] = character.pie == character.max_pie;
            isMaxStatus[(int)StatusParameters.Agi] = character.agi == character.max_agi;
            isMaxStatus[(int)StatusParameters.Int] = character.@int == character.max_int;
            isMaxStatus[(int)StatusParameters.Luk] = character.luk == character.max_luk;
            // Runs after SetTextParams and SetAddTextParams, so the maximum color overrides both
            // the normal color and the bonus color on a base stat.
            for (int i = 1; i <= 8; i++)
            {
                if (isMaxStatus[i])
                    textParams[i].color = GameSystem.COLOR_PARAM_MAX;
            }

            // 【ステータス】成長率
            int[] growth = new int[7]{
			    character.str_growth,
			    character.vit_growth,
			    character.dex_growth,
			    character.pie_growth,
			    character.agi_growth,
			    character.int_growth,
			    character.luk_growth
		    };
            // A growth value g lights each star where j <= g: g = 2 gives three bright and two
            // dark stars, g of 4 or more gives five bright, and a negative g gives five dark.
            for (int i = 0; i < statusStarArea.Length; i++)
            {
                // Removes stars from any earlier call so repeated SetInforamtion calls do not
                // stack images.
                statusStarArea[i].transform.DestroyChildren();
                for (int j = 0; j < 5; j++)
                {
                    if (j <= growth[i])
                    {
                        Image image = Instantiate(star);
                        image.gameObject.SetActive(true);
                        // Passing false keeps the prefab's local layout instead of preserving its
                        // world position under the new parent.
                        image.transform.SetParent(statusStarArea[i].transform, false);
                    }
                    else
                    {
                        Image image = Instantiate(star_dark);
                        image.gameObject.SetActive(true);
                        image.transform.SetParent(statusStarArea[i].transform, false);
                    }
                }
            }
        }

        private void SetTextParams(int type, int value)
        {
            // Resets the color on every call so colors from a previously shown character do not
            // carry over.
            textParams[type].color = GameSystem.COLOR_PARAM_NORMAL;
            textParams[type].text = value.ToString();
        }

        private void SetAddTextParams(int type, int value)
        {
            // Subtracting Luk (8) maps a bonus index to its base stat: Hp_Add 9 minus 8 gives Hp
            // 1, and Luk_Add 16 gives Luk 8.
            const int base_type = (int)StatusParameters.Luk;
            bool isViewActive = value > 0;
            textParams[type].gameObject.SetActive(isViewActive);
            if (isViewActive == true)
            {
                textParams[type - base_type].color = GameSystem.COLOR_PARAM_ADD;
            }
            // The bracketed text is written even for zero or negative values, but the object stays
            // hidden in that case.
            textParams[type].text = "(" + value.ToString() + ")";
        }


        public void Open(bool isFromCharacterSelect = false)
        {
            gameObject.SetActive(true);
            status.SetActive(true);

            // Without the flag the panel is only shown again and no point request is made.
            if (isFromCharacterSelect == false)
                return;

            // Cleared so a count from an earlier character is not shown while the request is
            // pending.
            getPointText.text = string.Empty;

            DialogManager.instance.waitDialog.Connecting();
            send_LevelReset send = new send_LevelReset(GameManager.instance.selectBaseCharacter);
            HttpManager.instance.Post(URL.LEVELRESET_GET, send, OnCompleteGet);
        }

        private void OnCompleteGet(string json)
        {
            UnityEngine.Debug.Log(json);
            DialogManager.instance.waitDialog.Close();

            response_LevelResetGet rsp;
            // On failure, the error dialog's close handler sends the user back to character select
            // instead of leaving this panel open.
            if (ResponseHelper.CheckResponse(json, out rsp, DialogManager.instance.modalDialog, false, true, OnCloseErrorDialog) == false)
                return;

            getKoukenPoint = rsp.kouken_point;
            getPointText.text = getKoukenPoint.ToCommaFormat();
            koukenInfoGroup.SetInformation(getKoukenPoint);
        }

        /// <summary>
        /// Leaves the panel when the point request fails and returns to character select.
        /// </summary>
        private void OnCloseErrorDialog(int n)
        {
            Close();
            characterSelect.Open();
        }

        /// <summary>
        /// Computes progress toward the next contribution reward. The base bar shows the current
        /// points within the span from the previous threshold to the next one, and the add bar also
        /// counts getKoukenPoint. Example: before 1000, next 2000, points 1500 and a gain of 800
        /// give 0.5 and 1.3, and the second is clamped to 1.
        /// </summary>
        private void RefreshKouken()
        {
            common.KoukenPointBase koukenPointBase = GameManager.instance.koukenPointBase;
            int currentIndex = koukenPointBase.ResentRewardIndex;
            int point = koukenPointBase.KoukenPoint;
            int currentNext = koukenPointBase.GetNextKoukenPoint(currentIndex);
            int currentBefore = koukenPointBase.GetBeforeKoukenPoint(currentIndex);
            float currentRate = 1f;
            // A negative ResentRewardIndex is treated as every reward reached: the base bar stays
            // full, the add bar stays empty and the completed text is shown.
            if (currentIndex >= 0)
            {
                currentRate = 1f * (point - currentBefore) / (currentNext - currentBefore);
            }
            if (currentRate > 1f)
                currentRate = 1f;

            float currentAddRate = 0f;
            if (currentIndex >= 0)
            {
                currentAddRate = 1f * (point + getKoukenPoint - currentBefore) / (currentNext - currentBefore);
            }
            if (currentAddRate > 1f)
                currentAddRate = 1f;

            int remainPoint = currentNext - point;
            string reward = koukenPointBase.GetReward(currentIndex);

            totalPointText.text = string.Format("{0} ポイント", point.ToCommaFormat());
            slider.value = currentRate;
            sliderAdd.value = currentAddRate;

            if (currentIndex >= 0)
            {
                remainingText.text = string.Format("あと {0} ポイントで", remainPoint.ToCommaFormat());
                rewardText.text = string.Format("{0} 獲得！", reward);
            }
            else
            {
                remainingText.text = string.Empty;
                rewardText.text = "全達成済！";
            }
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        #region Button

        public void OnClick_ExecButton()
        {
            AudioManager.instance.PlayYes();
            // The extra line is inserted only while Skill_count_max is below 10.
            string message =
                string.Format("志士を寄進させます\n\n" +
                    "<color=yellow>寄進させた志士はLv.1に戻ります</color>\n" +
                    "(精進による能力値は引き継がれます)\n\n" +
                    "{0}" +
                    "よろしいですか？", character.Skill_count_max < 10 ? "スキル枠がひとつ増えます\n\n" : string.Empty);

            // Nothing is sent until the user accepts; acceptance goes to QuestionYesCallback.
            DialogManager.instance.modalDialog.Question(message, "寄進確認", QuestionYesCallback);
        }

        private void QuestionYesCallback()
        {
            AudioManager.instance.PlayYes();
            DialogManager.instance.waitDialog.Connecting();
            send_LevelReset send = new send_LevelReset(GameManager.instance.selectBaseCharacter);
            HttpManager.instance.Post(URL.LEVELRESET_RESET, send, OnCompleteReset);
        }

        /// <summary>
        /// Local character data is written before the point total changes. If that write fails, the
        /// error is shown and neither the total nor analytics are touched. Otherwise the total is
        /// replaced with the server's value, not incremented.
        /// </summary>
        private void OnCompleteReset(string json)
        {
            DialogManager.instance.waitDialog.Close();

            response_LevelResetReset rsp;
            if (ResponseHelper.CheckResponse(json, out rsp, DialogManager.instance.modalDialog) == false)
                return;

            //【処理】キャラクターデータの書き込み
            if (!TempleDatabase.LevelReset(rsp))
            {
                DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
                return;
            }

            //【処理】貢献ポイントの書き込み
            GameManager.instance.koukenPointBase.KoukenPoint = rsp.kouken_point;

            // Level and experience are read from the character object built in SetInforamtion.
            AnalyticsHelper.LevelReset(character.level, character.exp);

            // The result dialog is shown directly here; LevelResetDirectStage also calls
            // AnimationEnd when its animation is closed or skipped.
            AnimationEnd();
        }

        /// <summary>
        /// Shows the points from the earlier get request next to the updated total; closing the
        /// dialog returns to character select.
        /// </summary>
        public void AnimationEnd()
        {
            //【Dialog】表示
            string message = string.Format("{0}ポイントを獲得しました\n\n貢献ポイント: {1}",
                getKoukenPoint.ToCommaFormat(), GameManager.instance.koukenPointBase.KoukenPoint.ToCommaFormat());
            DialogManager.instance.modalDialog.Message(message, "寄進完了", OnCloseResultDialog);
        }

        /// <summary>
        /// Passes true to character select, unlike the error and return paths, which call Open with
        /// no argument.
        /// </summary>
        private void OnCloseResultDialog(int button)
        {
            Close();
            characterSelect.Open(true);
        }

        /// <summary>
        /// Only plays a sound.
        /// </summary>
        public void OnClick_StatusChange()
        {
            AudioManager.instance.PlaySelect();
        }

        public void OnClick_RewardsButton()
        {
            AudioManager.instance.PlayYes();
            koukenRewardsDialog.Open();
        }

        public void OnClick_ReturnButton()
        {
            AudioManager.instance.PlayReturn();
            Close();
            characterSelect.Open();
        }

        #endregion Button
    }
}
