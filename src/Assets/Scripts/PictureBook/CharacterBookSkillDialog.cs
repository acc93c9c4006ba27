/*
 * Shows a character's initial class skills in a fixed set of cells, filling the cells in order
 * after hiding all of them.
 */
using UnityEngine;
using def;

public class CharacterBookSkillDialog : MonoBehaviour {
    [Header("Inspectors")]
    [SerializeField] SkillCell[] skillCells;

    private void Start() {

    }

    public void SetInformation(common.Character character) {
        for (int i = 0; i < skillCells.Length; i++) {
            skillCells[i].gameObject.SetActive(false);
        }

        common.ClassSkill[] skills = CharacterDatabase.GetInitClassSkills(character);

        if (skills == null || skills.Length == 0) {
            skillCells[0].SetEmpty();
        } else {
            // The cell array must hold at least as many cells as there are skills.
            for (int i = 0; i < skills.Length; i++) {
                skillCells[i].SetInformation(skills[i]);
            }
        }
    }
}
