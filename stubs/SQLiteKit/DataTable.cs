// Stands in for the Unity SQLite kit's DataTable and DataRow (query results by column name).
using System.Collections.Generic;

public class DataRow : Dictionary<string, object> { }

public class DataTable
{
	public List<string> Columns = new List<string>();
	public List<DataRow> Rows = new List<DataRow>();
}
