/*
 * Base for status windows. OpenAnime activates the object and scales it up from near zero. Close
 * scales it down with iTween, and when that tween ends, OnCompleteClose hides the object and calls
 * the stored callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace mst
{
	/// <summary>
	/// アイテムステータス情報ウィンドウの共通部分（開閉アニメと閉じたときのコールバック）
	/// </summary>
	public class BaseStatusInfo : MonoBehaviour
	{
		// 閉じるアニメが終わったときに呼ぶ
		Action callback;

		/// <summary>
		/// 閉じるアニメが終わったときのコールバックを設定する
		/// </summary>
		public void SetCallback(Action callback)
		{
			this.callback = callback;
		}

		/// <summary>
		/// 開くアニメ
		/// </summary>
		public void OpenAnime()
		{
			gameObject.SetActive(true);

			transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			// Stopping first cancels an open or close tween that is still running, so the two
			// tweens do not overlap.
			iTween.Stop(gameObject);
			iTween.ScaleTo(gameObject, def.GameSystem.OPEN_ANIME_HASH);
		}

		/// <summary>
		/// 閉じる（閉じるアニメのあとコールバック）
		/// </summary>
		public virtual void Close()
		{
			// Cloned so the keys added below go into a copy; Hashtable.Add throws on a key that is
			// already present.
			Hashtable closeAnimeHash = def.GameSystem.CLOSE_ANIME_HASH.Clone() as Hashtable;
			closeAnimeHash.Add("oncompletetarget", gameObject);
			// iTween calls this method by name, so renaming OnCompleteClose breaks the callback.
			closeAnimeHash.Add("oncomplete", "OnCompleteClose");

			iTween.Stop(gameObject);
			iTween.ScaleTo(gameObject, closeAnimeHash);
		}

		/// <summary>
		/// 閉じるアニメが終われば
		/// </summary>
		protected void OnCompleteClose()
		{
			gameObject.SetActive(false);

			if (callback != null)
			{
				callback();
			}
		}
	}
}
