/*
 * Holds the purchase chosen in PurchaseScene while this confirmation panel is shown; PurchaseScene
 * reads it on confirm and closes the panel.
 */
using UnityEngine;

public class PurchaseVerificationPanel : MonoBehaviour
{

    public Purchase purchase { get; private set; }

    public void Open(Purchase p)
    {
        purchase = p;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void OnClick_NoButton()
    {
        AudioManager.instance.PlayNo();
        Close();
    }
}
