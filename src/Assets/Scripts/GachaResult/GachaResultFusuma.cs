/*
 * Sliding-door reveal for a gacha result. SetRarity picks the door and base sprites by rarity, and
 * Start records where both doors begin. Horizontal drags move the two doors apart symmetrically by
 * the accumulated distance; at 100 units the next and current animators are switched, raycasts are
 * blocked and the guide signs hidden. When isEnd is set, a drag instead plays a sound and sets the
 * "End" bool. isAnimation makes every later drag do nothing; AnimationEnd hides the object and
 * PlayParticle shows the particle and circle objects.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GachaResult {
public class GachaResultFusuma : MonoBehaviour, IBeginDragHandler, IDragHandler, IPointerClickHandler {
    [SerializeField]
    private Sprite[] FusumaLeftSprite;
    [SerializeField]
    private Sprite[] FusumaRightSprite;
    [SerializeField]
    private Sprite[] FusumaBaseSprite1;
    [SerializeField]
    private Image FusumaLeft;
    [SerializeField]
    private Image FusumaRight;
    [SerializeField]
    private Image Base;
    [SerializeField]
    private Animator currentAnimation;
    [SerializeField]
    private Animator nextAnimation;

    [SerializeField]
    private Animator circleAnimation;
    [SerializeField]
    private ParticleSystem liteParticle3;

    /// <summary>
    /// Threshold on the accumulated drag, measured in Input.mousePosition screen pixels.
    /// </summary>
    private float Distance = 100f;

    private Vector3 startPoint;
    public bool isRight = true;
    /// <summary>
    /// Signed drag accumulated across OnDrag calls; it is reset only when the drag goes against the
    /// chosen side.
    /// </summary>
    private float totalDistanceX;
    private bool isAnimation = false;

    private Vector3 leftFusumaStartPoint;
    private Vector3 rightFusumaStartPoint;
    #region public property

    public int rarity { get; private set; }

    public bool isEnd = false;
    [SerializeField]
    private GameObject guideSign;

    [SerializeField]
    private GameObject guideSignFusuma;
    #endregion

    // Use this for initialization
    void Start () {
        leftFusumaStartPoint= FusumaLeft.gameObject.transform.localPosition;
        rightFusumaStartPoint = FusumaRight.gameObject.transform.localPosition;

    }

    #region method
    public void SetRarity(int rarity)
    {
        this.rarity = rarity;
        // Each sprite changes only when its array has an entry for this rarity; otherwise the
        // current sprite stays.
        if(FusumaLeftSprite.Length > rarity)
        {
            FusumaLeft.sprite = FusumaLeftSprite[rarity];
        }
        if (FusumaRightSprite.Length > rarity)
        {
            FusumaRight.sprite = FusumaRightSprite[rarity];
        }
        if (FusumaBaseSprite1.Length > rarity)
        {
            Base.sprite = FusumaBaseSprite1[rarity];
        }
        if(isEnd)
        {
            // Keeps the current animator updating even while its renderers are not visible.
            currentAnimation.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }
        
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // The drag start point is taken from Input.mousePosition rather than from eventData.
        startPoint =  new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);

        // The half of the screen where the drag starts decides which direction opens the doors.
        if (startPoint.x >= Screen.width / 2)
        {
            this.isRight = true;
        }
        else
        {
            this.isRight = false;
        }

    }

    public void OnDrag(PointerEventData eventData)
    {
        if(this.isAnimation)
        {
            return;
        }
        if(this.isEnd)
        {
            util.MonoSingleton<AudioManager>.instance.PlaySE("se_0012");
            this.currentAnimation.SetBool("End", true);
            this.isAnimation = true;
            return;
        }
        // 毎フレーム移動距離を保存
        var after = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
        // Distance since the previous OnDrag call, added to the running total.
        float distanceX = after.x - startPoint.x;

        this.totalDistanceX += distanceX;

        // Starting on the right half, a rightward drag opens the doors, e.g. a total of 30 moves
        // the left door 30 left and the right door 30 right; a rightward total after a left-half
        // start is reset to 0, so the doors stay shut.
        if (this.totalDistanceX >= 0)
        {
            if (isRight == false)
            {
                this.totalDistanceX = 0;
            }
            FusumaLeft.gameObject.transform.localPosition = new Vector3(leftFusumaStartPoint.x - this.totalDistanceX, leftFusumaStartPoint.y, leftFusumaStartPoint.z);
            FusumaRight.gameObject.transform.localPosition = new Vector3(rightFusumaStartPoint.x + this.totalDistanceX, rightFusumaStartPoint.y, rightFusumaStartPoint.z);
        }
        else
        {
            // Mirror case: after a left-half start a leftward total also opens both doors, while a
            // leftward total after a right-half start is reset to 0.
            if (isRight == true)
            {
                this.totalDistanceX = 0;
            }
            //左
            FusumaLeft.gameObject.transform.localPosition = new Vector3(leftFusumaStartPoint.x + this.totalDistanceX, leftFusumaStartPoint.y, leftFusumaStartPoint.z);
            FusumaRight.gameObject.transform.localPosition = new Vector3(rightFusumaStartPoint.x - this.totalDistanceX, rightFusumaStartPoint.y, rightFusumaStartPoint.z);
        }

        //移動後の座標を入れる
        startPoint = after;


        //指定した距離になったらアニメーション開始
        if (Math.Abs(this.totalDistanceX) >= Distance)
        {
            util.MonoSingleton<AudioManager>.instance.PlaySE("se_0011");
            this.nextAnimation.SetBool("Start", true);
            this.currentAnimation.SetBool("Next", true);
            // Blocking raycasts off stops further pointer events reaching the current layer while
            // the transition plays.
            this.currentAnimation.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
            this.isAnimation = true;
            this.guideSign.SetActive(false);
            this.guideSignFusuma.SetActive(false);
        }
        // When the total is back at 0, the side is read again from the latest point, so the
        // opening direction can switch within the same drag.
        if(this.totalDistanceX == 0)
        {
            if (startPoint.x >= Screen.width / 2)
            {
                this.isRight = true;
            }
            else
            {
                this.isRight = false;
            }
        }
    }

    public void AnimationEnd()
    {

        // Deactivates the whole door object.
        this.gameObject.SetActive(false);
    }

    public void PlayParticle()
    {
        // Activates both objects; this method never deactivates them.
        this.liteParticle3.gameObject.SetActive(true);
        this.circleAnimation.gameObject.SetActive(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        
    }

    #endregion
}
}
