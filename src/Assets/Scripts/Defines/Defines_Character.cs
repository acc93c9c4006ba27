/*
 * Display labels for seven growth ranks, looked up by position in GROWTH_TEXT.
 */
using UnityEngine;

namespace def {
    public class defCharacter {
        /// <summary>
        /// 成長ランクのテキスト
        /// </summary>
        public static readonly string[] GROWTH_TEXT = new string[7] { "撃剣成長", "銃術成長", "防御成長", "医術成長", "学識成長", "俊敏成長", "命運成長" };
    }
}
