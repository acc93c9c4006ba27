/*
 * Keeps a numbered pick order across sibling buttons under one content object. Each click toggles
 * this button. A static counter shared by every instance gives out the next number on select and
 * drops by one on deselect, and higher numbers on other selected siblings shift down to close the
 * gap.
 */
using UnityEngine.UI;
using UnityEngine;

public class FarewellInfoButton : MonoBehaviour
{
    [SerializeField]
    private GameObject content;

    [SerializeField]
    private GameObject countPanel;

    [SerializeField]
    private Text ItemNameText;

    [SerializeField]
    private Text CountText;

    public bool isSelected = false;

    private int count = 0;

    /// <summary>
    /// Shared by all instances and reset to zero in each instance's Start.
    /// </summary>
    private static int setCount = 0;

    private void Start()
    {
        setCount = 0;

        this.GetComponent<Button>().onClick.AddListener(ChangeItemState);
    }

    private void ChangeItemState()
    {
        util.MonoSingleton<AudioManager>.instance.PlayYes();

        if (isSelected)
        {
            countPanel.SetActive(false);
            setCount--;
            SetCountInfomation("");
            SetCountCheck();
        }
        else
        {
            countPanel.SetActive(true);
            setCount++;
            count = setCount;
            SetCountInfomation("" + count);
        }

        isSelected = !isSelected;
    }

    public void SetItemInfomation(string name)
    {
        ItemNameText.text = name;
    }

    public string GetItemName()
    {
        return ItemNameText.text;
    }

    public void SetCountInfomation(string text)
    {
        CountText.text = text;
    }

    public int GetCount()
    {
        return int.Parse(CountText.text);
    }

    /// <summary>
    /// Lowers by one the count of each selected sibling whose count is above this one's. With picks
    /// 1, 2, 3, releasing 2 turns 3 into 2. This button is skipped because its own count is not
    /// above itself.
    /// </summary>
    public void SetCountCheck()
    {
        foreach (Transform child in content.transform)
        {
            FarewellInfoButton info = child.GetComponent<FarewellInfoButton>();
            if (info != null && info.isSelected)
            {
                if(count<info.count)
                {
                    int tmp = info.count - 1;
                    info.SetCountInfomation("" + tmp);
                    info.count = tmp;
                }
            }
        }
    }

}
