/*
 * Fills a character status window and opens it, either from master data (int id) or from an owned
 * character (long id); the argument's type chooses the overload. Both paths go through
 * SetInformation and then the base OpenAnime.
 */
using UnityEngine;
using UnityEngine.UI;
using common;
using mst;

public class CharacterStatusInfo : BaseStatusInfo
{
	[Header("Inspector")]
	[SerializeField]
	Text nameText;
	[SerializeField]
	Text levelText;
	[SerializeField]
	Text hpText;
	[SerializeField]
	Text strText;
	[SerializeField]
	Text dexText;
	[SerializeField]
	Text vitText;
	[SerializeField]
	Text pieText;
	[SerializeField]
	Text intText;
	[SerializeField]
	Text agiText;
	[SerializeField]
	Text lukText;
	[SerializeField]
	Text organizationText;
	[SerializeField]
	Text thoughtText;
	[SerializeField]
	Text descriptionText;
	// 成長（def.defCharacter.GROWTH_TEXT の順: 撃剣, 銃術, 防御, 医術, 学識, 俊敏, 命運）
	[SerializeField]
	ItemStatusGrowthStar[] growthStars;
	[SerializeField]
	SkillCell[] skillCells;

	void Start()
	{
	}

	/// <summary>
	/// キャラクターマスタの情報で開く（図鑑など）
	/// </summary>
	/// <param name="mst_character_id">mst_character の id</param>
	public void Open(int mst_character_id)
	{
		// The master path takes the starting skills from GetInitClassSkills; the owned path below
		// reads the skills of that stack.
		Character c = CharacterDatabase.GetMasterCharacter(mst_character_id);
		SetInformation(c, CharacterDatabase.GetInitClassSkills(c));
		OpenAnime();
	}

	/// <summary>
	/// 所持しているキャラクターの情報で開く
	/// </summary>
	/// <param name="trn_character_stack_id">trn_character_stack の id</param>
	public void Open(long trn_character_stack_id)
	{
		Character c = CharacterDatabase.GetCharacterJoinMst(trn_character_stack_id);
		SetInformation(c, CharacterDatabase.GetClassSkills(trn_character_stack_id));
		OpenAnime();
	}

	//キャラクター情報を表示する
	void SetInformation(Character c, ClassSkill[] skills)
	{
		nameText.text = c.name;
		levelText.text = c.level.ToString();
		hpText.text = c.hp.ToString();
		strText.text = c.str.ToString();
		dexText.text = c.dex.ToString();
		vitText.text = c.vit.ToString();
		pieText.text = c.pie.ToString();
		intText.text = c.@int.ToString();
		agiText.text = c.agi.ToString();
		lukText.text = c.luk.ToString();
		descriptionText.text = c.description;

		mst_Organization mstOrganization = CharacterDatabase.GetMstOrganization(c.organization_id);
		// A missing organization or thought record shows an empty string.
		organizationText.text = mstOrganization != null ? mstOrganization.name : string.Empty;
		mst_Thought mstThought = CharacterDatabase.GetMstThought(c.thought_id);
		thoughtText.text = mstThought != null ? mstThought.name : string.Empty;

		//成長の星
		int[] growths = { c.str_growth, c.dex_growth, c.vit_growth, c.pie_growth, c.int_growth, c.agi_growth, c.luk_growth };
		// Stops at the shorter of the star array and the seven growth values. Extra stars keep
		// whatever they showed before, and the star order must match GROWTH_TEXT.
		for(int i = 0; i < growthStars.Length && i < growths.Length; i++)
		{
			growthStars[i].SetInformation(def.defCharacter.GROWTH_TEXT[i], growths[i]);
		}

		//スキル（覚えられる数までは空き枠を”なし”で表示する）
		for(int i = 0; i < skillCells.Length; i++)
		{
			// Each cell gets the skill at the same index. A cell past the end of the array, or one
			// whose skill has id 0, counts as having no skill.
			ClassSkill skill = (skills != null && i < skills.Length) ? skills[i] : null;
			if(skill != null && skill.id != 0)
			{
				skillCells[i].SetInformation(skill);
			}
			else if(i < c.Skill_count_max)
			{
				// With Skill_count_max 3 and two skills, cell 2 is shown as an empty slot, and
				// cells 3 and later get SetInformation(null).
				skillCells[i].SetEmpty();
			}
			else
			{
				skillCells[i].SetInformation(null);
			}
		}
	}

}
