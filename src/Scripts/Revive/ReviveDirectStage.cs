/*
 * Plays the revive effect and then reports whether the revive succeeded. Open stores the result,
 * notes the current time and activates the effect object. A click after SKIP_VALID_TIME seconds
 * calls AnimationEnd, which rebuilds the base panel's list, hides the effect and shows a message.
 * Closing that message closes the donor panel and reopens the base panel.
 */
using common;
using def;
using send;
using UnityEngine;
using util;

namespace Revive
{
    /// <summary>
    /// 施術演出
    /// </summary>
    public class ReviveDirectStage : MonoBehaviour
    {
        #region
        //========================================
        //　インスペクタ用変数
        [Header("Panel")]
        [SerializeField]
        private GameObject DirectStage;
        [SerializeField]
        private ReviveBasePanel reviveBasePanel;
        [SerializeField]
        private ReviveDonorPanel reviveDonorPanel;
        [SerializeField]
        private ClickCallback clickCallback;
        //========================================
        #endregion

        /// <summary>
        /// 結果
        /// </summary>
        public int result;

        /// <summary>
        /// 処理を終了するスキップのタイミングを受け付ける
        /// </summary>
        private float keepTime;

        /// <summary>
        /// スキップを受け付けるタイミング
        /// </summary>
        private const float SKIP_VALID_TIME = 0.5f;



        //
        // Use this for initialization
        //
        void Start()
        {
            // Clicks on the stage are routed to OnClickSkip.
            clickCallback.SetCallback(OnClickSkip);
        }

        /// <summary>
        /// 画面スキップ
        /// </summary>
        void OnClickSkip()
        {
            // Clicks within 0.5 seconds of Open are ignored. Opened at time 10.0, a click at 10.3
            // is ignored and one at 10.6 ends the effect.
            if ((UnityEngine.Time.time - keepTime) < SKIP_VALID_TIME)
            {
                return;
            }

            // 必ず再生されなければならないものではない
            AnimationEnd();
        }



        /// <summary>
        /// 開く
        /// </summary>
        public void Open(int result)
        {
            this.result = result;
            keepTime = UnityEngine.Time.time;

            //　演出開始
            DirectStage.SetActive(true);
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void AnimationEnd()
        {
            //　キャラクター情報を更新
            reviveBasePanel.MakeReviveCharacterList();

            DirectStage.SetActive(false);

            // A result of 0 shows the success message; any other value shows the failure message.
            if (result == 0)
            {
                MonoSingleton<DialogManager>.instance.modalDialog.Message("施術は成功しました", string.Empty, closeDialogCallback);
            }
            else
            {
                MonoSingleton<DialogManager>.instance.modalDialog.Message("施術は失敗しました", string.Empty, closeDialogCallback);
            }
        }

        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        /// <param name="i"></param>
        void closeDialogCallback(int i)
        {
            reviveDonorPanel.Close();
            // Reopening the base panel runs its Refresh, which rebuilds the list again.
            reviveBasePanel.Open();
        }
    }
}
