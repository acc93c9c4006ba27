/*
 * Draws one message-box entry as a list cell. SetInformation keeps the entry and draws its title,
 * date and type icon. UpdateInformation writes a view flag back into that entry and redraws the
 * unread and received markers from it. A click hands the cell itself to the present scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Present {
    /// <summary>
    /// 贈物一覧のセルボタン（贈物・メッセージ1件）
    /// </summary>
    public class PresentCellButton : MonoBehaviour {
        [Header("Inspector")]
        [SerializeField] private Text titleText;
        [SerializeField] private Text dateText;
        [SerializeField] private Image typeIcon;
        [SerializeField] private Sprite[] typeSprites;     // def.PresentType 順（メッセージ、贈物）
        [SerializeField] private GameObject newIcon;       // 未読
        [SerializeField] private GameObject receivedIcon;  // 受け取り済み
        [SerializeField] private PresentScene presentScene;

        /// <summary>
        /// 表示している贈物・メッセージ
        /// </summary>
        public response.MessageBox box { get; private set; }

        private void Start() {
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 贈物・メッセージの情報を設定する
        /// </summary>
        public void SetInformation(response.MessageBox messageBox) {
            box = messageBox;
            titleText.text = RichTextChanger.Change(box.title);
            dateText.text = box.regist_date;
            // The type sprite is only swapped when the cast type is inside the sprite array;
            // otherwise the cell keeps whatever sprite it had.
            if ((int)box.isType < typeSprites.Length) {
                typeIcon.sprite = typeSprites[(int)box.isType];
            }
            UpdateInformation(box.view_flg);
        }

        /// <summary>
        /// 既読・受け取り状態を更新して見た目を変える
        /// </summary>
        /// <param name="view_flg">0:未読、1：既読、2：受け取り済み</param>
        public void UpdateInformation(int view_flg) {
            // The flag is written into the kept entry first, and IsStatus is read from that entry
            // after it.
            box.view_flg = view_flg;
            newIcon.SetActive(box.IsStatus == def.PresentStatus.NotRead);
            // Only presents can show the received marker; a message never does, whatever its flag.
            receivedIcon.SetActive(box.isType == def.PresentType.Present && box.IsStatus == def.PresentStatus.Received);
        }

        /// <summary>
        /// セルを選択した（詳細を開く）
        /// </summary>
        public void OnClick() {
            // Passes the cell itself, so the scene gets the entry through box as well as the cell.
            presentScene.Onclick_PresentBox(this);
        }
    }
}
