/*
 * Serializable reply that holds the server's current date and time as an unparsed string.
 */
namespace response
{
    [System.Serializable]
    public class response_ServerDatetime : ResponseBase
    {
        public string current_datetime;
    }
}
