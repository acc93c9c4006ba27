namespace GachaResult {
    using UnityEngine;
    using util;

    /// <summary>
    /// ガチャ結果 円
    /// </summary>
    public class GachaResultCircle : MonoBehaviour {
        /// <summary>
        /// Inspector
        /// </summary>
        [SerializeField]
        private GameObject CutIn;

        /// <summary>
        /// 開始処理
        /// </summary>
        private void Start() {
        }

        /// <summary>
        /// アニメーション終了時
        /// </summary>
        public void AnimationEnd() {
            // Activating CutIn runs its Start the first time it becomes active, and that Start
            // shows the start particles for the drawn rarity.
            this.CutIn.SetActive(true);
        }
    }
}
