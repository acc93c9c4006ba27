/*
 * Builds the summary list when opened, one cell per entry of GameManager's gachaGetCharacters in
 * order, passing each position so cells appear one after another.
 */
using UnityEngine;

public class GetCharactersPanel : MonoBehaviour
{
    [SerializeField] RectTransform container;
    [SerializeField] GetCharacterCell getCharacterCell;

    void Start()
    {
    }

    public void Open()
    {
        gameObject.SetActive(true);

        for (int i = 0; i < GameManager.instance.gachaGetCharacters.Count; i++)
        {
            common.Character c = GameManager.instance.gachaGetCharacters[i];
            GetCharacterCell cell = container.InstantiateChild<GetCharacterCell>(getCharacterCell.gameObject);
            cell.SetInformation(c, i);
        }
    }

    public void OnClick_CloseButton()
    {
        gameObject.SetActive(false);
    }
}
