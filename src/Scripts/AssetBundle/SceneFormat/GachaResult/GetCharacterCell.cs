/*
 * Shows one drawn character in the summary list: sets its icon, plays a sound and an animation
 * after a delay scaled by its position, and opens the character's details on tap.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GetCharacterCell : MonoBehaviour
{
    [SerializeField] Image image;
    [SerializeField] Animation animation;
    [SerializeField] ItemStatus itemStatus;
    common.Character character;

    public void SetInformation(common.Character character, int index)
    {
        this.character = character;
        image.sprite = AssetBundleKeeper.GetCharaIcon(character);
        StartCoroutine(WaitCoroutin(index));
    }

    IEnumerator WaitCoroutin(int index)
    {
        // Cells appear 0.16 seconds apart, so the cell at index 3 starts after 0.48 seconds.
        yield return new WaitForSeconds(0.16f * index);
        AudioManager.instance.PlaySE("gacha_result_list", 0f);
        // The icon stays hidden when no sprite was found.
        image.enabled = (image.sprite == null) ? false : true;
        animation.Play();
    }

    public void OnClick_CellButton()
    {
        AudioManager.instance.PlayYes();
        itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnCharacter);
        itemStatus.Open(character.id);
    }
}
