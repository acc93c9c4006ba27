/*
 * One row for a class skill, showing name, effect and rarity. A null skill hides the row, while
 * SetEmpty shows a placeholder row.
 */
using UnityEngine;
using UnityEngine.UI;

using mst;
using common;

public class SkillCell : MonoBehaviour 
{
	[SerializeField]
	Text skillName;
    [SerializeField]
    Text description;
    [SerializeField]
    Image rarity;
	[SerializeField]
	Sprite[] raritySprites;

    public void SetInformation(ClassSkill mcs = null)
    {
		if(mcs==null)
		{
			gameObject.SetActive(false);
		}
        else
        {
            skillName.text = mcs.name;
            description.text = mcs.effect;          
            // rank is 1-based: rank 1 uses raritySprites[0] and rank 3 uses raritySprites[2].
            rarity.enabled = true;
            //スキルのレアリティ設定
            rarity.sprite =raritySprites[mcs.rank - 1];
            //表示ON
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike a null skill, this keeps the row visible with the placeholder text and no rarity
    /// icon.
    /// </summary>
    public void SetEmpty()
    {
        skillName.text = "なし";
        description.text = string.Empty;
        rarity.enabled = false;
        gameObject.SetActive(true);
    }
}
