/*
 * Shows the versus screen for a practice match: the player's first party leader against the room's
 * character, with portraits loaded from asset bundles. Open hides every portrait, sets the name
 * texts and asks a freshly made AssetBundleGetter for one or two sprites; OnCompleteGetAB then
 * shows whichever ones arrived. A click after the first half second, or Close, hides the stage and
 * calls SearchPanel.AnimationEnd, which shows the match result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using def;
using response;

namespace Practice
{
    public class PracticeDirectStage : MonoBehaviour
    {
        private const float SKIP_VALID_TIME = 0.5f;   // スキップが有効になる時間

        #region SerializeField
        [SerializeField] Text playerText;
        [SerializeField] Image playerShadow;
        [SerializeField] Image playerPortrait;
        [SerializeField] Text enemyText;
        [SerializeField] Image enemyShadow;
        [SerializeField] Image enemyPortrait;
        [SerializeField] SearchPanel searchPanel;
        [SerializeField] ClickCallback clickCallback;
        [Header("Prefabs")]
        [SerializeField] AssetBundleGetter assetBundleGetter;
        #endregion SerializeField

        /// <summary>
        /// Entry 0 is always the player's portrait; entry 1 exists only when the enemy master
        /// character was found.
        /// </summary>
        List<KeyValuePair<AssetBundleType, string>> requestData;
        private float keepTime;

        #region MonoBehaviour Methods
        void Start()
        {
            clickCallback.SetCallback(OnClickSkip);
        }
        #endregion MonoBehaviour Methods

        #region Buttons
        private void OnClickSkip()
        {
            if (UnityEngine.Time.time - keepTime < SKIP_VALID_TIME)
                return;

            AnimationEnd();
        }
        #endregion Buttons

        #region Setter
        public void Open(PracticeRoomDetail practiceRoomDetail, response_PracticeRun rsp)
        {
            // Starts the skip window so an early click does not end the scene immediately.
            keepTime = UnityEngine.Time.time;
            gameObject.SetActive(true);

            // Portraits stay hidden until their sprites load, so a failed load shows no image
            // rather than a stale one.
            playerShadow.enabled = false;
            playerPortrait.enabled = false;
            enemyShadow.enabled = false;
            enemyPortrait.enabled = false;

            common.Character player = PartyDatabase.GetFirstPartyLeader();
            playerText.text = player.NameAndLevel;

            common.Character enemy = CharacterDatabase.GetMasterCharacter(practiceRoomDetail.character.mst_character_id);
            // If no master character matches, the enemy text keeps whatever it held before.
            if (enemy != null)
                enemyText.text = string.Format("{0} Lv.{1}", enemy.name, practiceRoomDetail.character.level);

            requestData = new List<KeyValuePair<AssetBundleType, string>>();
            requestData.Add(new KeyValuePair<AssetBundleType, string>(AssetBundleType.chara_port, player.asset_bundle_id.ToString()));
            if (enemy != null)
                requestData.Add(new KeyValuePair<AssetBundleType, string>(AssetBundleType.chara_port, enemy.asset_bundle_id.ToString()));
            // A new getter is created as a child of this stage on every Open.
            AssetBundleGetter abg = Instantiate<AssetBundleGetter>(assetBundleGetter, transform);
            abg.Setup(requestData, OnCompleteGetAB);
        }

        private void OnCompleteGetAB(Dictionary<KeyValuePair<AssetBundleType, string>, Object> dict)
        {
            // A null result leaves all portraits hidden.
            if (dict == null)
                return;

            if (dict.ContainsKey(requestData[0]))
            {
                Sprite sprite = dict[requestData[0]] as Sprite;
                playerShadow.sprite = sprite;
                // The shadow and the portrait share one sprite, and both stay hidden if the loaded
                // asset is not a Sprite.
                playerShadow.enabled = (sprite != null);
                playerPortrait.sprite = sprite;
                playerPortrait.enabled = (sprite != null);
            }

            // The count check covers the case where no enemy entry was requested.
            if(requestData.Count == 2 && dict.ContainsKey(requestData[1]))
            {
                Sprite sprite = dict[requestData[1]] as Sprite;
                enemyShadow.sprite = sprite;
                enemyShadow.enabled = (sprite != null);
                enemyPortrait.sprite = sprite;
                enemyPortrait.enabled = (sprite != null);
            }
        }

        public void Close()
        {
            AnimationEnd();
        }
        #endregion Setter

        #region Callbacks
        /// <summary>
        /// Both a skip and Close end here, handing control to the search panel for the result
        /// dialog.
        /// </summary>
        public void AnimationEnd()
        {
            gameObject.SetActive(false);
            searchPanel.AnimationEnd();
        }
        #endregion Callbacks
    }
}
