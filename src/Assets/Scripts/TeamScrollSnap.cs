/*
 * Snaps a horizontal ScrollRect to whole team pages after a drag and keeps a toggle group in step
 * with the current page. The page count comes from the content's child count at Start. OnEndDrag
 * rounds the release position to the nearest page and stores it as targetPosition. Update glides
 * toward that target while no drag is active, then syncs the toggle once it snaps. SetPageX sets
 * the target from a page index; for example, index 2 with horizontalPages 2 gives x = 1.0 and
 * leaves y unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TeamScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler {
    [SerializeField] private GameObject content;
    [SerializeField] private GameObject team;
    [SerializeField] private ToggleGroup toggleGroup;
    [SerializeField] private float smooth = 10;

    private const float SCROLL_MIN = 0f;
    private const float SCROLL_MAX = 1f;

    private ScrollRect scrollRect;

    /// <summary>
    /// One less than the child count. It is the number of gaps between pages, used to map the 0..1
    /// position to a page index.
    /// </summary>
    private int horizontalPages;        // 総ページ数
    private int count = 1;              // チーム数

    private Vector2 targetPosition;     // スクロール先
    private bool isDrag;                // ドラッグ操作中かどうか
    /// <summary>
    /// Last page whose toggle was turned on. It starts at 0, so page 0 never turns its toggle on
    /// here until another page has been reached.
    /// </summary>
    private int prePages;

    void Start() {
        scrollRect = GetComponent<ScrollRect>();
        count = scrollRect.content.transform.childCount;
        horizontalPages = count - 1;
    }

    /// <summary>
    /// Before any drag or SetPageX call, targetPosition is (0,0), so the view glides to that corner
    /// after start.
    /// </summary>
    void Update() {
        //ドラッグ中で無い場合はupdateで滑らせる
        if(!isDrag && scrollRect.normalizedPosition != targetPosition) {
            //線形補間で値を入れる
            if(Vector2.Distance(scrollRect.normalizedPosition, targetPosition) > 0.002f) {
                // The step fraction is smooth*deltaTime, so with smooth 10 at 60 fps about 17% of
                // the remaining distance is covered each frame.
                scrollRect.normalizedPosition = Vector2.Lerp(scrollRect.normalizedPosition, targetPosition, smooth * Time.deltaTime);
            } else {
                scrollRect.normalizedPosition = targetPosition;
                ChangeTogglePosition();
            }
        }
    }

    /*
     * ドラッグで呼ばれる処理
     * eventData 開始オブジェクトのデータ
     */
    public void OnBeginDrag(PointerEventData eventData) {
        isDrag = true;	//ドラッグ中
    }

    /*
     * ドラッグ終了時に呼ばれる処理
     * eventData 終了オブジェクトのデータ
     */
    public void OnEndDrag(PointerEventData eventData) {
        isDrag = false;
        targetPosition = SearchSnapPosition();
        // Toggles are synced from the release position, not the snapped one. Update syncs them
        // again when the snap completes.
        ChangeTogglePosition();
    }

    /*
     * 近いページスクロールポジションを探す
     * 移り変わった座標
     */
    private Vector2 SearchSnapPosition() {
        float x = 0;
        // y is never changed below, so the snap target's vertical position is always 0.
        float y = 0;

        if(scrollRect.horizontal) {	//横方向にスクロールがある場合

            // Example: with 3 teams (horizontalPages 2), a release at 0.7 gives round(1.4) = 1, so
            // x = 0.5.
            if(horizontalPages > 0) {
                //水平スクロール位置(0~1)を水平方向ページ数で乗算をしてページ位置に丸めて再度0~1に戻している
                x = Mathf.Round(scrollRect.horizontalNormalizedPosition * horizontalPages) / horizontalPages;
            }
        } else {
            // When horizontal scrolling is off, the current x position is kept.
            x = scrollRect.normalizedPosition.x;
        }
        //移り変わった座標を返す
        return new Vector2(x, y);
    }

    /*
     * スクロールポジションが正常な値か判断する
     * pos 水平スクロール位置(0~1)
     * 正常なポジション
     */
    private float CheckPositionX(float x) {
        //上限が1以上であれば1でクランプ
        if(x > SCROLL_MAX) {
            x = SCROLL_MAX;
        }
        //下限が0以下であれば0でクランプ
        else if(x < SCROLL_MIN) {
            x = SCROLL_MIN;
        }
        return x;
    }

    /*
     * 指定したページの位置に移すための処理
     * index ページ番号
     */
    public void SetPageX(int index) {
        //総ページに対して移動すべきページ位置を割る
        float x = (float)index / horizontalPages;
        //指定ポジションが正常な値なら入れる
        targetPosition.x = CheckPositionX(x);
    }

    /*
     * トグルの現在スクロール位置を取得する
     * 現在スクロール位置
     */
    private int GetTogglePosition() {
        //水平スクロール位置(0~1)を水平方向ページ数で乗算をしてページ位置に丸めている
        return Mathf.RoundToInt(scrollRect.horizontalNormalizedPosition * horizontalPages);
    }

    /*
     * トグルの位置を変更する
     */
    private void ChangeTogglePosition() {
        // Without a toggle group nothing happens. Toggles are matched to pages by child index, so
        // the group needs at least one child per page.
        if(toggleGroup != null) {
            //現在スクロール位置を取得する
            int nowPage = GetTogglePosition();

            //前回のスクロールポジションとは異なるかチェック
            if(prePages != nowPage) {
                //現在の番号と一致したトグルのチェックを入れる
                var toggle = toggleGroup.transform.GetChild(nowPage).GetComponent<Toggle>();
                // prePages is updated only when a Toggle is found, so a page without one is tried
                // again on the next call.
                if(toggle != null) {
                    toggle.isOn = true;
                    prePages = nowPage;	//スクロール位置を格納
                }
            }
        }
    }
}
