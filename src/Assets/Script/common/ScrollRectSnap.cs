/*
 * Extends ScrollRect so that horizontal content snaps to whole pages, one page per child of
 * content. The drag overrides count drag frames and add up horizontal movement; OnEndDrag turns
 * that into a target page or the nearest snap point, and the page buttons set a target directly.
 * MoveScrollPositionX then eases normalizedPosition toward targetPosition each frame and, on
 * arrival, syncs the toggle group, updates the arrow images and raises OnFinishSnap with the page.
 * Page p maps to a normalized x of p / (childCount - 1); e.g. page 2 of 5 children is 0.5.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScrollRectSnap : ScrollRect
{
	// Inspector
	[Header("Inspector")]
	[SerializeField]
	private RectTransform cell;
	[SerializeField]
	private ToggleGroup toggleGroup;
	[SerializeField]
	private Image scrollSingeLeft;
	[SerializeField]
	private Image scrollSingeRight;

	[SerializeField]
	private float smooth = 10f;	// 画面スクロールにかかる時間
	[SerializeField]
	private int swipe_count_threshold = 5;	// スワイプする間に動かしたフレームの長さ
	[SerializeField]
	private float swipe_move_threshold = 60f;	// スワイプだと判断できる、スワイプ中に動かした移動量

	private int dragCount;	// スワイプ中に画面を動かしたフレームの長さ
	private float swipeMoveX;	// スワイプ中に画面を動かした移動量
	private const float SCROLL_MIN = 0f;
	private const float SCROLL_MAX = 1f;
	private Vector2 targetPosition;	// 移動先の位置
	private int beginPage;	// ドラッグ開始時のページNo
	private bool isToggle;	// トグルで指示があったかどうかのフラグ

	public delegate void FinishSnapCallback (int page);
	public event FinishSnapCallback OnFinishSnap;	// ドラッグ完了でターンを始めたい時に使う.

	protected override void Start ()
	{
		base.Start ();
		targetPosition = normalizedPosition;
		ChangeScrollSign ();
	}

	/// <summary>
	/// ドラッグイベントの処理のためのメソッド.
	/// </summary>
	public override void OnBeginDrag (UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnBeginDrag (eventData);
		dragCount = 0;
		swipeMoveX = 0f;

		beginPage = GetPageX ();	// ドラッグ開始時のページ番号を記憶.
		// Stops any running snap so it does not pull against the drag.
		StopAllCoroutines ();
	}

	public override void OnDrag (UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnDrag (eventData);
		dragCount++;
		swipeMoveX += eventData.delta.x;
	}

	public override void OnEndDrag (UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnEndDrag (eventData);

		// スワイプとして動かしていたかどうか
		if (dragCount <= swipe_count_threshold) {

			// 左スワイプ
			if (swipeMoveX < -swipe_move_threshold) {
				// A short drag (at most 5 frames by default) moving more than 60 units left counts
				// as a swipe to the next page; SetPageX clamps it at the last page.
				targetPosition = SetPageX (beginPage += 1);
			}
			// 右スワイプ
			else if (swipeMoveX > swipe_move_threshold) {
				// A swipe right goes back one page and is clamped at page 0.
				targetPosition = SetPageX (beginPage -= 1);
			}
			// スワイプしてなかったのでスナップ処理
			else {
				targetPosition = SearchSnapPositionX ();
			}
		}
		// スワイプではないので、スナップ処理
		else {
			// 停止位置を検索
			targetPosition = SearchSnapPositionX ();
		}

		// スクロールを移動
		StartCoroutine (MoveScrollPositionX ());
	}

	private IEnumerator MoveScrollPositionX ()
	{
		// Each frame covers smooth * deltaTime of the remaining gap, e.g. 10 × 0.016 is about 16%;
		// within 0.002 the position jumps to the target so the exact-equality test can end the
		// loop.
		while (normalizedPosition != targetPosition) {
			//滑らかにスクロール
			if (Vector2.Distance (normalizedPosition, targetPosition) > 0.002f) {
				normalizedPosition = Vector2.Lerp (normalizedPosition, targetPosition, smooth * Time.deltaTime);
			} else {
				// カーソルが目標位置に非常に近くなった時は、端数分を飛び越えて確定
				normalizedPosition = targetPosition;
			}
			yield return null;
		}

		// 停止位置に来たら処理を終了する
		ChangeTogglePosition ();
		// The arrows and the finish callback use the page read back from the settled position.
		ChangeScrollSign ();
		if (OnFinishSnap != null) {
			OnFinishSnap (GetPageX ());
		}
	}

	/// <summary>
	/// スクロールの停止位置を求めるメソッド
	/// </summary>
	private Vector2 SearchSnapPositionX ()
	{
		// スクロール値を初期化
		float x = SCROLL_MIN;

		// 子オブジェクトの最大数を求める
		int MaxChildCount = content.transform.childCount - 1;

		// スクロールバーが横の場合
		if (horizontal) {
			// With one child or none the divisor would be 0 or below, so x stays 0. E.g. 5
			// children at position 0.6: round(0.6 × 4) / 4 = 0.5.
			if (content.transform.childCount > 1) {
				// スナップ位置を求める	
				x = Mathf.Round (horizontalNormalizedPosition * MaxChildCount) / MaxChildCount;
			}
		} else {
			// When not horizontal, the current x is kept.
			x = normalizedPosition.x;
		}

		return new Vector2 (x, normalizedPosition.y);
	}

	/// <summary>
	/// 現在のページ番号（子オブジェクトの番号）を取得する
	/// 0からスタート
	/// </summary>
	private int GetPageX ()
	{
		int MaxChildCount = content.transform.childCount - 1;
		// Same rounding as the snap, e.g. 0.6 with 5 children gives page 2.
		return Mathf.RoundToInt (horizontalNormalizedPosition * MaxChildCount);
	}

	/// <summary>
	/// ページ番号が前もしくは後ろに行き過ぎないように制限する
	/// </summary>
	/// <param name="page">インデックス番号</param>
	private int CheckPageX (int page)
	{
		int MaxChildCount = content.transform.childCount - 1;

		// 番号が親以上だった場合
		if (page > MaxChildCount) {
			page = MaxChildCount;
		}
		// 0未満だった場合
		else if (page < 0) {
			page = 0;
		}

		return page;
	}

	private Vector2 SetPageX (int index)
	{
		// One child or none maps to 0; otherwise the clamped page is divided by the last index.
		float x = content.transform.childCount > 1 ? CheckPageX (index) / (float)(content.transform.childCount - 1) : SCROLL_MIN;

		return new Vector2 (CheckScrollPositionX (x), normalizedPosition.y);
	}

	/// <summary>
	/// スライド座標の最大最小制限チェック.
	/// </summary>
	private float CheckScrollPositionX (float x)
	{
		if (x > SCROLL_MAX) {
			x = SCROLL_MAX;
		} else if (x < SCROLL_MIN) {
			x = SCROLL_MIN;
		}

		return x;
	}

	/// <summary>
	/// 画面のデータを更新するためのメソッド
	/// 例：ターンを更新する処理を呼びたい時
	/// </summary>
	/// <param name="index">現在のページ番号（子オブジェクトの番号）</param>
	public void OnClick_SetPage (int index)
	{
		// Tells ChangeTogglePosition that the toggle already shows this page, so it is not set
		// again.
		isToggle = true;
		targetPosition = SetPageX (CheckPageX (index));
		StartCoroutine (MoveScrollPositionX ());
	}

	/// <summary>
	/// 次へボタンを押した時のメソッド
	/// </summary>
	public void OnClick_NextPage ()
	{
		int prevIndex = GetPageX ();

		// Clamped, so Next at the last page targets that same page.
		int nextIndex = CheckPageX (prevIndex += 1);
		targetPosition = SetPageX (nextIndex);
		StartCoroutine (MoveScrollPositionX ());
	}

	/// <summary>
	/// 前へボタンを押した時のメソッド
	/// </summary>
	public void OnClick_PrevPage ()
	{
		int prevIndex = GetPageX ();

		int nextIndex = CheckPageX (prevIndex -= 1);
		targetPosition = SetPageX (nextIndex);
		StartCoroutine (MoveScrollPositionX ());
	}

	/// <summary>
	/// トグルの位置更新用のメソッド
	/// </summary>
	private void ChangeTogglePosition ()
	{
		// The flag is cleared on return, so only the first settled move after a toggle click is
		// skipped.
		if (toggleGroup == null || isToggle) {
			isToggle = false;
			return;
		}

		int currentIndex = GetPageX ();

		// Reads the toggle at the child index equal to the page, so the toggles must be in page
		// order.
		Toggle obj = toggleGroup.transform.GetChild (currentIndex).GetComponent<Toggle> ();
		if (obj != null) {
			obj.isOn = true;
		}
	}

	/// <summary>
	/// 矢印表示/非表示
	/// </summary>
	private void ChangeScrollSign ()
	{
		if (scrollSingeLeft == null || scrollSingeRight == null) {
			return;
		}

		int currentIndex = GetPageX ();
		// The branches are checked in order, so with a single child, page 0 hides the left arrow
		// and shows the right one.
		if (currentIndex == 0) {
			scrollSingeLeft.enabled = false;
			scrollSingeRight.enabled = true;
		} else if (currentIndex == content.transform.childCount - 1) {
			scrollSingeLeft.enabled = true;
			scrollSingeRight.enabled = false;
		} else {
			scrollSingeLeft.enabled = true;
			scrollSingeRight.enabled = true;
		}
	}
}
