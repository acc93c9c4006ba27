/*
 * Shows a growth title and a row of star images. Each star's sprite is picked from sources by
 * ExtensionBool.ToInt of whether its index is below growth, e.g. growth 2 marks stars 0 and 1
 * differently from the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using mst;
/// <summary>
/// アイテムステータスの成長星を管理するクラス
/// </summary>
public class ItemStatusGrowthStar : MonoBehaviour
{
	[Header("Sprites")]
	[SerializeField]
	Text titleText;
	[SerializeField]
	Sprite[] sources;

	[Header("Inspecotrs")]
	[SerializeField]
	Image[] stars;

	void Start()
	{
	}

	//外部参照メソッド

	/// <summary>
	/// 表示する情報を渡す
	/// </summary>
	public void SetInformation(string title, int growth)
	{
		//成長タイトルのテキストを入れる
		titleText.text = title;
		//成長星人る
		for(int i = 0; i < stars.Length; i++)
		{
			stars[i].sprite = sources[ExtensionBool.ToInt(i < growth)];
		}
	}
}
