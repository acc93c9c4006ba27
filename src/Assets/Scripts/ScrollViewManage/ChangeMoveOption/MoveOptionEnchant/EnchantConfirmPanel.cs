/*
 * Confirmation step of an enchant. SetInformation stores the chosen equipment and jewel and fills
 * the base cell, one cell per enchant slot, and the jewel with its count before and after. The
 * exec button posts an enchant-grant request for that pair. OnComplete checks the reply, writes it
 * into ShopDatabase and then opens the direct stage with the same equipment. The return button
 * hides this panel and reopens the jewel panel. SetInformation must run before the exec button,
 * since the request and the result both rely on the stored fields.
 */
using System.Collections.Generic;
using UnityEngine;
using NSEnchant;
using UnityEngine.UI;

namespace NSEnchant
{
    public class EnchantConfirmPanel : MonoBehaviour
    {
        //----------------------------------------------------------
        // インスペクタ参照
        //----------------------------------------------------------
        [Header("Inspectors")]
        [SerializeField]
        private SubTitle subTitle;

        [SerializeField]
        private BlacksmithEquipmentCellButton selectBase;
        [SerializeField]
        private EnchantSkillCell[] skillCells;
        [SerializeField]
        private JewelCellButton jewelCellButton;
        [SerializeField]
        private Text useJewelText;

        [Header("Panel")]
        [SerializeField]
        private EnchantJewelPanel jewelPanel;
        [SerializeField]
        private EnchantDirectStage directStage;

        //----------------------------------------------------------
        // パラメータ
        //----------------------------------------------------------
        private Equipment equipment;
        /// <summary>
        /// Both are set only by SetInformation and read by the exec button and OnComplete.
        /// </summary>
        private Jewel jewel;
        private int price;

        //----------------------------------------------------------
        // 関数
        //----------------------------------------------------------
        // Use this for initialization
        void Start()
        {
            subTitle.SetInformation("◆改良　<size=24>改良を実行してください</size>");
        }

        public void SetInformation(Equipment equipment, Jewel jewel)
        {
            this.equipment = equipment;
            this.jewel = jewel;

            // Party index of the character holding the equipment, passed on to the base cell
            // display.
            int partyIndex = PartyDatabase.GetPartyIndex(equipment.trn_character_stack_id);

            selectBase.DestroyButton();
            selectBase.SetInformation(equipment, false, partyIndex);

            string[] enchants = equipment.GetEnchants;

            Dictionary<int, mst.mst_Enchant> enchantDic =
                GoodsDatabase.GetEnchants(enchants);

            // One enchant string is read per cell, so GetEnchants must return at least
            // skillCells.Length entries, each a parseable integer; otherwise the index or
            // int.Parse throws.
            for (int i = 0; i < skillCells.Length; i++)
            {
                int enchantId = int.Parse(enchants[i]);
                // IDs missing from the lookup, or mapped to null, show the fallback text instead
                // of an enchant name.
                if (enchantDic.ContainsKey(enchantId) &&
                    enchantDic[enchantId] != null)
                {
                    skillCells[i].SetInformation(enchantDic[enchantId].name);
                }
                else
                {
                    skillCells[i].SetInformation("なし");
                }
            }

            jewelCellButton.SetInformation(jewel);
            jewelCellButton.DestroyButton();
            // Shows the jewel stock before and after spending one, e.g. a count of 3 displays as
            // 3→2.
            useJewelText.text = jewel.count + "→" + (jewel.count-1);


        }

        public void Open()
        {
            this.gameObject.SetActive(true);
        }

        public void Close()
        {
            this.gameObject.SetActive(false);
        }

        public void OnClick_ExecButton()
        {
            AudioManager.instance.PlayYes();

            // Logged before the request is sent, so it records the attempt rather than a confirmed
            // result.
            util.AnalyticsHelper.Enchant(jewel.mst_jewel_id);

            // The wait dialog stays up until OnComplete closes it.
            DialogManager.instance.waitDialog.Connecting();

            send.send_EnchantGrant request =
                new send.send_EnchantGrant(equipment, jewel.mst_jewel_id);

            HttpManager.instance.Post<send.send_EnchantGrant>(
                    URL.ENCHANT_GRANT, request, OnComplete);

        }

        private void OnComplete(string json)
        {
            Debug.Log(json);

            DialogManager.instance.waitDialog.Close();

            response.response_EnchantGrant res;
            if (util.ResponseHelper.CheckResponse<response.response_EnchantGrant>(
                json, out res, DialogManager.instance.modalDialog,
                false, true) == false) {
                // CheckResponse reports failures through the modal dialog passed to it, so this
                // only stops.
                return;
            }


            // Local data is updated only after a good response. If that write fails, an error is
            // shown and the direct stage is not opened.
            if (!ShopDatabase.Enchant(res)) {
                DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
                return;
            }

            directStage.Open(equipment);
        }

        public void OnClick_ReturnButton()
        {
            AudioManager.instance.PlayReturn();
            Close();
            // false is passed straight to the jewel panel's Open.
            jewelPanel.Open(false);
        }
    }
}
