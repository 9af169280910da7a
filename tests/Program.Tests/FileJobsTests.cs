/*
 * Starts the main window through the Ui helpers and checks the file-level jobs. These are the
 * first-run copy of the official database, opening a .cdb (which exports it into a folder) and
 * opening an export XML, and saving both forms. They also cover switching the interface language
 * and the Credits and Quit items. Unique Guid-based file names keep repeated opens from one test
 * from meeting folders left by another.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using _009;
using Xunit;

namespace Program.Tests
{
	/// <summary>Start, File menu, language menu and credits, on the stand-ins of stubs/.</summary>
	public class FileJobsTests
	{
		[Fact]
		public void StartCopiesTheOfficialDatabaseOnceAndListsTheLanguages()
		{
			Main form = Ui.Start();
			string copy = _009.Path.str_PCM_CUSTOMDB_DIRECTORY + "PCM09.cdb";
			Assert.True(File.Exists(copy));
			ToolStripDropDownButton languages = Ui.Get<ToolStripDropDownButton>(form, "MenuBar_Language");
			Assert.Equal(new[] { "English", "French" }, languages.DropDownItems.Cast<ToolStripItem>().Select(i => i.Name));
			Assert.All(languages.DropDownItems.Cast<ToolStripItem>(), i => Assert.NotNull(i.Image));
			Assert.Equal("File", Ui.Get<ToolStripDropDownButton>(form, "MenuBar_File").Text);
			form.Close();

			// Overwriting the copy and starting again shows that an existing copy is never
			// replaced. Deleting it afterwards lets the next start restore the official file for
			// other tests.
			File.WriteAllText(copy, "edited");
			Ui.Start().Close();
			Assert.Equal("edited", File.ReadAllText(copy));
			File.Delete(copy);
			Ui.Start().Close();
		}

		[Fact]
		public void OpenCdbExportsLoadsAndAsksBeforeOverwriting()
		{
			Main form = Ui.Start();
			string name = "Open" + Guid.NewGuid().ToString("N");
			string cdb = _009.Path.str_PCM_CUSTOMDB_DIRECTORY + name + ".cdb";
			File.Copy(_009.Path.str_PCM_CUSTOMDB_DIRECTORY + "PCM09.cdb", cdb);

			// The first open raises no box, and the export lands in a folder named after the .cdb
			// without its extension.
			Assert.Empty(Ui.OpenFile(form, "Dialbox_OpenCDB", cdb));
			Assert.True(File.Exists(_009.Path.str_EXPORT_DIRECTORY + name + "/export.xml"));
			Assert.Equal(8, Ui.Get<DataGridView>(form, "CyclistViewFilter").Rows.Count);
			Assert.Equal(5, Ui.Get<DataGridView>(form, "TrackViewFilter").Rows.Count);
			Assert.Equal(5, Ui.Get<DataGridView>(form, "TeamViewFilter").Rows.Count);
			Assert.Equal(3, Ui.Get<DataGridView>(form, "RaceViewFilter").Rows.Count);

			// No, then Yes: a new version folder.
			Assert.Equal(2, Ui.OpenFile(form, "Dialbox_OpenCDB", cdb, DialogResult.No, DialogResult.Yes).Count);
			Assert.True(File.Exists(_009.Path.str_EXPORT_DIRECTORY + name + "_V1/export.xml"));
			Assert.EndsWith(name + "_V1", form.m_Working_Directory);
			// No, then No: the existing export is loaded.
			Assert.Equal(2, Ui.OpenFile(form, "Dialbox_OpenCDB", cdb, DialogResult.No, DialogResult.No).Count);
			// With No twice, the working directory is back on the unsuffixed folder and no _V2
			// folder is created.
			Assert.EndsWith(name, form.m_Working_Directory);
			Assert.False(Directory.Exists(_009.Path.str_EXPORT_DIRECTORY + name + "_V2"));
		}

		[Fact]
		public void OpenXmlLoadsTheChosenExport()
		{
			Main form = Ui.StartWithDatabase();
			Assert.True(Ui.Get<TabControl>(form, "MainTab").Visible);
			Assert.Equal(8, Ui.Get<DataGridView>(form, "CyclistViewFilter").Rows.Count);
			Assert.Equal("Bernard", Ui.Get<DataGridView>(form, "CyclistViewFilter")["gene_sz_lastname", 0].Value);
		}

		[Fact]
		public void SaveXmlAndSaveCdbKeepEditsAndEverythingElse()
		{
			Main form = Ui.StartWithDatabase();
			// The first name is edited, validated and saved as XML, and the export is then
			// reopened in a fresh window.
			Ui.Select(form, "tabPage2", "CyclistViewFilter", Ui.Row(form, "CyclistViewFilter", "IDcyclist", 1));
			Ui.Get<MaskedTextBox>(form, "RiderEdit_Name").Text = "Jacques";
			Assert.Empty(Ui.Click(form, "CreateRiderValidate"));
			Assert.Equal(new[] { "The XML database has been saved." }, Ui.Click(form, "MenuBar_file_SaveXML"));

			string export = form.m_Working_Directory + "/export.xml";
			Main reloaded = Ui.Start();
			Ui.OpenFile(reloaded, "Dialbox_OpenXML", export);
			CyanideDatabase db = Ui.Db(reloaded);
			Assert.Equal("Jacques", db.GetValueFromKey("DYN_cyclist", "gene_sz_firstname", 1));
			// The list and float values of rows the test did not touch must come back unchanged.
			Assert.Equal("(0,5)", db.GetValueFromKey("DYN_cyclist", "gene_ilist_bonus_fitness", 2));
			Assert.Equal(0.29, db.GetValueFromKey("STA_stage", "gene_f_mountain", 3));
			// DYN_sponsor is not in Const's exported table list, so its whole element must match
			// the sample exactly.
			Assert.Equal(TableXml(Ui.SampleXml, "DYN_sponsor"), TableXml(export, "DYN_sponsor"));

			// Saving as .cdb and reopening that file in another window checks that the edit
			// survives the .cdb round trip too.
			string cdb = _009.Path.str_PCM_CUSTOMDB_DIRECTORY + "Save" + Guid.NewGuid().ToString("N") + ".cdb";
			Assert.Equal(new[] { "The CDB database has been saved." }, Ui.OpenFile(form, "DialBox_SaveCDB", cdb));
			Main fromCdb = Ui.Start();
			Assert.Empty(Ui.OpenFile(fromCdb, "Dialbox_OpenCDB", cdb));
			Assert.Equal("Jacques", Ui.Db(fromCdb).GetValueFromKey("DYN_cyclist", "gene_sz_firstname", 1));
		}

		/// <summary>
		/// Returns the table element's OuterXml, so the comparison covers its attributes, columns
		/// and cells.
		/// </summary>
		static string TableXml(string file, string table)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			return doc.SelectSingleNode("/database/table[@name='" + table + "']").OuterXml;
		}

		[Fact]
		public void LanguageMenuRelabelsTheWindow()
		{
			Main form = Ui.Start();
			ToolStripDropDownButton languages = Ui.Get<ToolStripDropDownButton>(form, "MenuBar_Language");
			// Labels are static in Language and so shared by every window in the run. The finally
			// block puts English back even when an assertion fails.
			try
			{
				languages.DropDownItems["French"].PerformClick();
				Assert.Equal("Fichier", Ui.Get<ToolStripDropDownButton>(form, "MenuBar_File").Text);
				Assert.Equal("Coureurs", Ui.Get<TabPage>(form, "tabPage2").Text);
				Assert.Equal("Valider", Ui.Get<Button>(form, "CreateRiderValidate").Text);
				// Items[1] is the hilly relief, at position 1 in Const's relief order.
				Assert.Equal("Vallons", Ui.Get<ListBox>(form, "StageEdit_ListRelief").Items[1]);
				Assert.Equal("Sauver CDB", Ui.Get<SaveFileDialog>(form, "DialBox_SaveCDB").Title);
				Assert.Equal("Ouvrir CDB", Ui.Get<OpenFileDialog>(form, "Dialbox_OpenCDB").Title);
			}
			finally
			{
				languages.DropDownItems["English"].PerformClick();
			}
			Assert.Equal("File", Ui.Get<ToolStripDropDownButton>(form, "MenuBar_File").Text);
			Assert.Equal("Hilly", Ui.Get<ListBox>(form, "StageEdit_ListRelief").Items[1]);
		}

		[Fact]
		public void CreditsShowsItsBoxAndQuitClosesTheWindow()
		{
			Main form = Ui.Start();
			// Credits raises exactly one box, and its text mentions the editor.
			Assert.Contains("Database Editor", Assert.Single(Ui.Click(form, "MenuBar_Credits")));
			// Quit raises no box and hides the window.
			Assert.Empty(Ui.Click(form, "MenuBar_file_Quit"));
			Assert.False(form.Visible);
		}
	}
}
