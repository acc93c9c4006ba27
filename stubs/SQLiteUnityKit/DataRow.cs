// Stand-in for the SQLiteUnityKit plug-in's DataRow: one row, column name to value (int, double, string, byte[] or
// null, as SQLite holds it). A column the row does not have reads as null, as the game's readers expect.
using System.Collections.Generic;

public class DataRow : Dictionary<string, object>
{
	public new object this[string column]
	{
		get { object value; return TryGetValue(column, out value) ? value : null; }
		set { base[column] = value; }
	}
}
