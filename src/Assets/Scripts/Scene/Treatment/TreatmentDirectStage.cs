/*
 * Shows a panel listing the outcome of a batch treatment, then passes the user on to a result
 * dialog. Open takes the server's per-character results and fills one icon slot per result. It
 * also builds a rich-text summary in resultMessage and shows the panel. A click ends the
 * presentation through AnimationEnd, but only once SKIP_VALID_TIME has passed since Open.
 * AnimationEnd hides the panel and shows resultMessage in a modal dialog. When that dialog closes,
 * TreatmentScene.Refresh rebuilds the list.
 */
using common;
using def;
using Dialog;
using UnityEngine;
using UnityEngine.UI;
using util;

namespace Treatment
{
    /// <summary>
    /// 一括治療画面の演出の管理クラス
    /// </summary>
    public class TreatmentDirectStage : MonoBehaviour
    {
        // スキップできるまでの時間
        private const float SKIP_VALID_TIME = 0.5f;

        [Header("Sources")]

        // キャラのアイコン
        [SerializeField]
        private Image[] DirectStageSprites;

        [Header("Inspectors")]

        // 演出画面のオブジェクト（有効化で表示に使用）
        [SerializeField]
        private GameObject directStagePanel;
        // クリックさせるためのコールバックを付けたオブジェクト
        [SerializeField]
        private ClickCallback clickCallback;
        // TreatmentScene
        [SerializeField]
        private TreatmentScene script;

        // 表示する治療結果
        private string resultMessage;
        // クリックのスキップを受け付け始める時間
        private float keepTime;

        /// <summary>
        /// 開始処理
        /// </summary>
        private void Start()
        {
            // クリック時のコールバックを設定
            this.clickCallback.SetCallback(this.OnClickSkip);
        }

        /// <summary>
        /// クリック時のコールバック
        /// </summary>
        private void OnClickSkip()
        {
            // keepTime is set in Open, so clicks in the first half second are ignored. For
            // example, with Open at time 10.0, a click at 10.3 gives 0.3 < 0.5 and returns, while
            // a click at 10.6 proceeds.
            if (UnityEngine.Time.time - this.keepTime < SKIP_VALID_TIME) {
                return;
            }

            // The skip goes through the same path as a natural end, so the result dialog and the
            // later Refresh happen either way.
            this.AnimationEnd();
        }

        /// <summary>
        /// 開く
        /// </summary>
        /// <param name="abnormalResult">治療の結果</param>
        public void Open(response.abnormal_result[] abnormalResult)
        {
            // This starts the skip-guard window that OnClickSkip measures against.
            this.keepTime = UnityEngine.Time.time;
            // 表示していたキャラのアイコンサムネを一旦隠す
            for (int i = 0; i < this.DirectStageSprites.Length; i++) {
                // Every slot is hidden first, so icons left over from an earlier, longer result
                // set do not stay visible.
                this.DirectStageSprites[i].enabled = false;
            }

            int iconIndex = 0;
            // resultMessage is rebuilt from scratch on each Open. The size tag opened here is
            // closed after the loop, so every character line is drawn at size 26.
            this.resultMessage = "以下の志士に治療を行いました\n\n<size=26>";
            // 治療の結果を全部見ていく
            foreach (response.abnormal_result result in abnormalResult) {
                // Idからキャラ情報取得
                Character chara = CharacterDatabase.GetCharacterData(long.Parse(result.id));

                // Xの位置にキャラのアイコンサムネを表示
                this.DirectStageSprites[iconIndex].enabled = true;
                // Results fill icon slots in order from slot 0. The array therefore needs at least
                // as many entries as there are results.
                this.DirectStageSprites[iconIndex++].sprite = AssetBundleKeeper.GetCharaIcon(chara);

                // 文言上で使用する成功失敗テキストの判別
                if (result.status == "1") {
                    // Any status other than "1" is treated as a failure, including an empty or
                    // unexpected value.
                    this.resultMessage += "<color=#9090F0FF>成功</color> ";
                } else {
                    string injuryText = string.Empty;
                    // 重傷・重篤の判別
                    switch (result.dead_flg) {
                        // On failure, dead_flg only adds a suffix. "2" and "3" get a coloured
                        // label, and any other value leaves a plain failure text.
                        case "2":   // 重傷
                            injuryText = "(<color=#EA7700FF>重傷</color>)";
                            break;
                        case "3":   // 重篤
                            injuryText = "(<color=#F50000FF>重篤</color>)";
                            break;
                        default:
                            break;
                    }
                    // The suffix sits inside the red colour tag, so its own colour tag is nested
                    // within it.
                    this.resultMessage += "<color=#FF0000FF>失敗" + injuryText + "</color> ";
                }
                // ここから治療した志士の情報の文言加工
                this.resultMessage += ((Rarity)chara.rare).ToString() + "\u3000\u3000";
                this.resultMessage += "Lv." + chara.level + "\u3000\u3000";
                this.resultMessage += chara.name + "\n";
            }
            // This closes the size tag opened before the loop, so the dialog title and later text
            // return to the default size.
            this.resultMessage += "</size>";
            // 演出開始
            this.directStagePanel.SetActive(true);
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void Close()
        {
            // 演出終了
            this.directStagePanel.SetActive(false);
        }

        /// <summary>
        /// アニメーション終了
        /// ダイアログで治療結果を伝える
        /// </summary>
        public void AnimationEnd()
        {
            // ダイアログで結果を伝えるとき、この演出画面は無くなる
            this.Close();
            // The panel is closed before the dialog opens. closeDialog is passed as the close
            // callback, so dismissing the dialog is what triggers the scene refresh.
            DialogManager.instance.modalDialog.Message(this.resultMessage, "治療結果", this.closeDialog);
        }

        /// <summary>
        /// ダイアログが閉じられたときのコールバック
        /// TreatmentSceneのRefreshを呼び出して一画面戻る
        /// </summary>
        /// <param name="i"></param>
        private void closeDialog(int i)
        {
            // The int passed by the dialog is ignored. Refresh clears the selection and rebuilds
            // the list from the updated database.
            this.script.Refresh();
        }
    }
}
