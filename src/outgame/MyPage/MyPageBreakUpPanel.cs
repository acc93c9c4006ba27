/*
 * Popup for one party that offers three actions: remove all members' equipment, break the party
 * up, or do both. Each button sets closeAction and plays the close scale animation. iTween then
 * calls OnCompleteClose, which hides the panel and shows a confirmation dialog for that action. A
 * confirmed equipment removal posts the members' character stack ids and stores the reply with
 * CharacterDatabase.ChangeEquipment. Breaking up resets the members locally. The combined action
 * resets only after the equipment reply is stored, then has MyPageScene reload.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MyPage
{
    public class MyPageBreakUpPanel : MonoBehaviour
    {
        #region Inspectors

        [Header("Inspectors")]
        [SerializeField] private GameObject container;
        [SerializeField] private Image partyNo;
        [SerializeField] private MyPageScene myPageScene;

        [Header("Sources")]
        [SerializeField] private Sprite[] sources;

        #endregion

        #region Fields

        private string partyIndexTitle = string.Empty;
        /// <summary>
        /// Party id passed to Open; every confirm handler reads it, so Open must run first.
        /// </summary>
        private long trn_pary_id;
        private int closeAction; //0:Cancel 1:リリース 2:解散 3:全リリース&解散
        private int partyIndex;
        /// <summary>
        /// Set by the first button press after Open, so further taps during the close animation are
        /// ignored; only Open clears it.
        /// </summary>
        private bool isClickLock;

        private Hashtable closeAnimeHash;

        #endregion

        #region Implements MonoBehaviours

        private void Start()
        {
            // Cloned so the added callback keys do not change the shared CLOSE_ANIME_HASH. Start
            // must have run before Close uses this table.
            this.closeAnimeHash = def.GameSystem.CLOSE_ANIME_HASH.Clone() as Hashtable;
            // iTween sends oncomplete to this object, which is how OnCompleteClose runs after the
            // scale-down.
            this.closeAnimeHash.Add("oncompletetarget", this.gameObject);
            this.closeAnimeHash.Add("oncomplete", "OnCompleteClose");
        }

        #endregion

        #region MainRoutines

        public void Open(long trn_pary_id)
        {
            this.trn_pary_id = trn_pary_id;
            this.isClickLock = false;

            common.Party party = PartyDatabase.GetPartyData(trn_pary_id);
            // If the party is not found, the title, index and sprite keep their values from the
            // previous Open.
            if (party != null)
            {
                this.partyIndex = party.party_index;
                this.partyIndexTitle = def.defParty.GetPartyName(party.party_index);
                this.partyNo.sprite = this.sources[this.partyIndex];
            }

            this.gameObject.SetActive(true);


            //背景のスケールアニメ
            this.container.transform.localScale = new Vector3(0, 0, 0);
            iTween.Stop(this.container);
            iTween.ScaleTo(this.container, def.GameSystem.OPEN_ANIME_HASH);
        }


        #endregion

        #region UI_Callbacks

        public void OnClick_RemoveEquipment()
        {
            if (this.isClickLock)
            {
                return;
            }
            this.isClickLock = true;

            util.MonoSingleton<AudioManager>.instance.PlayYes();
            this.closeAction = 1;
            this.Close();
        }

        public void OnRemoveEquipmentYes()
        {
            util.MonoSingleton<AudioManager>.instance.PlayYes();
            util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();

            local.local_party_members[] party_members = PartyDatabase.GetPartyMembers(this.trn_pary_id);

            List<long> character_stack_ids = new List<long>();
            for (int i = 0; i < party_members.Length; i++)
            {
                // Ids of zero or below mark empty slots and are not sent; for example, members 12,
                // 0 and 7 send [12, 7].
                if (party_members[i].character_stack_id <= 0)
                {
                    continue;
                }
                character_stack_ids.Add(party_members[i].character_stack_id);
            }

            util.MonoSingleton<HttpManager>.instance.Post<send.send_EquipmentRemoveAll>(URL.EQUIPMENT_REMOVE_ALL, new send.send_EquipmentRemoveAll(character_stack_ids), this.EquipmentRemoveAllCallback);
        }

        private void EquipmentRemoveAllCallback(string json)
        {
            // Closed before the check, so the wait dialog is gone whether the reply is accepted or
            // not.
            util.MonoSingleton<DialogManager>.instance.waitDialog.Close();

            response.response_ChangeEquipment response;
            if (!util.ResponseHelper.CheckResponse<response.response_ChangeEquipment>(json, out response, util.MonoSingleton<DialogManager>.instance.modalDialog))
            {
                return;
            }

            if (!CharacterDatabase.ChangeEquipment(response))
            {
                util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
                return;
            }
        }

        public void OnClick_BreakUp()
        {
            if (this.isClickLock)
            {
                return;
            }
            this.isClickLock = true;

            util.MonoSingleton<AudioManager>.instance.PlayYes();
            this.closeAction = 2;
            this.Close();
        }

        public void OnBreakUpYes()
        {
            util.MonoSingleton<AudioManager>.instance.PlayYes();
            // Changes only local party data; this action posts no request.
            if (!PartyDatabase.ResetMembers(this.trn_pary_id))
            {
                util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
                return;
            }

            // ReConnect rebuilds the party list and fetches MyPage data again, so the emptied
            // party is shown.
            this.myPageScene.ReConnect();
        }

        public void OnClick_AllReset()
        {
            if (this.isClickLock)
            {
                return;
            }
            this.isClickLock = true;

            util.MonoSingleton<AudioManager>.instance.PlayYes();
            this.closeAction = 3;
            this.Close();
        }

        public void OnAllResetYes()
        {
            util.MonoSingleton<AudioManager>.instance.PlayYes();
            util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();

            local.local_party_members[] party_members = PartyDatabase.GetPartyMembers(this.trn_pary_id);

            List<long> character_stack_ids = new List<long>();
            for (int i = 0; i < party_members.Length; i++)
            {
                if(party_members[i].character_stack_id <= 0)
                {
                    continue;
                }
                character_stack_ids.Add(party_members[i].character_stack_id);
            }

            util.MonoSingleton<HttpManager>.instance.Post<send.send_EquipmentRemoveAll>(URL.EQUIPMENT_REMOVE_ALL, new send.send_EquipmentRemoveAll(character_stack_ids), this.EquipmentAllResetCallback);
        }

        private void EquipmentAllResetCallback(string json)
        {
            util.MonoSingleton<DialogManager>.instance.waitDialog.Close();

            response.response_ChangeEquipment response;
            if (!util.ResponseHelper.CheckResponse<response.response_ChangeEquipment>(json, out response, util.MonoSingleton<DialogManager>.instance.modalDialog))
            {
                return;
            }

            // Equipment is stored first; if that write fails, the party is not reset and its
            // members stay in place.
            if (!CharacterDatabase.ChangeEquipment(response))
            {
                util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
                return;
            }


            if (!PartyDatabase.ResetMembers(this.trn_pary_id))
            {
                util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
                return;
            }

            this.myPageScene.ReConnect();
        }

        public void OnClick_Close()
        {
            if (this.isClickLock)
            {
                return;
            }
            this.isClickLock = true;

            util.MonoSingleton<AudioManager>.instance.PlayReturn();
            this.closeAction = 0;
            this.Close();
        }

        public void Close()
        {
            //背景のスケールダウンアニメ
            iTween.Stop(this.container);
            // Used for every action, cancel included; OnCompleteClose picks the follow-up by
            // closeAction.
            iTween.ScaleTo(this.container, this.closeAnimeHash);
        }

        private void OnCompleteClose()
        {
            this.gameObject.SetActive(false);
            // Case 0 (cancel) only hides the panel. Cases 1 to 3 show a dialog titled with the
            // party name and run the matching handler when the player agrees.
            switch (this.closeAction)
            {
                case 0:
                    break;

                case 1:
                    util.MonoSingleton<DialogManager>.instance.modalDialog.Question("部隊内の全志士の全装備解除を行います\n\nよろしいですか？", this.partyIndexTitle, this.OnRemoveEquipmentYes);
                    break;

                case 2:
                    util.MonoSingleton<DialogManager>.instance.modalDialog.Question("部隊を解散します\n\nよろしいですか？", this.partyIndexTitle, this.OnBreakUpYes);
                    break;

                case 3:
                    util.MonoSingleton<DialogManager>.instance.modalDialog.Question("部隊内の全志士の全装備解除を行い\n部隊を解散します\n\nよろしいですか？", this.partyIndexTitle, this.OnAllResetYes);
                    break;
            }
        }

        #endregion
    }
}
