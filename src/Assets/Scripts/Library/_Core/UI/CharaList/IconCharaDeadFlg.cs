using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 志士の負傷状態アイコン(軽傷・重傷・重篤)
/// </summary>
public class IconCharaDeadFlg : MonoBehaviour
{
    /// <summary>
    /// 負傷状態のイメージの参照
    /// </summary>
    [SerializeField]
    Image deadFlgImage;

    /// <summary>
    /// 負傷状態の画像(dead_flg 1:軽傷 2:重傷 3:重篤 の順)
    /// </summary>
    [SerializeField]
    Sprite[] deadFlgSprites;

    /// <summary>
    /// 負傷状態を設定する
    /// </summary>
    /// <param name="dead_flg">倒されたか検出フラグ(0 は無傷: 表示しない)</param>
    public void SetInformation(int dead_flg)
    {
        if (dead_flg <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

        if (dead_flg <= deadFlgSprites.Length)
        {
            deadFlgImage.sprite = deadFlgSprites[dead_flg - 1];
        }
        gameObject.SetActive(true);
    }
}
