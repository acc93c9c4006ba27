using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ一覧のインジケーター（何番目のガチャかを示す印）クラス
/// </summary>
[RequireComponent(typeof(Toggle))]
public class Indicator : MonoBehaviour {
    /// <summary>
    /// 何番目のガチャの印か
    /// </summary>
    public int index { get; set; }

    /// <summary>
    /// 点灯しているか(同じグループの他の印は消える)
    /// </summary>
    public bool isOn {
        get { return this.GetComponent<Toggle>().isOn; }
        set { this.GetComponent<Toggle>().isOn = value; }
    }
}
