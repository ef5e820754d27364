/*
 * Loads each table under Resources/GameData once per process into static DataTables and an
 * in-memory SQLite database. Each Awake then rebuilds player data from the USER table, groups
 * ACHIEVE rows into achievements and refreshes relic options. Game cells are read by column number
 * and 1-based row, and any SQL runs against the SQLite copy. Player values are stored by
 * (USER_ROW, index) key; a missing value reads as "0" and is created on first write.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// 게임 데이터(Resources/GameData/*.csv)와 플레이어 데이터.
/// 게임 테이블은 DataTable 과 메모리 SQLite 에 한 번 올리고, 플레이어 데이터는 Awake 마다 USER 테이블(새 플레이어)에서 시작한다.
/// </summary>
public class dataScr : MonoSingleton<dataScr>
{
	// DATA_TABLE 값 i 의 SQL 테이블 이름 (파일 이름과 같다)
	public string[] DATA_TABLE_STRING;

	public List<Achieve> achieveList;

	public RelicOption relicOption;

	private static Dictionary<DATA_TABLE, DataTable> _tables;
	private static SqliteConnection _db;

	// (USER_ROW, index) -> VALUE, VALUE2, VALUE3, ACTIVE
	private Dictionary<long, string[]> _user = new Dictionary<long, string[]>();

	void Awake()
	{
		// Sized to 12 and indexed by enum value, so every DATA_TABLE value must be below 12.
		DATA_TABLE_STRING = new string[12];
		foreach (DATA_TABLE t in Enum.GetValues(typeof(DATA_TABLE)))
			DATA_TABLE_STRING[(int)t] = t == DATA_TABLE.NONE ? string.Empty : t.ToString();
		// _tables is static, so a later Awake reuses the loaded tables and only rebuilds player
		// data.
		if (_tables == null)
			LoadTables();

		// 새 플레이어 데이터
		foreach (DataRow row in _tables[DATA_TABLE.USER].Rows)
		{
			// The ROW cell must name a USER_ROW member, or Enum.Parse throws.
			USER_ROW r = (USER_ROW)Enum.Parse(typeof(USER_ROW), (string)row["ROW"]);
			// The array order is what getUserData and setUserData index with (int)column.
			_user[Key(r, int.Parse((string)row["IDX"]))] = new string[] { (string)row["VALUE"], (string)row["VALUE2"], (string)row["VALUE3"], (string)row["ACTIVE"] };
		}

		// 처음 실행이면 기기 언어로 글자 언어를 정한다 (0 한국어, 1 영어)
		if (!PlayerPrefs.HasKey(Constant.Constant.IS_KOREA))
			PlayerPrefs.SetInt(Constant.Constant.IS_KOREA, Application.systemLanguage == SystemLanguage.Korean ? 0 : 1);

		achieveList = new List<Achieve>();
		Achieve achieve = null;
		string group = null;
		foreach (DataRow row in _tables[DATA_TABLE.ACHIEVE].Rows)
		{
			// A new achievement starts whenever GROUP_ID changes from the previous row, so rows of
			// a group must be consecutive; group ids 1,1,2,1 give three achievements.
			if ((string)row["GROUP_ID"] != group)
			{
				group = (string)row["GROUP_ID"];
				achieve = new Achieve();
				achieve.options = new List<AchieveOption>();
				achieveList.Add(achieve);
			}
			AchieveOption o = new AchieveOption();
			o._seq = int.Parse((string)row["SEQ"]);
			o._id = int.Parse((string)row["ID"]);
			o._groupId = int.Parse(group);
			o._icon = (string)row["ICON"];
			o._name_K = (string)row["NAME_K"];
			o._name_E = (string)row["NAME_E"];
			o._desc_K = (string)row["DESC_K"];
			o._desc_E = (string)row["DESC_E"];
			o._dataName = (string)row["DATA_NAME"];
			o._countValue = ToDouble((string)row["COUNT_VALUE"]);
			o._rwdId = int.Parse((string)row["RWD_ID"]);
			o._rwdValue = int.Parse((string)row["RWD_VALUE"]);
			achieve.options.Add(o);
		}

		relicOption = new RelicOption();
		relicOption.Refresh(this);
	}

	/// <summary>
	/// 테이블 파일을 읽어 DataTable 과 SQLite 테이블로 만든다 (프로그램마다 한 번).
	/// </summary>
	static void LoadTables()
	{
		_tables = new Dictionary<DATA_TABLE, DataTable>();
		_db = new SqliteConnection("Data Source=:memory:");
		_db.Open();
		foreach (DATA_TABLE t in Enum.GetValues(typeof(DATA_TABLE)))
		{
			// A table with no file stays an empty DataTable and gets no SQL table.
			TextAsset asset = t == DATA_TABLE.NONE ? null : Resources.Load<TextAsset>("GameData/" + t);
			DataTable table = new DataTable();
			_tables[t] = table;
			if (asset == null)
				continue;
			// Cells are split on every comma. Short rows are padded with empty strings and extra
			// cells are dropped.
			string[] lines = asset.text.Replace("\r", "").Split('\n');
			foreach (string c in lines[0].Split(','))
				table.Columns.Add(c.Trim());
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length == 0)
					continue;
				string[] cells = lines[i].Split(',');
				DataRow row = new DataRow();
				for (int c = 0; c < table.Columns.Count; c++)
					row[table.Columns[c]] = c < cells.Length ? cells[c] : string.Empty;
				table.Rows.Add(row);
			}

			SqliteCommand create = _db.CreateCommand();
			// Every column is quoted and typed text; columns A,B give create table X ("A" text,
			// "B" text).
			create.CommandText = "create table " + t + " (\"" + string.Join("\" text, \"", table.Columns) + "\" text)";
			create.ExecuteNonQuery();
			SqliteCommand insert = _db.CreateCommand();
			string[] names = new string[table.Columns.Count];
			for (int c = 0; c < names.Length; c++)
			{
				// Parameters $p0, $p1 ... bind cells in column order, and one transaction covers
				// the whole insert.
				names[c] = "$p" + c;
				insert.Parameters.Add(names[c], SqliteType.Text);
			}
			insert.CommandText = "insert into " + t + " values (" + string.Join(", ", names) + ")";
			using (SqliteTransaction tr = _db.BeginTransaction())
			{
				insert.Transaction = tr;
				foreach (DataRow row in table.Rows)
				{
					for (int c = 0; c < names.Length; c++)
						insert.Parameters[c].Value = row[table.Columns[c]];
					insert.ExecuteNonQuery();
				}
				tr.Commit();
			}
		}
	}

	static long Key(USER_ROW row, int index)
	{
		// With row 3 and index 7 the key is 300007; keys stay distinct while index is between 0
		// and 99999.
		return (long)row * 100000 + index;
	}

	public static double ToDouble(string s)
	{
		double v;
		// TryParse leaves v at 0 on failure, so empty or bad cells read as 0. The invariant
		// culture makes "1.5" parse on any device locale.
		double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
		return v;
	}

	public DataTable getGameDataTable(DATA_TABLE table)
	{
		return _tables[table];
	}

	/// <summary>
	/// 셀 하나: column 은 열 번호(0부터), row 는 데이터 행 번호(1부터).
	/// </summary>
	public string getGameData(DATA_TABLE table, int column, int row)
	{
		DataTable t = _tables[table];
		// Row 1 maps to Rows[0].
		return (string)t.Rows[row - 1][t.Columns[column]];
	}

	public double getGameDataDouble(DATA_TABLE table, int column, int row)
	{
		return ToDouble(getGameData(table, column, row));
	}

	/// <summary>
	/// 플레이어 언어(IS_KOREA 0 한국어)의 글자: 한국어는 column, 영어는 그 다음 열.
	/// </summary>
	public string getLanguageGameData(DATA_TABLE table, int column, int row)
	{
		return getGameData(table, PlayerPrefs.GetInt(Constant.Constant.IS_KOREA) == 0 ? column : column + 1, row);
	}

	/// <summary>
	/// SQL 을 그대로 실행해 행들을 열 이름으로 돌려준다.
	/// </summary>
	public List<DataRow> getGameDataQuery(string sql)
	{
		List<DataRow> rows = new List<DataRow>();
		SqliteCommand cmd = _db.CreateCommand();
		cmd.CommandText = sql;
		using (SqliteDataReader reader = cmd.ExecuteReader())
		{
			while (reader.Read())
			{
				DataRow row = new DataRow();
				for (int i = 0; i < reader.FieldCount; i++)
					row[reader.GetName(i)] = reader.GetValue(i);
				rows.Add(row);
			}
		}
		return rows;
	}

	/// <summary>
	/// 플레이어 데이터 (없는 칸은 "0").
	/// </summary>
	public string getUserData(USER_ROW row, USER_COLUMN column, int index = 1)
	{
		string[] values;
		if (!_user.TryGetValue(Key(row, index), out values))
			return "0";
		return values[(int)column];
	}

	public double getUserDataDouble(USER_ROW row, USER_COLUMN column, int index)
	{
		return ToDouble(getUserData(row, column, index));
	}

	public void setUserData(USER_ROW row, USER_COLUMN column, string value, int index)
	{
		string[] values;
		if (!_user.TryGetValue(Key(row, index), out values))
		{
			// The first write to a missing key creates all four columns as "0" before setting one.
			values = new string[] { "0", "0", "0", "0" };
			_user[Key(row, index)] = values;
		}
		values[(int)column] = value;
	}
}
