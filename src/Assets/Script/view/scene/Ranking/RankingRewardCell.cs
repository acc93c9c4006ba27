/*
 * Displays one ranking reward row: its rank text and description, set by SetInformation.
 */
using UnityEngine;
using UnityEngine.UI;
using response;

namespace Ranking
{
    /// <summary>
    /// 報酬一覧のセル
    /// </summary>
    public class RankingRewardCell : MonoBehaviour
    {
        /// <summary>
        /// ランク
        /// </summary>
        [HeaderAttribute("Inspectors")]
        [SerializeField]
        private Text rankText;
        
        /// <summary>
        /// 報酬
        /// </summary>
        [SerializeField]
        private Text rewardText;

        void Start()
        {

        }

        /// <summary>
        /// Copies RankString and description into the two text fields; the cell keeps nothing else.
        /// </summary>
        public void SetInformation(RankingReward rankingReward)
        {
            rankText.text = rankingReward.RankString;
            rewardText.text = rankingReward.description;
        }
    }
}
