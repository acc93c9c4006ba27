/*
 * Applies one TrnBase database operation (insert, update, upsert or delete) to each element of an
 * array in order. Each method stops at the first element whose call returns false and returns
 * false, and elements already written stay written. A null array counts as success.
 */
using UnityEngine;
using trn;

public class TrnManager : MonoBehaviour
{
    public static bool Insert<Type> (Type[] tables) where Type : TrnBase
    {
        if (tables != null)
        {
            foreach (Type table in tables)
            {
                if (false == table.InsertDatabase())
                {
                    Debug.LogError("Insert Error!!");
                    // This logs the array's type, for example Foo[], not the type of the failing
                    // element.
                    Debug.LogError("Class : " + tables.GetType().FullName);
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Same contract as Insert, but calls UpdateDatabase on each element.
    /// </summary>
    public static bool Update<Type> (Type[] tables) where Type : TrnBase
    {
        if (tables != null)
        {
            foreach (Type table in tables)
            {
                if (false == table.UpdateDatabase())
                {
                    Debug.LogError("Update Error!!");
                    Debug.LogError("Class : " + tables.GetType().FullName);
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Same contract as Insert, but calls UpsertDatabase on each element.
    /// </summary>
    public static bool Upsert<Type> (Type[] tables) where Type : TrnBase
    {
        if (tables != null)
        {
            foreach (Type table in tables)
            {
                if (false == table.UpsertDatabase())
                {
                    Debug.LogError("Upsert Error!!");
                    Debug.LogError("Class : " + tables.GetType().FullName);
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Same contract as Insert, but calls DeleteDatabase on each element.
    /// </summary>
    public static bool Delete<Type> (Type[] tables) where Type : TrnBase
    {
        if (tables != null)
        {
            foreach (Type table in tables)
            {
                if (false == table.DeleteDatabase())
                {
                    Debug.LogError("Delete Error!!");
                    Debug.LogError("Class : " + tables.GetType().FullName);
                    return false;
                }
            }
        }
        return true;
    }
}
