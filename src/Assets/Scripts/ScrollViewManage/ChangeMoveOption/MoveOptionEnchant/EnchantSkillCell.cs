/*
 * Shows an enchant's name in one text field. A null enchant shows a fixed placeholder string.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnchantSkillCell : MonoBehaviour {
	[SerializeField] private Text skillNameText = null;
	
	
	void Start () {
	}
	
	public void SetInformation(common.Enchant enchant)
	{
		if (enchant == null)
		{
			SetInformation("なし");
			return ;
		}

		SetInformation(enchant.name);
	}

	public void SetInformation(string enchantName)
	{
		this.skillNameText.text = enchantName;
	}

}
