/*
 * Plays the capture result animations. setSelection records which of three choices was made.
 * setFadeout starts the panel's success or fadeout clip and activates one of three animators with
 * a success or failed clip for that choice. AnimationFadeoutEnd shows the stored message in a
 * modal dialog that then calls the stored callback, and close hides the three animators and the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using def;

/// <summary>
/// 捕縛アニメーションパネルクラス
/// </summary>
public class CaptureAnimationPanel : MonoBehaviour 
{
	[SerializeField] private GameObject selectPanel; // パネル表示用のゲームオブジェクト
	[SerializeField] private Animator panelAnimator; // パネルアニメータ

	[SerializeField] private Animator sengiAnimator; // 絵馬アニメータ
	[SerializeField] private Animator kaijyuAnimator; // 絵馬アニメータ
	[SerializeField] private Animator shakuhouAnimator; // 絵馬アニメータ

	private System.Action<int> callbackFadeout; // フェードアウト後コールバック設定用デリゲート
	private string fadeoutMessage; // メッセージ
	private int selection;

	void Start () 
	{
		// Plays the intro clip from its first frame on layer 0; Start runs only the first time the
		// panel becomes active.
		panelAnimator.Play ( "AnimationPanel", 0, 0 );
	}

	void Update ()
	{
	}

	public void setSelection( int selection )
	{
		this.selection = selection;
	}

	/// <summary>
	/// アニメーション後に呼び出される処理.
	/// </summary>
	public void AnimationEnd ()
	{
	}

	/// <summary>
	/// フェードアウトアニメーションを開始する.
	/// </summary>
	/// <param name="isCapture">仲間になったか</param>
	/// <param name="isSuccess">成功＝true、失敗＝false</param>
	/// <param name="message">メッセージ</param>
	/// <param name="callback">コールバック</param>
	public void setFadeout ( bool isCapture, bool isSuccess, string message, System.Action<int> callback )
	{
		fadeoutMessage = message;
		callbackFadeout = callback;

		// isCapture picks the panel clip and isSuccess picks the clip for the chosen animator; the
		// two are independent.
		if ( isCapture )
		{
			panelAnimator.Play ( "AnimationSuccess", 0, 0 );
		}
		else
		{
			panelAnimator.Play ( "AnimationFadeout", 0, 0 );
		}

		if ( isSuccess )
		{
			// Selection 2 uses sengiAnimator and 1 uses kaijyuAnimator; any other value, including
			// 0, uses shakuhouAnimator.
			switch ( selection )
			{
			case 2:
				sengiAnimator.gameObject.SetActive( true );
				sengiAnimator.Play ( "CapturerSengiSuccess", 0, 0 );
				break;
			case 1:
				kaijyuAnimator.gameObject.SetActive( true );
				kaijyuAnimator.Play ( "CaptureKaijyuSuccess", 0, 0 );
				break;
			default:
				shakuhouAnimator.gameObject.SetActive( true );
				shakuhouAnimator.Play ( "CapturerShakuhouSuccess", 0, 0 );
				break;
			}
		}
		else
		{
			switch ( selection )
			{
			case 2:
				sengiAnimator.gameObject.SetActive( true );
				sengiAnimator.Play ( "CapturerSengiFailed", 0, 0 );
				break;
			case 1:
				kaijyuAnimator.gameObject.SetActive( true );
				kaijyuAnimator.Play ( "CaptureKaijyuFailed", 0, 0 );
				break;
			default:
				shakuhouAnimator.gameObject.SetActive( true );
				shakuhouAnimator.Play ( "CapturerShakuhouFailed", 0, 0 );
				break;
			}
		}
	}

	public void AnimationFadeoutEnd()
	{
		// Uses the message and callback saved by setFadeout, so setFadeout must run first.
		DialogManager.instance.modalDialog.Message( fadeoutMessage, null, callbackFadeout );
	}

	public void close()
	{
		// Deactivating all three animators ensures the next result shows only the animator it
		// activates.
		sengiAnimator.gameObject.SetActive( false );
		kaijyuAnimator.gameObject.SetActive( false );
		shakuhouAnimator.gameObject.SetActive( false );
		gameObject.SetActive( false );
	}
}
