/*
 * Shows the selected character's equipment totals on a tab. Open activates the tab and refreshes
 * it, so the values match GameManager's selectStatusCharacter at that moment; Close only hides it.
 * Refresh pulls every value from CharacterDatabase in one call and writes each into its label
 * inside a yellow rich-text colour tag.
 */
using UnityEngine;
using UnityEngine.UI;
using common;

/// <summary>
/// StatusEquipTabを表すスクリプト
/// </summary>
public class StatusEquipTab : MonoBehaviour
{
	#region Prefab変数

	[SerializeField]
	Text	powerText;					// 威力
	[SerializeField]
	Text	hitText;						// 命中
	[SerializeField]
	Text	attackCountText;			// 攻撃回数
	[SerializeField]
	Text	physicalDefenceText;			// 撃剣耐性
	[SerializeField]
	Text	magicDefenseText;			// 砲撃耐性
	[SerializeField]
	Text	evasionRateText;				// 回避
	#endregion

	#region 初期化
	// Use this for initialization
	void Start()
	{
	}

	public void Open(){
		this.gameObject.SetActive( true );
		Refresh();
	}

	public void Close(){
		this.gameObject.SetActive( false );
	}

	public void Refresh(){
		string power;
		int hit;
		int attackCount;
		int physicalDefense;
		int magicDefense;
		int evasionRate;
		CharacterDatabase.GetEquipmentParams(util.MonoSingleton<GameManager>.instance.selectStatusCharacter,out power, out hit, out attackCount, out physicalDefense, out magicDefense, out evasionRate );

		// power arrives as a preformatted string and is used as is; the integer values pass
		// through ToCommaFormat.
		powerText.text = "威力　　　<color=#F7E60D>" + power + "</color>";

		hitText.text = "命中　　　<color=#F7E60D>" + hit.ToCommaFormat() + "</color>";
		attackCountText.text = "攻撃回数　<color=#F7E60D>" + attackCount.ToCommaFormat() + "</color>";
		physicalDefenceText.text = "撃剣耐性　<color=#F7E60D>" + physicalDefense.ToCommaFormat() + "</color>";
		magicDefenseText.text = "砲撃耐性　<color=#F7E60D>" + magicDefense.ToCommaFormat() + "</color>";
		evasionRateText.text = "回避　　　<color=#F7E60D>" + evasionRate.ToCommaFormat() + "</color>";
	}
	#endregion
}
