using UnityEngine;

namespace GachaResult {
    using def;
    using util;

    /// <summary>
    /// ガチャ結果カットインクラス
    /// </summary>
    public class GachaResultCutIn : MonoBehaviour {
        /// <summary>
        /// Inspector
        /// </summary>
        [Header("CutIn Start Particle")]
        [SerializeField]
        private GameObject[] CParticles;
        [SerializeField]
        private GameObject[] UCParticles;
        [SerializeField]
        private GameObject[] RParticles;
        [SerializeField]
        private GameObject[] SRParticles;
        [SerializeField]
        private GameObject[] LParticles;
        [SerializeField]
        private GameObject[] GLParticles;
        /// <summary>
        /// Inspector
        /// </summary>
        [Header("CutIn After Particle")]
        [SerializeField]
        private GameObject[] CAfterParticles;
        [SerializeField]
        private GameObject[] UCAfterParticles;
        [SerializeField]
        private GameObject[] RAfterParticles;
        [SerializeField]
        private GameObject[] SRAfterParticles;
        [SerializeField]
        private GameObject[] LAfterParticles;
        [SerializeField]
        private GameObject[] GLAfterParticles;
        [SerializeField]
        private GameObject Character;
        [SerializeField]
        private GameObject Status;

        /// <summary>
        /// 開始処理
        /// </summary>
        private void Start() {
            GameObject[] paries = new GameObject[1];
            switch ((Rarity)GameManager.instance.gachaGetCharacters[0].rare) {
                case Rarity.C:
                default:
                    paries = new GameObject[this.CParticles.Length];
                    this.CParticles.CopyTo(paries, 0);
                    break;

                case Rarity.UC:
                    paries = new GameObject[this.UCParticles.Length];
                    this.UCParticles.CopyTo(paries, 0);
                    break;

                case Rarity.R:
                    paries = new GameObject[this.RParticles.Length];
                    this.RParticles.CopyTo(paries, 0);
                    break;

                case Rarity.SR:
                    paries = new GameObject[this.SRParticles.Length];
                    this.SRParticles.CopyTo(paries, 0);
                    break;

                case Rarity.L:
                    paries = new GameObject[this.LParticles.Length];
                    this.LParticles.CopyTo(paries, 0);
                    break;

                case Rarity.GL:
                    paries = new GameObject[this.GLParticles.Length];
                    this.GLParticles.CopyTo(paries, 0);
                    break;
            }

            for (int i = 0; i < paries.Length; i++) {
                if (paries[i] != null) {
                    paries[i].SetActive(true);
                }
            }
        }

        /// <summary>
        /// アニメーション終了時
        /// </summary>
        public void AnimationEnd() {
            GameObject[] paries = new GameObject[1];
            switch ((Rarity)GameManager.instance.gachaGetCharacters[0].rare) {
                case Rarity.C:
                default:
                    paries = new GameObject[this.CAfterParticles.Length];
                    this.CAfterParticles.CopyTo(paries, 0);
                    break;

                case Rarity.UC:
                    paries = new GameObject[this.UCAfterParticles.Length];
                    this.UCAfterParticles.CopyTo(paries, 0);
                    break;

                case Rarity.R:
                    AudioManager.instance.PlaySE("gacha1");
                    paries = new GameObject[this.RAfterParticles.Length];
                    this.RAfterParticles.CopyTo(paries, 0);
                    break;

                case Rarity.SR:
                    AudioManager.instance.PlaySE("gacha2");
                    paries = new GameObject[this.SRAfterParticles.Length];
                    this.SRAfterParticles.CopyTo(paries, 0);
                    break;

                case Rarity.L:
                    AudioManager.instance.PlaySE("gacha3");
                    paries = new GameObject[this.LAfterParticles.Length];
                    this.LAfterParticles.CopyTo(paries, 0);
                    break;

                case Rarity.GL:
                    AudioManager.instance.PlaySE("gacha3");
                    paries = new GameObject[this.GLAfterParticles.Length];
                    this.GLAfterParticles.CopyTo(paries, 0);
                    break;
            }

            for (int i = 0; i < paries.Length; i++) {
                if (paries[i] != null) {
                    paries[i].SetActive(true);
                }
            }

            this.Character.SetActive(true);
            this.Status.SetActive(true);
        }

        /// <summary>
        /// カットインがなかった時に処理を呼ぶ
        /// </summary>
        public void NoCutin() {
            GameObject[] paries = new GameObject[1];
            switch ((Rarity)GameManager.instance.gachaGetCharacters[GameManager.instance.gachaGetIndex].rare) {
                case Rarity.C:
                default:
                    paries = new GameObject[this.CParticles.Length];
                    this.CParticles.CopyTo(paries, 0);
                    break;

                case Rarity.UC:
                    paries = new GameObject[this.UCParticles.Length];
                    this.UCParticles.CopyTo(paries, 0);
                    break;

                case Rarity.R:
                    paries = new GameObject[this.RParticles.Length];
                    this.RParticles.CopyTo(paries, 0);
                    break;

                case Rarity.SR:
                    paries = new GameObject[this.SRParticles.Length];
                    this.SRParticles.CopyTo(paries, 0);
                    break;

                case Rarity.L:
                    paries = new GameObject[this.LParticles.Length];
                    this.LParticles.CopyTo(paries, 0);
                    break;

                case Rarity.GL:
                    paries = new GameObject[this.GLParticles.Length];
                    this.GLParticles.CopyTo(paries, 0);
                    break;
            }

            for (int i = 0; i < paries.Length; i++) {
                if (paries[i] != null) {
                    paries[i].SetActive(true);
                }
            }

            switch ((Rarity)GameManager.instance.gachaGetCharacters[GameManager.instance.gachaGetIndex].rare) {
                case Rarity.C:
                default:
                    paries = new GameObject[this.CAfterParticles.Length];
                    this.CAfterParticles.CopyTo(paries, 0);
                    break;

                case Rarity.UC:
                    paries = new GameObject[this.UCAfterParticles.Length];
                    this.UCAfterParticles.CopyTo(paries, 0);
                    break;

                case Rarity.R:
                    AudioManager.instance.PlaySE("gacha1");
                    paries = new GameObject[this.RAfterParticles.Length];
                    this.RAfterParticles.CopyTo(paries, 0);
                    break;

                case Rarity.SR:
                    AudioManager.instance.PlaySE("gacha2");
                    paries = new GameObject[this.SRAfterParticles.Length];
                    this.SRAfterParticles.CopyTo(paries, 0);
                    break;

                case Rarity.L:
                    AudioManager.instance.PlaySE("gacha3");
                    paries = new GameObject[this.LAfterParticles.Length];
                    this.LAfterParticles.CopyTo(paries, 0);
                    break;

                case Rarity.GL:
                    AudioManager.instance.PlaySE("gacha3");
                    paries = new GameObject[this.GLAfterParticles.Length];
                    this.GLAfterParticles.CopyTo(paries, 0);
                    break;
            }

            for (int i = 0; i < paries.Length; i++) {
                if (paries[i] != null) {
                    paries[i].SetActive(true);
                }
            }

            this.Character.SetActive(true);
            this.Status.SetActive(true);
        }

        /// <summary>
        /// すべてのエフェクトを消す
        /// </summary>
        public void DisableAllParticles() {
            foreach (GameObject o in this.RParticles) {
                o.SetActive(false);
            }

            foreach (GameObject o in this.SRParticles) {
                o.SetActive(false);
            }

            foreach (GameObject o in this.LParticles) {
                o.SetActive(false);
            }

            foreach (GameObject o in this.GLParticles) {
                o.SetActive(false);
            }

            foreach (GameObject o in this.RAfterParticles) {
                o.SetActive(false);
            }

            foreach (GameObject o in this.SRAfterParticles) {
                o.SetActive(false);
            }

            foreach (GameObject o in this.LAfterParticles) {
                o.SetActive(false);
            }

            foreach (GameObject o in this.GLAfterParticles) {
                o.SetActive(false);
            }
        }
    }
}
