/*
 * Shows one equipped item's name and lock icon, and opens its item status panel on a long press.
 * setInfomation stores the individual id, the status type and a linked ChangeButton. A long press
 * opens the panel with that type and id only when the id is positive. When the panel closes after
 * a lock change, both this button's icon and the linked ChangeButton's lock are flipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using common;

/// <summary>
/// StatusEquipButtonを表すスクリプト
/// </summary>
public class StatusEquipButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler
{
	#region Prefab変数

	[SerializeField]
	Text		equipText;		// 装備名
	[SerializeField]
	GameObject	lockIcon;		// 装備ロック
	[Header("Prefab")]
	[SerializeField]
	ItemStatus itemStatus;

	#endregion

	#region メンバ変数
	private bool isPressed;								// ボタンが押されているか
	private long trnId;									// アイテム個体ID
	private Status.ChangeButton cb;
	private ItemStatus.ItemStatusType itemStatusType = ItemStatus.ItemStatusType.None;
	#endregion

	#region 初期化

	void Start()
	{
	}

	/// <summary>
	/// 情報設定
	/// </summary>
	/// <param name="name">装備名</param>
	/// <param name="trnId">アイテム個体ID</param>
	/// <param name="statusType">装備種別</param>
	/// <param name="isLock">ロック状態</param>
	/// <param name="cb">連動する変更ボタン</param>
	public void setInfomation(string name, long trnId, ItemStatus.ItemStatusType statusType, bool isLock,Status.ChangeButton cb)
	{
		//文字列取得
		equipText.text = name;
		this.trnId = trnId;
		this.itemStatusType = statusType;
		this.lockIcon.SetActive(isLock);
		this.cb = cb;
	}

	/// <summary>
	/// 変更ボタン設定
	/// </summary>
	/// <param name="cb">連動する変更ボタン</param>
	public void setChangeButton(Status.ChangeButton cb)
	{
		this.cb = cb;
	}

	/// <summary>
	/// アイテム画像をタップした時の処理
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerDown(PointerEventData eventData) {
		isPressed = true;
		Invoke("CheckButtonPress", def.GameSystem.LONG_TOUCH_DURATION);
	}

	private void CheckButtonPress() {
		if (this.isPressed) {
			this.isPressed = false;
			
			// trnId stays 0 until setInfomation runs, so an unset button opens nothing.
			if (trnId > 0)
			{
				//アイテムステータスを見る
				//アイテムレベルだからIdから表示する
				itemStatus.Open(itemStatusType, this.trnId);
				itemStatus.setCallbackClose((i) => { this.itemStatusCloseCallback(i); });
			}
				
		}
	}
	
	public void OnPointerUp(PointerEventData eventData) {
		if (this.isPressed) {
			this.isPressed = false;
			this.CancelInvoke();
		}
	}

	//exitされた場合もinvokeをキャンセルする
	public void OnPointerExit(PointerEventData eventData){
		// Only the pending check is cancelled; isPressed stays set until the pointer comes up.
		this.CancelInvoke();
	}
	#endregion


	public void itemStatusCloseCallback(long i)
	{
		//ロック状態に変更されていた時
		if (util.MonoSingleton<GameManager>.instance.isChangeLockItemStatus)
		{
			// The icon toggles its current state rather than reading the item's stored lock.
			this.lockIcon.SetActive(!this.lockIcon.activeSelf);
			if(this.cb != null){
				this.cb.changeLockImage();
			}
		}
	}


}
