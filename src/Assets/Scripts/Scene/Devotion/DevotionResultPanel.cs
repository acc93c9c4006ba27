/*
 * Shows the devotion outcome with iTween scaling. A success dialog shows the stat label with its
 * old and new values, and a failure dialog appears when the two values are equal. When the close
 * tween finishes, the panel hides itself, closes the confirm panel and reopens the seed selection
 * panel, which reloads the character's stats.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using def;
using util;

namespace Devotion {
		public class DevotionResultPanel : MonoBehaviour
		{
				[Header ("Inspectors")]
				[SerializeField]
				private GameObject DialogSucceed;
				[SerializeField]
				private GameObject DialogFailed;

				[SerializeField]
				private Text textLabelBefore;
				[SerializeField]
				private Text textLabelAfter;

				[SerializeField]
				private Text textParamBefore;
				[SerializeField]
				private Text textParamAfter;

				[SerializeField]
				private DevotionSeedSelect seedSelectPanel;
				[SerializeField]
				private DevotionConfirmPanel confirmPanel;

				/// <summary>
				/// Blocks a second button press from starting another close; Open clears it.
				/// </summary>
				private bool isClickLock;

				private GameObject selectedDialog;

				private Hashtable closeAnimeHash;

				void Start ()
				{
						//アニメ終了のタイミングでオブジェクトを削除するイベント設定
						closeAnimeHash = GameSystem.CLOSE_ANIME_HASH.Clone () as Hashtable;
						// The shared close hash is cloned so that adding the completion callback
						// leaves the shared table unchanged.
						closeAnimeHash.Add ("oncompletetarget", gameObject);
						closeAnimeHash.Add ("oncomplete", "OnCompleteClose");
				}

				public void OnClick_Button ()
				{
						if (isClickLock)
								return;
						isClickLock = true;

						AudioManager.instance.PlayYes ();

						Close ();
				}

				public void Open (string label, int before, int after)
				{
						isClickLock = false;

						if (before != after) {
								DialogSucceed.SetActive (true);
								DialogFailed.SetActive (false);
								selectedDialog = DialogSucceed;
								textLabelBefore.text = label;
								textLabelAfter.text = label;
								textParamBefore.text = before.ToString ();
								textParamAfter.text = after.ToString ();
										
						} else {
								DialogSucceed.SetActive (false);
								DialogFailed.SetActive (true);
								selectedDialog = DialogFailed;
						}

						gameObject.SetActive (true);
						// Scale starts at zero so that the open tween grows the dialog from
						// nothing.
						selectedDialog.transform.localScale = new Vector3 (0, 0, 0);
						iTween.Stop (selectedDialog);
						iTween.ScaleTo (selectedDialog, GameSystem.OPEN_ANIME_HASH);
				}

				public void Close ()
				{
						iTween.Stop (selectedDialog);
						iTween.ScaleTo (selectedDialog, closeAnimeHash);
				}

				private void OnCompleteClose ()
				{
						//結果を見てるダイアログを消す
						gameObject.SetActive (false);

						//精進開始のための確認ダイアログを消す
						confirmPanel.Close ();

						//精進スキル選択画面開く
						seedSelectPanel.Open ();
				}
		
		}
}
