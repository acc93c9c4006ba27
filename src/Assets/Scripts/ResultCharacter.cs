/*
 * Shows one character's level, experience bar, level-up mark and face icon on a result screen, or
 * an empty slot when there is no character.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultCharacter : MonoBehaviour {
    [SerializeField] private RectTransform faceContainer;
    [SerializeField] private Text levelText;
    [SerializeField] private Slider expSlider;
    [SerializeField] private GameObject levelUp;
    [SerializeField] private CharacterCellButton characterCellButton;

    private void Start() {

    }

    public void SetInfo(long trn_character_id, float expValue, string level, bool isLevelup = false) {
        // サイズがデカくなる職スキル学習演出対策
        levelText.text = level;
        expSlider.value = expValue;

        levelText.gameObject.SetActive(true);
        expSlider.gameObject.SetActive(true);
        levelUp.SetActive(isLevelup);

        // キャラクター設定
        common.Character character = CharacterDatabase.GetCharacterData(trn_character_id);
        // An unknown id returns with the level and bar already shown but no face added.
        if(character == null) return;
        var obj = faceContainer.InstantiateChild<CharacterCellButton>(characterCellButton.gameObject);
        obj.DestroyButton();
        obj.SetInformation(character);
    }

    // 被防衛キャラがいない場合の呼出
    public void SetEmpty() {
        // Hides everything that SetInfo shows and destroys the face icon.
        levelUp.SetActive(false);
        levelText.gameObject.SetActive(false);
        expSlider.gameObject.SetActive(false);
        faceContainer.DestroyChildren();
    }
}
