/*
 * Shows the terms-check panel with an iTween scale animation and closes it the same way. Open
 * grows the frame from zero scale. Close runs the shared close tween and deactivates the object
 * only when the tween completes. The terms button opens the agreement page in a web view.
 */
using def;
using Dialog;
using UnityEngine;

/// <summary>
/// 規約確認パネルクラス
/// </summary>
public class TitleCheckTermsPanel : MonoBehaviour {

    [SerializeField]
    private GameObject frame;

    [SerializeField]
    private WebViewDialog webViewDialog;

    /// <summary>
    /// 規約確認パネルを開く
    /// </summary>
    public void Open(){
        gameObject.SetActive( true );

        // The scale is reset to zero before tweening, so the frame grows from nothing even if it
        // is reopened mid-close.
        frame.transform.localScale = new Vector3( 0.0f, 0.0f, 0.0f );
        // Stopping first keeps an unfinished close tween from running against the open.
        iTween.Stop( frame );
        iTween.ScaleTo( frame, GameSystem.OPEN_ANIME_HASH );
    }

    /// <summary>
    /// 規約確認パネルを閉じる
    /// </summary>
    public void Close(){
        // Keys are added to a clone because adding them to the shared table would change it for
        // every caller. Hashtable.Add would also throw on a second call with the same key.
        System.Collections.Hashtable paramsClone = GameSystem.CLOSE_ANIME_HASH.Clone() as System.Collections.Hashtable;
        paramsClone.Add( "oncompletetarget", gameObject );
        // iTween calls the method named here on oncompletetarget when the tween ends, which is how
        // the private OnCompleteClose runs.
        paramsClone.Add( "oncomplete", "OnCompleteClose" );
        iTween.Stop( frame );
        iTween.ScaleTo( frame, paramsClone );
    }

    /// <summary>
    /// 規約ボタン押下コールバック
    /// </summary>
    public void OnClick_OpenTerms(){
        AudioManager.instance.PlayYes();
        webViewDialog.Open( URL.AGREEMENT );
    }

    /// <summary>
    /// もどるボタン押下コールバック
    /// </summary>
    public void OnClick_No(){
        AudioManager.instance.PlayNo();
        Close();
    }

    /// <summary>
    /// 規約確認パネル終了時処理
    /// </summary>
    private void OnCompleteClose(){
        // Deactivation waits until the close tween has finished, so the shrink animation is
        // visible.
        gameObject.SetActive( false );
    }
}
