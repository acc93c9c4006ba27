/*
 * Plays the success or fail animation for a dungeon result and, when AnimationEnd is called,
 * invokes the callback passed to Open. The rank string is mapped to a GameDefine.Rank index. Any
 * result that leaves the index at 0 shows failAnimation, and a positive index shows the matching
 * rank sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using util;
using local;
using response;

namespace MyPage
{
	/// <summary>
	/// 結果アニメーションパネル
	/// </summary>
	public class MyPageResultAnimationPanel : MonoBehaviour {
        [Header("Inspectors")]
        [SerializeField]
        GameObject successAnimation = null;             // 成功アニメーション
        [SerializeField]
        Image resultRank = null;                        // 結果ランク
        [SerializeField]
        GameObject failAnimation = null;                // 失敗アニメーション
        [SerializeField]
        MyPageResultPanel ResultPanel = null;           // 結果パネル

        [Header("Sources")]
        [SerializeField]
        Sprite[] resultRankSources = new Sprite[0];     // ランク画像

        /// <summary>
        /// Set on each Open and invoked from AnimationEnd, so it continues the flow after the
        /// animation.
        /// </summary>
        System.Action callback;                         //通信終了後のゲームフローのためのコールバック

        void Start () {
        
        }
        
        /// <summary>
        /// パネルを開きます.
        /// </summary>
        public void Open(dungeon_result dungeonResult, int mst_dungeon_id, System.Action callback)
	{
            this.callback = callback;
            int rankIndex = 0;
            switch (dungeonResult.result_data.result_rank)
            {
                case "SSS":
                    rankIndex = (int)GameDefine.Rank.ResultSSS;
                    break;

                case "SS":
                    rankIndex = (int)GameDefine.Rank.ResultSS;
                    break;

                case "S":
                    rankIndex = (int)GameDefine.Rank.ResultS;
                    break;

                case "A":
                    rankIndex = (int)GameDefine.Rank.ResultA;
                    break;

                case "B":
                    rankIndex = (int)GameDefine.Rank.ResultB;
                    break;

                default:
                    break;
            }

            // A positive index means a recognised rank, which shows the success animation with
            // that sprite.
            if (rankIndex > 0)
            {
                successAnimation.SetActive(true);
                resultRank.sprite = resultRankSources[rankIndex];
                resultRank.enabled = true;
            }
            else
            {
                failAnimation.SetActive(true);
            }

	}
      

        
	/// <summary>
	/// アニメーションが終了した際に呼び出されます.
	/// </summary>
	public void AnimationEnd()
	{
            // If no callback was passed, the animation simply ends without advancing the flow.
            if (callback != null) callback();
	}
        
	}
}
