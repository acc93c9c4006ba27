/*
 * A cell in the character book list. It holds its CharacterBook entry, shows the character icon
 * only for discovered entries, and can play a short pulse.
 */
using def;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace PictureBook {
    public class CharacterBookCellButton : MonoBehaviour {
        [Header("Inspector")]
        [SerializeField] private float smooth = 100f;

        public CharacterBook cBook { get; private set; }

        private void Start() {
            transform.localScale = Vector3.one;
        }

        public void SetInformation(CharacterBook book) {
            cBook = book;
            if (book.display != 0) {
                GetComponent<Image>().sprite = AssetBundleKeeper.GetCharaIcon(book.id);
            }
        }

        public void UnknownAnimation() {
            // Stopping running coroutines first makes repeated taps restart the pulse instead of
            // stacking pulses.
            StopAllCoroutines();
            StartCoroutine(ScalingAnimation());
        }

        private IEnumerator ScalingAnimation() {
            // Scales to 1.1, then 0.9, then back to 1. Lerp clamps its fraction to 1, so with
            // smooth 100 at 60 fps (fraction 1.6) each step reaches its target in one frame.
            Vector3[] targetScale = { new Vector3(1.1f, 1.1f, 1.0f), new Vector3(0.9f, 0.9f, 1.0f), Vector3.one };
            for (int i = 0; i < targetScale.Length;) {
                while (transform.localScale != targetScale[i]) {
                    // 線形補間で値を入れる
                    if (Vector3.Distance(transform.localScale, targetScale[i]) > 0.002f) {
                        transform.localScale = Vector3.Lerp(transform.localScale, targetScale[i], smooth * UnityEngine.Time.deltaTime);
                    } else {
                        transform.localScale = targetScale[i];
                    }
                    yield return null;
                }
                i++;
            }
        }
    }
}
