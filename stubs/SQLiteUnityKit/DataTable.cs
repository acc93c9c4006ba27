// Stand-in for the SQLiteUnityKit plug-in's DataTable: the rows a query gave.
using System.Collections.Generic;

public class DataTable
{
	public List<DataRow> Rows { get; private set; }

	public DataTable()
	{
		Rows = new List<DataRow>();
	}
}
