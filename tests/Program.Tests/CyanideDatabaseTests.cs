/*
 * Loads a one-table, three-row export from a temporary file and checks the table operations that
 * the editor relies on: text-to-value parsing, row creation with defaults, and key, index and
 * filter lookups. Each test calls Load, so each starts from a fresh database.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using _009;
using Xunit;

namespace Program.Tests
{
	/// <summary>The table rules that every job rests on, on a small export loaded by IO_functions.</summary>
	public class CyanideDatabaseTests
	{
		/// <summary>
		/// The five columns cover Int32, Int8, Float, String and ListInt, with three rows keyed 1,
		/// 2 and 3.
		/// </summary>
		static CyanideDatabase Load()
		{
			string file = System.IO.Path.GetTempFileName();
			File.WriteAllText(file,
				"<database NumOTables=\"1\" NumTables=\"1\"><table name=\"GAM_config\" id=\"1\" NumRows=\"3\" NumOCols=\"5\" NumCols=\"5\">" +
				"<column name=\"ID\" id=\"0\" type=\"Int32\"><cell>1</cell><cell>2</cell><cell>3</cell></column>" +
				"<column name=\"team\" id=\"1\" type=\"Int8\"><cell>7</cell><cell>8</cell><cell>7</cell></column>" +
				"<column name=\"f\" id=\"2\" type=\"Float\"><cell>1.5</cell><cell>2</cell><cell>0.25</cell></column>" +
				"<column name=\"name\" id=\"3\" type=\"String\"><cell>a</cell><cell>b</cell><cell>c</cell></column>" +
				"<column name=\"l\" id=\"4\" type=\"ListInt\"><list size=\"2\"><cell>1</cell><cell>2</cell></list><list size=\"0\"/><list size=\"0\"/></column>" +
				"</table></database>");
			return IO_functions.LoadDatabase(file, new ProgressBar(), new Label());
		}

		[Fact]
		public void TableSetValueParsesNumberFormsAndBooleans()
		{
			CyanideTable table = Load().SelectTable("GAM_config");
			table.TableSelectRowFromKey(1);
			// Each pair is an input text and the double it must produce, covering integer,
			// trailing dot, leading dot, negative and exponent forms. Equal compares to 10 decimal
			// places.
			foreach (var form in new[] { Tuple.Create("12", 12.0), Tuple.Create("12.", 12.0), Tuple.Create(".5", 0.5), Tuple.Create("-0.5", -0.5), Tuple.Create("-1.5", -1.5), Tuple.Create("1.5e-005", 1.5e-5) })
			{
				table.TableSetValue(form.Item1, "f");
				Assert.Equal(form.Item2, (double)table.Table.Rows.Find(1)["f"], 10);
			}
			// The Int8 column holds short values, and boolean text is stored as 1 or 0.
			table.TableSetValue("True", "team");
			Assert.Equal((short)1, table.Table.Rows.Find(1)["team"]);
			table.TableSetValue("False", "team");
			Assert.Equal((short)0, table.Table.Rows.Find(1)["team"]);
		}

		[Fact]
		public void NewRowsGetTheFreedKeyAndTheDefaults()
		{
			CyanideTable table = Load().SelectTable("GAM_config");
			// Row 2 is removed first. The four calls then run in order (init row, init values, new
			// key, add), and the test expects the new row to take key 2.
			table.TableRemoveRow(2);
			table.TableInitRow();
			table.TableInitValues();
			table.TableSetNewPrimaryKey("ID");
			table.TableAddRow();
			DataRow row = table.Table.Rows.Find(2);
			Assert.Equal(2, table.GetCurrentKey());
			// Defaults for the new row: numeric columns get 0, the list column gets "()", and the
			// string column stays DBNull.
			Assert.Equal((short)0, row["team"]);
			Assert.Equal(0.0, row["f"]);
			Assert.Equal("()", row["l"]);
			Assert.Equal(DBNull.Value, row["name"]);
		}

		[Fact]
		public void FiltersAndLookups()
		{
			CyanideDatabase db = Load();
			// Rows 1 and 3 have team 7, which gives the names a and c and the keys 1 and 3.
			Assert.Equal(new[] { "a", "c" }, db.SelectTable("GAM_config").GetArray_FilterByColumn("team", 7, "name"));
			Assert.Equal(new[] { 1, 3 }, db.SelectTable("GAM_config").GetKeyArray_FilterByColumn("team", 7, "ID"));
			Assert.Equal(3, db.GetKeyFromValue("GAM_config", "name", "c"));
			// The index is the zero-based row position, so "b" in the second row gives 1.
			Assert.Equal(1, db.GetIndexFromValue("GAM_config", "name", "b"));
			Assert.Equal("(1,2)", db.GetValueFromKey("GAM_config", "l", 1));
			// Nothing found: a message, and 0 for both.
			int key = -1, index = -1;
			// Each failed lookup raises its own box, so the two lookups together give a count of
			// 2.
			Assert.Equal(2, Ui.Boxes(() => { key = db.GetKeyFromValue("GAM_config", "name", "z"); index = db.GetIndexFromValue("GAM_config", "name", "z"); }).Count);
			Assert.Equal(0, key);
			Assert.Equal(0, index);
		}
	}
}
