using System;

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// タップされたらコールバックを呼ぶ。
/// 演出のスキップやバナーなど、ボタンではないオブジェクトのタップを受ける。
/// </summary>
public class ClickCallback : MonoBehaviour, IPointerClickHandler {

	private Action callback;

	/// <summary>
	/// タップ時のコールバックを設定する（前の設定は置き換える）
	/// </summary>
	public void SetCallback (Action callback){
		this.callback = callback;
	}

	/// <summary>
	/// タップされた
	/// </summary>
	public void OnPointerClick (PointerEventData eventData){
		if (this.callback != null){
			this.callback();
		}
	}
}
