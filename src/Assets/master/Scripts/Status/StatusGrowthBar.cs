using UnityEngine;
using UnityEngine.UI;
using common;

/// <summary>
/// StatusGrowthBarを表すスクリプト
/// </summary>
public class StatusGrowthBar : MonoBehaviour
{
	#region インスペクタ変数

	[SerializeField]
	Text		textName;					// 項目名
	[SerializeField]
	Image[]		imageStar;					// 星画像
	[SerializeField]
	Sprite[]	spriteStars;				// 星テクスチャ

	#endregion

	#region 初期化

	// Use this for initialization
	void Start()
	{
	}
	public void setInfomation(string name, int openStars)
	{
		// 項目名設定
		textName.text = name;

		// 星数設定
		for (int i = 0; i < openStars; i++)
		{
			// openStars is the stored 0–4 value plus one, so 1 to 5, and imageStar needs that many
			// entries. Stars past openStars keep their current sprite.
			imageStar[i].sprite = spriteStars[1];
		}

	}
	#endregion

	#region ゲームループ

	// Update is called once per frame
	void Update()
	{
	}

	#endregion
}
