/*
 * Checks a server JSON response and sends each failure to its dialog: no network or an empty body,
 * server error codes, a forced update, or a relogin request. On success it persists the returned
 * player record and passes it to MenuManager, returning true only when the caller may use the
 * result. The store URL waits in a static field between the update dialog and its button callback.
 */
using UnityEngine;
using System;

namespace util
{
    public class ResponseHelper
    {
        static string storeUrl = string.Empty;

        /// <summary>
        /// レスポンス判定
        /// Dialog.ModalDialogのあるシーンで使用すること
        /// </summary>
        /// <typeparam name="T">response.ResponseBase型であれば何でも</typeparam>
        /// <param name="json">サーバから返却されたJSON形式のデータ</param>
        /// <param name="t">
        /// out引数...返却用JSONからシリアライズされたクラス
        /// 使用するクラスプロパティの初期化は必ず行ってください
        /// </param>
        /// <param name="modalDialog">
        /// 使用予定がない場合はnullを代入
        /// ない場合はダイアログ表示されません
        /// Dialogインスタンスが登録されている場合
        /// </param>
        /// <param name="isErrorToTitle">
        /// True=エラー表示OKボタンで強制的にタイトルへ戻る
        /// </param>
        public static bool CheckResponse<T>(
            string json, out T t, 
            Dialog.ModalDialog modalDialog = null, 
            bool isErrorToTitle = false,
            bool isReloginToTitle = true,
            System.Action<int> errorDialogCallback = null) where T : response.ResponseBase
        {
            // t stays null on the early no-network return and when parsing throws; otherwise it
            // holds the parsed object even when false is returned.
            t = null;
            // レスポンスなし、電波状態がおかしい場合、非通信状態でエラーダイアログ表示
            // compress応答エラーの場合はjson=Bad Gateway
            if (string.IsNullOrEmpty(json)
                || Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (modalDialog != null)
                {
                    modalDialog.ErrorMessage(Dialog.ErrorType.ConnectError, false, errorDialogCallback);
                }
                return false;
            }

            try
            {
                // レスポンスをJSON形式に変換
                t = JsonUtility.FromJson<T>(json);

                if (t.IsError)
                {
                    // These codes send the player back to the title whatever the caller passed as
                    // isErrorToTitle.
                    if (t.message.code == 2
                        || t.message.code == 200001
                        || t.message.code == 200002)
                    {
                        isErrorToTitle = true;
                    }
                    
                    if(t.message.code == 100001)
                    {
                        // Saved before the dialog opens because MoveStore runs later from the
                        // button and reads only this field; a later update response overwrites it.
                        storeUrl = t.store_url;
                        if (modalDialog != null)
                        {
                            modalDialog.Message(t.message.message, "アップデート情報", MoveStore);
                        }
                        return false;
                    }

                    if (modalDialog != null)
                    {
                        modalDialog.ErrorMessage(t.message.message, "サーバーエラー", isErrorToTitle, errorDialogCallback);
                    }
                    return false;
                }

                // Checked after IsError, so an error response never reaches the relogin dialog.
                if (t.IsRelogin)
                {
                    if (modalDialog != null)
                    {
                        modalDialog.ReLogin();
                    }
                    return false;
                }

                // プレイヤー情報を更新
                if (t.trn_player == null || t.trn_player.soul_id == null)
                {
                    // No player record, or one without soul_id, leaves nothing to persist, so the
                    // response counts as success.
                    return true;
                }

                if (!t.trn_player.UpdateDatabase())
                {
                    if (modalDialog != null)
                    {
                        // This dialog is not given errorDialogCallback.
                        modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true);
                    }
                    return false;
                }
                MenuManager.instance.UpdateUserData(t.trn_player);

                return true;
            }
            catch
            {
                // Any exception, including malformed JSON from JsonUtility, is logged with the raw
                // body and returns false with no dialog.
                UnityEngine.Debug.LogError("ResponseHelperでエラー\n" + json);
                return false;
            }
        }

        private static void MoveStore(int n)
        {
            Application.OpenURL(storeUrl);
        }
    }
}
