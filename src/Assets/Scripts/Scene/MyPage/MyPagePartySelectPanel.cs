/*
 * Lists the ten parties as buttons in a horizontal scroll view and hands the chosen one to
 * MyPagePartyDetailPanel. RefreshParty destroys and rebuilds every button from PartyDatabase.
 * Open, called when the detail panel finishes closing, only refreshes the existing buttons' sortie
 * errors and leaders. Choosing a party tweens its button downward; when the tween completes, the
 * detail panel opens. Shaking the device alternates the button order between party index and
 * return time, and the buttons are repositioned to match.
 */
using UnityEngine;
using System.Collections.Generic;
using common;
using response;
using local;
using MyPage;
using util;
using def;

namespace MyPage
{

    /// <summary>
    /// 部隊情報パネル
    /// </summary>
    public class MyPagePartySelectPanel : MonoBehaviour
    {
        [Header("Inspectors")]
        [SerializeField]
        MyPageScene myPageScene = null;                                 // シーンスクリプト
        [SerializeField]
        MyPagePartyDetailPanel partyDetailPanel = null;                 // 部隊詳細ポップアップ
        [SerializeField]
        UnityEngine.UI.ScrollRect ScrollView = null;                    // スクロールビュー
        [SerializeField]
        DeviceShakeGetter deviceShakeGetter;                            // 端末の揺れを検知するスクリプト

        [Header("Prefabs")]
        [SerializeField]
        MyPagePartyButton PartyButton = null;                           // 部隊ボタン
        
        /// <summary>
        /// Button x is BASE_X + slot × SPACE_X, so slot 3 sits at 80 + 3 × 136 = 488, with y fixed
        /// at -40.
        /// </summary>
        const int BASE_X = 80;
        const int BASE_Y = -40;
        const int SPACE_X = 136;

        float partyButtonY;                                             // 部隊ボタンのY座標.
        /// <summary>
        /// Alternates between 0 (order by party index) and 1 (order by return time) on each
        /// accepted shake.
        /// </summary>
        int shakeStatus;                                                // 振り

        /// <summary>
        /// RefreshParty and Open clear this flag, and OnShake ignores shakes while it is set.
        /// </summary>
        public bool isClickLock; // 連続アニメ制御

        List<MyPagePartyButton> myPagePartyButtons = new List<MyPagePartyButton>();

        void Start()
        {
            // The shake callback is registered once, in Start, so shakes are handled for the whole
            // lifetime of this component.
            deviceShakeGetter.SetCallback(OnShake);
        }

        public void RefreshParty()
        {
            isClickLock = false;
            // The old buttons are destroyed and the list cleared before new ones are added, so
            // repeated refreshes do not stack duplicates.
            DestroyPartyButtons();

            ScrollView.horizontalNormalizedPosition = 0;
            // The parties and sortieErrors arrays are indexed directly by 0–9, so both must hold
            // at least ten entries.
            Party[] parties = PartyDatabase.GetPartyDatas();
            bool[] sortieErrors = PartyDatabase.GetSortieErrors();

            //大きなインデックスの部隊から作成します
            for (int i = 9; i >= 0; i--)
            {
                MyPagePartyButton partyButton = ExtensionTransform.InstantiateChild<MyPagePartyButton>(ScrollView.content.transform, PartyButton.gameObject);
                myPagePartyButtons.Add(partyButton);
                // Buttons are created from index 9 down to 0, so the list is in reverse index
                // order. Each button is still placed at the slot of its own index.
                partyButton.SetPosition(i, BASE_X + (i * SPACE_X), BASE_Y);
                Party mst_party = parties[i];
                partyButton.name = PartyButton.name + mst_party.id;
                partyButton.SetInformation(mst_party, sortieErrors[i]);

                // Only party 0 can get the tutorial arrow, and only when subProgress is 1 or less
                // at one of the four listed stages. In that case subProgress is set to 1.
                if (BeginnerHint.subProgress <= 1 && i == 0)
                {
                    //ナビ用に最初の部隊は光らせてナビ出す
                    if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart
                        || PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.DungeonEntry
                        || PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry
                        || PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.SecondStageEntry)
                    {
                        BeginnerHint.subProgress = 1;
                        partyButton.SetAllow(true);
                    }
                }
            }
            CommonFunction.CheckBeginnerLocalNotification();
        }

        /// <summary>
        /// 部隊を選択した.
        /// </summary>
        public void OnClick_PartyButton()
        {
            for (int i = 0; i < myPagePartyButtons.Count; i++)
            {
                MyPagePartyButton button = myPagePartyButtons[i];

                // Only the button whose partyID equals selectPartyID moves, so selectPartyID must
                // already hold the chosen party.
                if (button.partyID == GameManager.instance.selectPartyID)
                {
                    // The button slides to local y -540 over 0.28 s. iTween then calls
                    // OnCompleteAnime on this object by its name string.
                    var hash = iTween.Hash(
                        "y", -540,
                        "islocal", true,
                        "time", 0.28f,
                        "easetype", iTween.EaseType.easeInQuad,
                        "oncompletetarget", this.gameObject,"oncomplete", "OnCompleteAnime"
                        );

                    iTween.MoveTo(button.gameObject, hash);
                    break;
                }
            }
        }
        
        /// <summary>
        /// 部隊詳細パネルを開く
        /// </summary>
        void OnCompleteAnime ()
        {
            // This is the completion target named in the tween hash; renaming the method would
            // break the link to the detail panel.
            partyDetailPanel.Open ();
        }
        
        /// <summary>
        /// 開く
        /// </summary>
        public void Open()
        {
            gameObject.SetActive(true);
            isClickLock = false;

            // ChangeLeader(false) undoes the ChangeLeader(true) made by the detail panel.
            myPageScene.ChangeLeader(false);
            bool[] sortieErrors = PartyDatabase.GetSortieErrors();
            for (int i = 0; i < myPagePartyButtons.Count; i++)
            {
                MyPagePartyButton partyButton = myPagePartyButtons[i];
                // Errors are looked up by partyIndex, not list position, because shaking may have
                // reordered the list.
                partyButton.SetInformation(sortieErrors[partyButton.partyIndex]);
                
                if (partyButton.partyID == GameManager.instance.selectPartyID)
                {
                    // Only the previously selected button, which slid down, plays its return
                    // animation.
                    partyButton.AnimeButtonIn();
                }
            }
            CommonFunction.CheckBeginnerLocalNotification();
            for (int i = 0; i < myPagePartyButtons.Count; i++)
            {
                myPagePartyButtons[i].RefreshLeader();
            }
            //ナビ用に最初の部隊は光らせてナビ出す
            if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart
                || PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry)
            {
                BeginnerHint.subProgress = 1;
                // A button with partyIndex 0 must exist, which holds only after RefreshParty has
                // built the list.
                myPagePartyButtons.Find(b => b.partyIndex == 0).SetAllow(true);
            }
        }
        
        /// <summary>
        /// 閉じる
        /// </summary>
        public void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 部隊ボタンを削除
        /// </summary>
        void DestroyPartyButtons()
        {
            for (int i = 0; i < myPagePartyButtons.Count; i++)
            {
                // Destroys each button's GameObject; the list itself is cleared afterwards.
                ExtensionGameObject.Destroy(myPagePartyButtons[i].gameObject);
            }
            myPagePartyButtons.Clear();
        }

        /// <summary>
        /// デバイスを振ったら起こる.
        /// </summary>
        void OnShake()
        {
            // ロック中なら処理を受け付けない
            if (isClickLock) {
                return;
            }

            //スクロールを一旦戻す.
            ScrollView.horizontalNormalizedPosition = 0;
            
            // The counter goes 0→1→0. The first shake after a refresh sorts by return time, and
            // the next restores index order.
            shakeStatus++;
            if (shakeStatus > 1) {
                shakeStatus = 0;
            }
            switch(shakeStatus){
                case 0:myPagePartyButtons.Sort(SortPartyIndex);
                    break;

                case 1:
                    myPagePartyButtons.Sort(SortReturnTime);
                    break;

                default:
                    break;
            }

            for (int i = 0; i < myPagePartyButtons.Count; i++)
            {
                // Positions are reassigned by list order, so a button's slot now follows the sort
                // rather than its party index.
                myPagePartyButtons[i].SetPosition(i, BASE_X + (i * SPACE_X), BASE_Y);
            }
        }
        /// <summary>
        /// ソート用
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        int SortPartyIndex(MyPagePartyButton a, MyPagePartyButton b)
        {
            return a.partyIndex.CompareTo(b.partyIndex);
        }

        int SortReturnTime(MyPagePartyButton a, MyPagePartyButton b)
        {
            // Ties in return time fall back to party index, so equal buttons keep a fixed relative
            // order across shakes.
            int comp = a.SortReturn.CompareTo(b.SortReturn);
            if (comp == 0 && comp == 0)
            {
                comp = a.partyIndex.CompareTo(b.partyIndex);
            }
            return comp;
        }

        int SortReturn(MyPagePartyButton a, MyPagePartyButton b)
        {
            int comp = a.SortReturn.CompareTo(b.SortReturn);
            if (comp == 0)
            {
                comp = a.partyIndex.CompareTo(b.partyIndex);
            }
            return comp;
        }
    }
}
