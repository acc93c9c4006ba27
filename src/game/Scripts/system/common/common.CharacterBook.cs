/// <summary>
/// Holds one character-book entry, an id and its display flag. Both start at 0, and the DataRow
/// constructor overwrites each only when its column exists, using int.Parse.
/// </summary>
public class CharacterBook
{
    /// <summary>
    /// id
    /// </summary>
    public int id;

    /// <summary>
    /// 出現フラグ
    /// </summary>
    public int display;


    public CharacterBook()
    {
        id = 0;
        display = 0;
    }
    public CharacterBook(DataRow dr)
    {
        if (dr.ContainsKey("id"))
        {
            id = int.Parse(dr["id"].ToString());
        }
        if (dr.ContainsKey("display"))
        {
            display = int.Parse(dr["display"].ToString());
        }
    }
}
