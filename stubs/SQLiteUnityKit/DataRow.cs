// Stand-in for the SQLiteUnityKit plug-in's DataRow: one row, column name to value (long, double, string, byte[] or
// null, as SQLite holds it).
using System.Collections.Generic;

public class DataRow : Dictionary<string, object>
{
}
