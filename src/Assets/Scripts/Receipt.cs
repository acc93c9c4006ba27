/*
 * Serializable holder for a receipt's Store, TransactionID and Payload strings.
 */
using UnityEngine;

[System.Serializable]
public class Receipt
{
    public string Store;
    public string TransactionID;
    public string Payload;
}
