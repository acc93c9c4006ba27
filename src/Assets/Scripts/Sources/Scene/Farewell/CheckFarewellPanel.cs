/*
 * Scales in a dialog showing the coins gained from a farewell and scales it out when the return
 * button is pressed. Once the close tween finishes, it hides itself and refreshes the farewell
 * scene's list.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using def;
using util;

public class CheckFarewellPanel : MonoBehaviour
{
		[SerializeField]
		private GameObject container;

		[SerializeField]
		private Text gameCoinText;

		[SerializeField]
		private FarewellScene farewellScene;

		private Hashtable closeAnimeHash;

		//クリックされたかそうでないか
		private bool isClickLock;

		void Start ()
		{
				//アニメ終了のタイミングでオブジェクトを削除するイベント設定
				closeAnimeHash = GameSystem.CLOSE_ANIME_HASH.Clone () as Hashtable;
				closeAnimeHash.Add ("oncompletetarget", gameObject);
				closeAnimeHash.Add ("oncomplete", "OnCompleteClose");
		}

		public void Open (response.response_Independence rsp, long addGameCoin)
		{
				// Clearing the lock lets the return button work again each time the dialog is
				// shown.
				isClickLock = false;

				// The long amount is cast to int before formatting, so values beyond the int range
				// do not display as given.
				gameCoinText.text = "銭貨 : " + ((int)addGameCoin).ToCommaFormat () + "枚";

				gameObject.SetActive (true);
				container.transform.localScale = new Vector3 (0, 0, 0);
				iTween.Stop (container);
				iTween.ScaleTo (container, GameSystem.OPEN_ANIME_HASH);
		}

		public void Close ()
		{
				iTween.Stop (container);
				iTween.ScaleTo (container, closeAnimeHash);
		}

		private void OnCompleteClose ()
		{
				gameObject.SetActive (false);

				//誰かが死んだので、おわかれ出来る志士を減らす
				gameObject.SetActive (false);
				farewellScene.Refresh ();
		}

		public void OnClick_ReturnButton ()
		{
				if (isClickLock) {
						return;
				}
				isClickLock = true;

				AudioManager.instance.PlayReturn ();
				Close ();
		}
}
