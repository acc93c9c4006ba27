/*
 * Runs an in-game rating prompt. Open shows a question and resets the stars. Star taps set a rate
 * from 1 to 5 and unlock the review button, which reports the rate and shows a reply. Only a rate
 * of 5 goes further: the first time it posts a register request and swaps to the store button in
 * the callback, and once RegisterFlag is 2 it swaps at once. The store button reports to analytics
 * and opens the store URL.
 */
using UnityEngine;
using UnityEngine.UI;
using def;
using send;
using response;

namespace Dialog {
  public class ReviewDialog : MonoBehaviour {

    // ================================================================================
    // Inspector
    // ================================================================================
    [Header("Inspector")]
    [SerializeField] private Button reviewButton = null;                 // 操作ボタン
    [SerializeField] private Button storeButton = null;                  // 操作ボタン
    [SerializeField] private Image[] starButton = null;                  // 目玉配列
    [SerializeField] private Sprite[] star = null;                       // 目玉のスプライト
    [SerializeField] private Text fukidashiText = null;                  // 吹き出しテキスト
    [SerializeField] private Button returnButton = null;                  // キャンセルボタン
    /// <summary>
    /// questionString is indexed by the ReviewType value in Open. responseString index 0 is the
    /// reply for rates below 5 and index 1 is the reply for 5.
    /// </summary>
    [Multiline]  public string[] questionString;
    [Multiline]  public string[] responseString;

    /// <summary>
    /// Stays 0 until a star is picked, then becomes the star index plus one.
    /// </summary>
    private int rate = 0;                                               // 今回の評価値

    // ================================================================================
    // UnityEngine
    // ================================================================================
    void Start () {}

    // ui event
    // ================================================================================
    public void Open(ReviewType type){                                 // 開く処理
      fukidashiText.text = questionString[(int)type];

      for (var i = 0; i < starButton.Length; i++) {                    // 目玉配列数分
        starButton[i].sprite = star[0];                                //  初期状態（まだ選択してない）にしておく
        starButton[i].GetComponent<Button>().interactable = true;
        
      }                


      // The review button stays disabled until a star is picked, so a rate of 0 is never reported.
      reviewButton.interactable = false;                               // 操作ボタン封印                       
      this.gameObject.SetActive(true);                                 // 表示開始
      storeButton.gameObject.SetActive(false);                         // 表示開始
      reviewButton.gameObject.SetActive(true);                         // 表示開始
                                                                       
    }

    public void Close(){                                               // 閉じる処理
      util.MonoSingleton<AudioManager>.instance.PlayReturn();          // 効果音
      this.gameObject.SetActive(false);                                // 表示終了
    }

    public void OnClick_StarButton(int n){                             // 目玉ボタン押下
      util.MonoSingleton<AudioManager>.instance.PlayYes();             // 効果音
      
      for (var i = 0; i < starButton.Length; i++) {                    // 目玉配列数分
        // Stars 0 through n are filled. For n = 2 the first three are filled and rate becomes 3.
        if (i > n) {                                                   // 要素のインデックスが選択されたボタンより大きければ 
          starButton[i].sprite = star[0];                              //  初期状態（まだ選択してない）にしておく
        } else {                                                       // それ以外の要素
          starButton[i].sprite = star[1];                              //  選択状態にしておく
        }
      }
      rate = n + 1;

      reviewButton.interactable = true;                                // 操作ボタン封印を解く                       
    }

    public void OnClick_ReviewButton(){                                // レビューボタン押下

      util.MonoSingleton<AudioManager>.instance.PlayYes();             // 効果音

      // All stars are locked after submitting, so the rate cannot change.
      for (var i = 0; i < starButton.Length; i++) {
        starButton[i].GetComponent<Button>().interactable = false;
      }

      returnButton.gameObject.SetActive(true);                        //もどるボタン有効化

      util.AnalyticsHelper.Review(rate);


      if (rate != 5){    
        fukidashiText.text = responseString[0];                       // 星5以外は通信しない

        reviewButton.interactable = false;  
        // 操作ボタン封印                       

      } else {                                                        // 星5だったら
        fukidashiText.text = responseString[1];                       // ストアに感謝とその誘導

        // A RegisterFlag of 2 marks the register call as done, so later 5-star ratings skip the
        // server.
        if (PlayerPrefsHelper.RegisterFlag != 2) {                    // レビュー済フラグがたってなかったら

          util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();

          var rowPlayer = PlayerDatabase.GetPlayerInfoData();
          // The request carries soul_id taken from the local player data.
          var send = new send_Register(rowPlayer["soul_id"].ToString());                               // httpサーバー用のクエリ作成
          util.MonoSingleton<HttpManager>.instance.Post(URL.REGISTER, send, this.registerCallback);
          

        }else{                                                         // フラグがたってたら

          storeButton.gameObject.SetActive(true);                      // 表示切り替え
          reviewButton.gameObject.SetActive(false);                    // 表示切り替え
        }
      }
    }




    public void registerCallback(string data){                        // 通信後のコールバック

      Debug.Log(data);
      // The wait dialog is closed and the buttons are swapped before the response is checked, so
      // the store button appears whatever the result.
      util.MonoSingleton<DialogManager>.instance.waitDialog.Close();

      storeButton.gameObject.SetActive(true);                         // 表示切り替え
      reviewButton.gameObject.SetActive(false);                       // 表示切り替え

      ResponseBase result;

      // A failed check shows the server message and stops, unless its code is 514. Code 514 falls
      // through and sets the flag the same way a success does.
      if (!util.ResponseHelper.CheckResponse(data, out result)) {

        if (result.message.code != 514) {
          
          util.MonoSingleton<DialogManager>.instance.modalDialog.Message(result.message.message, "サーバーエラー");

          return;
        }

      }

      PlayerPrefsHelper.RegisterFlag = 2;                             // レビュー完了フラグオン

    }


    public void OnClick_StoreButton() {

      util.AnalyticsHelper.ReviewToStore();

      Application.OpenURL(URL.STORE);
    }

  }




}
