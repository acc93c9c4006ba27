/*
 * Detects a long press on a UI element. Pointer down sets a flag and schedules CheckButtonPress
 * after LONG_TOUCH_DURATION. Releasing before then cancels it, otherwise OnLongTap fires once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 長押し判定を検出するクラス
/// 
/// trueとか着たらコールバックで呼ばれる
/// </summary>
public class LongTap : MonoBehaviour , IPointerDownHandler, IPointerUpHandler{
	private bool isPressed;

	//デリゲート型
	public delegate void LongTapCallback ();
	//イベント用型
	public event LongTapCallback OnLongTap;
	
	void Start () {
	}

	//ポインターが押されたとき
	public void OnPointerDown(PointerEventData eventData) {
		isPressed=true;

		Invoke("CheckButtonPress",def.GameSystem.LONG_TOUCH_DURATION);//.3秒後に状態監視する。
	}

	//ボタン押しを検知
	void CheckButtonPress() {
		if (isPressed) {//押していたら
			// Clearing the flag first means the later pointer-up does not try to cancel, and the
			// event fires only once per press.
			isPressed=false;
			//実行する
			if(OnLongTap != null)
				OnLongTap ();
		}
	}

	//ボタンが離れた場合
	public void OnPointerUp(PointerEventData eventData) {
		if (isPressed) {//タップで終了させたので
			isPressed=false;
			// CancelInvoke with no arguments cancels every pending Invoke on this behaviour.
			CancelInvoke ();//Invokeの実行をキャンセル。
		}
	}
}
