using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 所属している部隊の番号アイコン
/// </summary>
public class IconPartyIndex : MonoBehaviour
{
    /// <summary>
    /// 部隊番号のイメージの参照
    /// </summary>
    [SerializeField]
    Image partyIndexImage;

    /// <summary>
    /// 部隊番号の画像(部隊の index 順)
    /// </summary>
    [SerializeField]
    Sprite[] partyIndexSprites;

    /// <summary>
    /// 部隊番号を設定する
    /// </summary>
    /// <param name="partyIndex">部隊の index (-1 は部隊に所属していない: 表示しない)</param>
    public void SetInformation(int partyIndex)
    {
        if (partyIndex < 0)
        {
            gameObject.SetActive(false);
            return;
        }

        if (partyIndex < partyIndexSprites.Length)
        {
            partyIndexImage.sprite = partyIndexSprites[partyIndex];
        }
        gameObject.SetActive(true);
    }
}
