using UnityEngine;

namespace def {
    /// <summary>
    /// コルーチンで待つ時間（使い回す待機オブジェクト）
    /// </summary>
    /// <remarks>
    /// using def; と using UnityEngine; の両方があるファイルでは Unity の Time は UnityEngine.Time と書くこと。
    /// </remarks>
    public static class Time {
        /// <summary>
        /// 30FPSの1フレーム分
        /// </summary>
        public static readonly WaitForSeconds WAIT_FOR_FPS_30 = new WaitForSeconds(1f / 30f);

        /// <summary>
        /// 0.1秒
        /// </summary>
        public static readonly WaitForSeconds WAIT_FOR_SECOND_0_1 = new WaitForSeconds(0.1f);

        /// <summary>
        /// 0.5秒
        /// </summary>
        public static readonly WaitForSeconds WAIT_FOR_SECOND_0_5 = new WaitForSeconds(0.5f);

        /// <summary>
        /// 1秒
        /// </summary>
        public static readonly WaitForSeconds WAIT_FOR_SECOND_1 = new WaitForSeconds(1f);

        /// <summary>
        /// 2秒
        /// </summary>
        public static readonly WaitForSeconds WAIT_FOR_SECOND_2 = new WaitForSeconds(2f);
    }
}
