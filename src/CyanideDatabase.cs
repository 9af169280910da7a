/*
 * Holds a game database in memory as named tables. Each table wraps a System.Data DataTable whose
 * first column is the primary key, plus the column names, IDs and type names read from the
 * exported XML. CyanideDatabase finds tables by name and answers lookups by key, by row position,
 * by value and through a one-step join. CyanideTable builds and edits rows through one shared
 * current row: TableInitRow or TableSelectRowFromKey picks it, TableSetValue, TableInitValues and
 * TableSetNewPrimaryKey fill it, and TableAddRow stores it. Lookup misses are reported through
 * Language.MsgBox and answered with null, DBNull or 0.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace _009
{
	public class CyanideDatabase
	{
		/// <summary>
		/// Table counts as passed to the constructor; they are only stored and handed back by the
		/// two getters, never compared with Tables.
		/// </summary>
		int NumOriginalTables;
		int NumTables;
		/// <summary>
		/// Assigned after construction, by LoadDatabase once every table is read; every lookup
		/// below iterates it, so it must be set before any of them is called.
		/// </summary>
		public CyanideTable[] Tables;

		// Constructor

		public CyanideDatabase(int _NumOriginalTables, int _NumTables)
		{
			NumOriginalTables = _NumOriginalTables;
			NumTables = _NumTables;
		}

		// Tables retrieving functions

		public DataTable SelectDataTable(string tablename)
		{
			// Linear, case-sensitive search by name; the first table with that name wins, and a
			// miss is reported and answered with null.
			foreach (CyanideTable OneTable in Tables)
				if (OneTable.GetTableName() == tablename)
					return OneTable.Table;
			Language.MsgBox ("Database_MissingTable", tablename);
			return null;
		}

		public CyanideTable SelectTable(string tablename)
		{
			foreach (CyanideTable OneTable in Tables)
				if (OneTable.GetTableName() == tablename)
					return OneTable;
			Language.MsgBox ("Database_MissingTable", tablename);
			return null;
		}

		// Access to the numbers of tables

		public int GetAttributeONumTable()
		{
			return NumOriginalTables;
		}

		public int GetAttributeNumTable()
		{
			return NumTables;
		}

		// Getting value functions
		//   -by key
		//   -by index
		//   -with joining

		public object GetValueFromKey(string tablename, string columnname, int key)
		{
			// Rows.Find searches the primary key set by TableAddPrimaryKey; a missing row is
			// reported and yields DBNull.Value, while the join below yields null.
			System.Data.DataRow OneRow = SelectDataTable(tablename).Rows.Find(key);
			if (OneRow == null) {
				Language.MsgBox ("Database_KeyNotFound", key, tablename);
				return DBNull.Value;
			} else {
				return OneRow[columnname];
			}
		}

		public object GetValueFromKeyWithJoin(string jointablename, string joinfieldname, string tablename, string fieldname, int key)
		{
			// Two-step lookup: find the row by key in tablename, read its fieldname value as a key
			// into jointablename, and return joinfieldname from that row. For example, key 5 whose
			// fieldname holds 12 returns joinfieldname of the row keyed 12 in the join table.
			System.Data.DataRow OneRow = SelectDataTable(tablename).Rows.Find(key);
			if (OneRow == null) {
				Language.MsgBox ("Database_KeyNotFound", key, tablename);
				return null;
			}
			// Unboxing to Int16 requires fieldname's column to be Int16, which GetXMLType gives to
			// Int8 and Bool columns; any other type makes the cast throw.
			int joinkey = (System.Int16)OneRow[fieldname];
			return GetValueFromKey(jointablename, joinfieldname, joinkey);
		}

		public object GetValueFromIndex(string tablename, string fieldname, int index)
		{
			// Index is a row position, not a key; an index at or past the row count is reported
			// and answered with null.
			if (index >= SelectDataTable(tablename).Rows.Count) {
				Language.MsgBox ("Database_IndexNotFound", index, tablename);
				return null;
			}
			return SelectDataTable(tablename).Rows[index][fieldname];
		}

		// Getting Index/keys function
		//   -From Value
		
		public int GetKeyFromValue(string tablename, string fieldname, string value)
		{
			DataTable Table = SelectDataTable(tablename);
			// Compares each row's value as text with value and returns column 0 of the first
			// match, parsed as int; 0 is returned when nothing matches.
			foreach (DataRow Row in Table.Rows)
				if (Row[fieldname].ToString().Equals(value))
					return int.Parse(Row[0].ToString());

			Language.MsgBox ("Database_ValueNotFound", value, tablename, fieldname);
			return 0;
		}

		public int GetIndexFromValue(string tablename, string fieldname, string value)
		{
			// Returns the row position of the first match instead of its key: for rows keyed 3, 7
			// and 9, a match on the row keyed 7 returns 1; no match returns 0.
			int i=0;
			DataTable Table = SelectDataTable(tablename);
			int numRow = Table.Rows.Count;
			while (i<numRow) {
				if (Table.Rows[i][fieldname].ToString().Equals(value))
					return i;
				i++;
			}
			Language.MsgBox ("Database_ValueNotFound", value, tablename, fieldname);
			return 0;
		}

		public int GetStartingYear()
		{
			// Reads row 0 of GAM_config and parses its game_i_starting_year value as an int.
			return int.Parse (GetValueFromIndex ("GAM_config", "game_i_starting_year", 0).ToString());
		}
	}

	public class CyanideTable
	{
		private string TableName;
		private int TableID;
		private int NumOriginalColumns;
		private int NumColumns;
		public CyanideColumn[] Columns;

		public DataTable Table;
		/// <summary>
		/// Current row shared by the row-editing methods; it is null until TableInitRow or
		/// TableSelectRowFromKey runs, and again after a Find that missed.
		/// </summary>
		private DataRow LastCreatedRow;

		public CyanideTable(string _TableName, int _TableID, int _NumOriginalColumns, int _NumColumns, int _NumRows)
		{
			TableName = _TableName;
			TableID = _TableID;

			NumOriginalColumns = _NumOriginalColumns;
			NumColumns = _NumColumns;
			Columns = new CyanideColumn[NumColumns];
		}

		public int GetNumRows()
		{
			return Table.Rows.Count;
		}

		public int GetNumCols()
		{
			return NumColumns;
		}

		public int GetNumOCols()
		{
			return NumOriginalColumns;
		}
		
		public string GetTableName()
		{
			return TableName;
		}

		public int GetTableId()
		{
			return TableID;
		}


		// Functions to create a table
		public void InitTable(string _name)
		{
			Table = new DataTable(_name);
		}

		/// <summary>
		/// Makes column 0 the primary key, so it must run after the columns are added; every
		/// Rows.Find in this file depends on it.
		/// </summary>
		public void TableAddPrimaryKey()
		{
			DataColumn[] PrimaryKeyTable = new DataColumn[1];
			PrimaryKeyTable [0] = Table.Columns[0];
			Table.PrimaryKey = PrimaryKeyTable;
		}

		public void TableInitRow()
		{
			LastCreatedRow = Table.NewRow();
		}

		public void TableSelectRowFromKey(int Key)
		{
			// Selects a stored row for editing; values set afterwards change that row directly,
			// and TableAddRow must not follow, since the row already belongs to the table.
			LastCreatedRow = Table.Rows.Find(Key);
		}

		public void TableAddRow()
		{
			Table.Rows.Add(LastCreatedRow);
		}

		public int GetCurrentKey()
		{
			return (int.Parse(LastCreatedRow[0].ToString()));
		}

		public void TableRemoveRow(int Key)
		{
			DataRow OneRow = Table.Rows.Find (Key);
			if (OneRow != null)
				Table.Rows.Remove(OneRow);
			else {
				Language.MsgBox ("Database_KeyNotFound", Key, Table.TableName);
			}
		}

		/// <summary>
		/// Writes the smallest positive integer not yet used as a key into the current row: with
		/// keys 1, 2 and 4 present it writes 3.
		/// </summary>
		public void TableSetNewPrimaryKey(string colname)
		{
			int KeyInt = 1;
			while (Table.Rows.Find (KeyInt) != null)
				KeyInt++;
			LastCreatedRow [colname] = KeyInt.ToString();
		}

		// Filling the table:
		public void TableSetValue(string value, int icol)
		{
			string colname = Table.Columns [icol].ColumnName;
			TableSetValue (value, colname);
		}
		
		/// <summary>
		/// Empty text becomes DBNull; Double columns are parsed by hand from the parts around the
		/// '.', and any other column takes the text as given, with True and False turned into 1 and
		/// 0.
		/// </summary>
		public void TableSetValue(string value, string colname)
		{
			System.Type colType = Table.Columns [colname].DataType;
			if (value == "")
				LastCreatedRow [colname] = DBNull.Value;
			else {
				// Traces: '7' and '7.' give 7; '.5' gives 5/10 = 0.5; '3.25' gives 3 + 25/100 =
				// 3.25; '-1.5' negates the fraction first, so -1 + -0.5 = -1.5; '1.5e-003' takes
				// exponent 3 from its last character and gives 1.5/1000 = 0.0015; three parts, as
				// in '1.2.3', are reported and leave the cell unchanged.
				if (colType == System.Type.GetType ("System.Double")) {
					string[] splitString = value.Split('.');
					if ((splitString.Length==1 && splitString[0]!="")
					|| (splitString.Length==2 && splitString[1]==""))
					{
						LastCreatedRow [colname] = double.Parse (splitString[0]);
					}
					else if	(splitString.Length==2 && splitString[1]!="")
					{
						if (splitString[0]=="")
							LastCreatedRow [colname] = double.Parse (splitString[1])/Math.Pow(10, splitString[1].Length);
						else
						{
							int exponent = 0;
							if (splitString[1].Contains("e-00"))
								exponent = int.Parse(splitString[1][splitString[1].Length-1].ToString());
							double val=0;
							// The fraction is read from its digits alone, before any exponent suffix.
							string digits = splitString[1].Split('e')[0];
							double fraction = double.Parse (digits)/Math.Pow(10, digits.Length);
							if (splitString[0][0]=='-')
								fraction = -fraction;
							val = double.Parse (splitString[0]) + fraction;
							val /= Math.Pow(10, exponent);
							if (splitString[0][0]=='-' && val>0)
								val*=-1;
							LastCreatedRow [colname] = val;
						}
					}
					else
					{
						Language.MsgBox("UnknownFloatFormat", value);
					}
				} else {
					if (value=="True")
						LastCreatedRow [colname] = "1";
					else if (value=="False")
						LastCreatedRow [colname] = "0";
					else
						LastCreatedRow [colname] = value;
				}
			}
		}

		public void TableInitValues()
		{
			// Defaults Int, Float and Bool columns to 0 and list columns to '()', the same text
			// form lists get on load; other column types keep what NewRow gave them.
			foreach (CyanideColumn OneColumn in Columns) {
				if (OneColumn.GetColumnType().StartsWith("Int")
				 || OneColumn.GetColumnType().StartsWith("Float")
				 || OneColumn.GetColumnType().StartsWith("Bool")) {
					LastCreatedRow [OneColumn.GetColumnName()] = "0";
				}
				else if (OneColumn.GetColumnType().StartsWith("List")) {
					LastCreatedRow [OneColumn.GetColumnName()] = "()";
				}
			}
		}

		/// <summary>
		/// Collects columnreturn from every row whose columnfilter value, as text, equals key; the
		/// cast to string[] requires those values to be strings.
		/// </summary>
		public string[] GetArray_FilterByColumn(string columnfilter, int key, string columnreturn) {
			System.Collections.ArrayList Result = new System.Collections.ArrayList();
			for (int i=0; i<GetNumRows(); i++) {
				if (Table.Rows[i][columnfilter].ToString() == key.ToString()) {
					Result.Add (Table.Rows[i][columnreturn]);
				}
			}
			return (string[])Result.ToArray(System.Type.GetType("System.String"));
		}

		/// <summary>
		/// Same filter, but each returned value is parsed as int, so a non-integer value makes
		/// int.Parse throw.
		/// </summary>
		public int[] GetKeyArray_FilterByColumn(string columnfilter, int key, string columnreturn) {
			System.Collections.ArrayList Result = new System.Collections.ArrayList();
			for (int i=0; i<GetNumRows(); i++) {
				if (Table.Rows[i][columnfilter].ToString() == key.ToString()) {
					Result.Add (int.Parse (Table.Rows[i][columnreturn].ToString()));
				}
			}
			return (int[])Result.ToArray(System.Type.GetType("System.Int32"));
		}
	}

	public class CyanideColumn
	{
		private string ColumnName;
		private int ColumnID;
		private string ColumnType;
		
		public CyanideColumn()
		{}
		
		public CyanideColumn(string _ColumnName, int _ColumnID, string _ColumnType)
		{
			ColumnName = _ColumnName;
			ColumnID = _ColumnID;
			ColumnType = _ColumnType;
		}

		

		public string GetColumnName()
		{
			return ColumnName;
		}
		
		public int GetColumnId()
		{
			return ColumnID;
		}
		
		public string GetColumnType()
		{
			return ColumnType;
		}
	}
}
