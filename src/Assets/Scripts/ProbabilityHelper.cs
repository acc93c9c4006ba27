/*
 * Makes random hit decisions on the device: IsHit maps a 0..1 chance onto 1000 slots and compares
 * one random entry of a lazily built, shuffled list of 0..999 against that count. Range wraps
 * Unity's integer random range.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

/// <summary>
/// 確率計算(デバイス内で計算します)
/// </summary>
public class ProbabilityHelper
{
    /// <summary>最大</summary>
    private const int MAX = 1000;

    /// <summary>基確リスト</summary>
    private static List<int> sources;

    /// <summary>
    /// 初期化
    /// </summary>
    private static void Init()
    {
        if (sources != null)
        {
            return;
        }

        sources = new List<int>();
        for (int i = 0; i < MAX; i++)
        {
            sources.Add(i);
        }
        // Shuffled by sorting on fresh GUIDs; the list is built once and reused for the rest of
        // the process.
        sources = sources.OrderBy(i => Guid.NewGuid()).ToList();
    }

    /// <summary>
    /// 判定する
    /// </summary>
    /// <param name="percent">0.0～1.0 0.1=10% 1=100%</param>
    /// <returns>True=ヒット、False=非ヒット</returns>
    public static bool IsHit(float percent)
    {
        if (percent == 0)
        {
            return false;
        }
        else if (percent == 1)
        {
            return true;
        }

        Init();

        // 超えた回数
        int over = Mathf.FloorToInt(percent * MAX);
        // 判定したい数値
        int calc = sources[Range(0, MAX)];
        // Example: percent 0.1 gives over = 100, so a hit needs a value 0..99, 100 of 1000.
        // Negative percents never hit; above 1 always hit.
        return calc < over;
    }

    /// <summary>
    /// ランダム範囲を返す
    /// </summary>
    /// <param name="min">最小値</param>
    /// <param name="max">最大値-1</param>
    /// <returns>minからmax-1のランダム値</returns>
    public static int Range(int min, int max)
    {
        // Unity's int overload excludes max, so Range(0, 1000) yields 0..999.
        return UnityEngine.Random.Range(min, max);
    }
}
