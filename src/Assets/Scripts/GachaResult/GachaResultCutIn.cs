/*
 * Turns on particle objects for a gacha result cut-in according to the rarity of an obtained
 * character. Start enables the rarity's start set using the first obtained character. AnimationEnd
 * enables its after set, plays a rarity sound for R and above, and shows the character and status
 * objects. NoCutin performs both steps for the character at gachaGetIndex. DisableAllParticles
 * switches off the R, SR, L and GL sets.
 */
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
        /// <summary>
        /// Shown, together with Status, at the end of AnimationEnd and NoCutin.
        /// </summary>
        [SerializeField]
        private GameObject Character;
        [SerializeField]
        private GameObject Status;

        /// <summary>
        /// 開始処理
        /// </summary>
        private void Start() {
            // The one-element array is replaced in every switch branch, because default shares the
            // C branch.
            GameObject[] particles = new GameObject[1];
            // Start always uses the first entry of gachaGetCharacters, not gachaGetIndex.
            switch ((Rarity)GameManager.instance.gachaGetCharacters[0].rare) {
                case Rarity.C:
                // Rarity values outside the listed cases fall back to the C set.
                default:
                    particles = new GameObject[this.CParticles.Length];
                    // The copy holds the same GameObject references, so activating its elements
                    // activates the scene objects.
                    this.CParticles.CopyTo(particles, 0);
                    break;

                case Rarity.UC:
                    particles = new GameObject[this.UCParticles.Length];
                    this.UCParticles.CopyTo(particles, 0);
                    break;

                case Rarity.R:
                    particles = new GameObject[this.RParticles.Length];
                    this.RParticles.CopyTo(particles, 0);
                    break;

                case Rarity.SR:
                    particles = new GameObject[this.SRParticles.Length];
                    this.SRParticles.CopyTo(particles, 0);
                    break;

                case Rarity.L:
                    particles = new GameObject[this.LParticles.Length];
                    this.LParticles.CopyTo(particles, 0);
                    break;

                case Rarity.GL:
                    particles = new GameObject[this.GLParticles.Length];
                    this.GLParticles.CopyTo(particles, 0);
                    break;
            }

            for (int i = 0; i < particles.Length; i++) {
                // Null slots are skipped, so the Inspector arrays may contain empty entries.
                if (particles[i] != null) {
                    particles[i].SetActive(true);
                }
            }
        }

        /// <summary>
        /// アニメーション終了時
        /// </summary>
        public void AnimationEnd() {
            GameObject[] particles = new GameObject[1];
            switch ((Rarity)GameManager.instance.gachaGetCharacters[0].rare) {
                case Rarity.C:
                default:
                    particles = new GameObject[this.CAfterParticles.Length];
                    this.CAfterParticles.CopyTo(particles, 0);
                    break;

                case Rarity.UC:
                    particles = new GameObject[this.UCAfterParticles.Length];
                    this.UCAfterParticles.CopyTo(particles, 0);
                    break;

                case Rarity.R:
                    // Sounds by rarity: R plays gacha1, SR gacha2, L and GL gacha3; C and UC are
                    // silent.
                    AudioManager.instance.PlaySE("gacha1");
                    particles = new GameObject[this.RAfterParticles.Length];
                    this.RAfterParticles.CopyTo(particles, 0);
                    break;

                case Rarity.SR:
                    AudioManager.instance.PlaySE("gacha2");
                    particles = new GameObject[this.SRAfterParticles.Length];
                    this.SRAfterParticles.CopyTo(particles, 0);
                    break;

                case Rarity.L:
                    AudioManager.instance.PlaySE("gacha3");
                    particles = new GameObject[this.LAfterParticles.Length];
                    this.LAfterParticles.CopyTo(particles, 0);
                    break;

                case Rarity.GL:
                    AudioManager.instance.PlaySE("gacha3");
                    particles = new GameObject[this.GLAfterParticles.Length];
                    this.GLAfterParticles.CopyTo(particles, 0);
                    break;
            }

            for (int i = 0; i < particles.Length; i++) {
                if (particles[i] != null) {
                    particles[i].SetActive(true);
                }
            }

            // Character and Status appear only after the after-particles have been enabled.
            this.Character.SetActive(true);
            this.Status.SetActive(true);
        }

        /// <summary>
        /// カットインがなかった時に処理を呼ぶ
        /// </summary>
        public void NoCutin() {
            GameObject[] particles = new GameObject[1];
            // Unlike Start and AnimationEnd, NoCutin reads the character at gachaGetIndex.
            switch ((Rarity)GameManager.instance.gachaGetCharacters[GameManager.instance.gachaGetIndex].rare) {
                case Rarity.C:
                default:
                    particles = new GameObject[this.CParticles.Length];
                    this.CParticles.CopyTo(particles, 0);
                    break;

                case Rarity.UC:
                    particles = new GameObject[this.UCParticles.Length];
                    this.UCParticles.CopyTo(particles, 0);
                    break;

                case Rarity.R:
                    particles = new GameObject[this.RParticles.Length];
                    this.RParticles.CopyTo(particles, 0);
                    break;

                case Rarity.SR:
                    particles = new GameObject[this.SRParticles.Length];
                    this.SRParticles.CopyTo(particles, 0);
                    break;

                case Rarity.L:
                    particles = new GameObject[this.LParticles.Length];
                    this.LParticles.CopyTo(particles, 0);
                    break;

                case Rarity.GL:
                    particles = new GameObject[this.GLParticles.Length];
                    this.GLParticles.CopyTo(particles, 0);
                    break;
            }

            for (int i = 0; i < particles.Length; i++) {
                if (particles[i] != null) {
                    particles[i].SetActive(true);
                }
            }

            // The second switch reuses the same particles variable for the after set and the same
            // rarity sounds as AnimationEnd.
            switch ((Rarity)GameManager.instance.gachaGetCharacters[GameManager.instance.gachaGetIndex].rare) {
                case Rarity.C:
                default:
                    particles = new GameObject[this.CAfterParticles.Length];
                    this.CAfterParticles.CopyTo(particles, 0);
                    break;

                case Rarity.UC:
                    particles = new GameObject[this.UCAfterParticles.Length];
                    this.UCAfterParticles.CopyTo(particles, 0);
                    break;

                case Rarity.R:
                    AudioManager.instance.PlaySE("gacha1");
                    particles = new GameObject[this.RAfterParticles.Length];
                    this.RAfterParticles.CopyTo(particles, 0);
                    break;

                case Rarity.SR:
                    AudioManager.instance.PlaySE("gacha2");
                    particles = new GameObject[this.SRAfterParticles.Length];
                    this.SRAfterParticles.CopyTo(particles, 0);
                    break;

                case Rarity.L:
                    AudioManager.instance.PlaySE("gacha3");
                    particles = new GameObject[this.LAfterParticles.Length];
                    this.LAfterParticles.CopyTo(particles, 0);
                    break;

                case Rarity.GL:
                    AudioManager.instance.PlaySE("gacha3");
                    particles = new GameObject[this.GLAfterParticles.Length];
                    this.GLAfterParticles.CopyTo(particles, 0);
                    break;
            }

            for (int i = 0; i < particles.Length; i++) {
                if (particles[i] != null) {
                    particles[i].SetActive(true);
                }
            }

            this.Character.SetActive(true);
            this.Status.SetActive(true);
        }

        /// <summary>
        /// すべてのエフェクトを消す
        /// </summary>
        public void DisableAllParticles() {
            // Only the R, SR, L and GL sets are switched off; the C and UC sets, Character and
            // Status keep their state.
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
