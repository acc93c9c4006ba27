/*
 * Fills a growth tab with the character's name, kana and one star bar per growth stat, and shows
 * or hides the tab.
 */
using UnityEngine;
using UnityEngine.UI;
using common;

/// <summary>
/// StatusGrowTabを表すスクリプト
/// </summary>
public class StatusGrowTab : MonoBehaviour
{
	#region Prefab変数

	[SerializeField]
	GameObject	growthField;		// 成長フィールド
	[SerializeField]
	Text		textName;			// キャラクター名
	[SerializeField]
	Text		textKana;		//kana
	[Header("Prefab")]
	[SerializeField]
	StatusGrowthBar statusGrowthBar;
	private	string[]	growthNames = new string[] // ステータス項目名リスト
	{
		"防御成長",
		"医術成長",
		"学識成長",
		"命運成長",
		"撃剣成長",
		"銃術成長",
		"俊敏成長"
	};

	#endregion

	#region 初期化

	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// stars must hold at least seven entries, matching growthNames, and a stored 2 becomes three
	/// lit stars. Each call instantiates seven new bars under growthField.
	/// </summary>
	public void setInfomation(string name,string kana, int[] stars)
	{
		textName.text = name;
		textKana.text = kana;
		//　ステータス設定
		for (int i = 0; i < 7; i++)
		{
			// オブジェクト生成
			StatusGrowthBar bar = Instantiate(statusGrowthBar);
			bar.transform.SetParent(growthField.transform);
			bar.transform.localScale = Vector3.one;
			// 項目名、星数の設定
			bar.setInfomation(
				growthNames[i],
				stars[i] + 1	// 0,1,2,3,4 で管理されているためプラス
			);
		}
	}

	public void Open(){
		this.gameObject.SetActive( true );
	}

	public void Close(){
		this.gameObject.SetActive( false );
	}
	#endregion
}
