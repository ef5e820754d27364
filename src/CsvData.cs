using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// CSV 테이블: 첫 줄은 열 이름, 각 행은 첫 열의 값(EFFECT_NAME)으로 찾는다.
/// </summary>
public class CsvData
{
	private Dictionary<string, int> _columns = new Dictionary<string, int>();
	private Dictionary<string, string[]> _rows = new Dictionary<string, string[]>();

	public CsvData(string text)
	{
		string[] lines = text.Replace("\r", "").Split('\n');
		string[] header = lines[0].Split(',');
		for (int i = 0; i < header.Length; i++)
		{
			_columns[header[i].Trim()] = i;
		}
		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Trim().Length == 0)
			{
				continue;
			}
			string[] cells = lines[i].Split(',');
			// A later row with the same key replaces the earlier one.
			_rows[cells[0]] = cells;
		}
	}

	/// <summary>
	/// The cell's text; null when the row or the column is missing.
	/// </summary>
	public string GetString(string row, string column)
	{
		string[] cells;
		int index;
		if (!_rows.TryGetValue(row, out cells) || !_columns.TryGetValue(column, out index) || index >= cells.Length)
		{
			return null;
		}
		return cells[index];
	}

	/// <summary>
	/// The cell as a number; 0 for an empty or missing cell.
	/// </summary>
	public float GetFloat(string row, string column)
	{
		float value;
		float.TryParse(GetString(row, column), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		return value;
	}
}
