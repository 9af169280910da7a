/*
 * Checks the race panel on the sample export: filling it from the grid, validating it without
 * changing the row, and searching. It also checks creating a race with the pickers and the
 * classification file dialog, refusing a bad class or mail, and deleting a race only after the
 * user confirms.
 */
using System.Data;
using System.Windows.Forms;
using _009;
using Xunit;

namespace Program.Tests
{
	/// <summary>The Races tab: the race panel.</summary>
	public class RaceTests
	{
		/// <summary>
		/// Each call starts a new window on the sample export, so tests do not share edits.
		/// </summary>
		internal static Main OpenRace(int id)
		{
			Main form = Ui.StartWithDatabase();
			Assert.Empty(Ui.Select(form, "tabPage4", "RaceViewFilter", Ui.Row(form, "RaceViewFilter", "IDrace", id)));
			return form;
		}

		static DataTable Races(Main form)
		{
			return Ui.Db(form).SelectDataTable("STA_race");
		}

		[Fact]
		public void SelectingARaceFillsItsPanelAndStagesAndValidateKeepsItsRow()
		{
			Main form = OpenRace(2);
			Assert.Equal(3, Ui.Get<DataGridView>(form, "RaceViewFilter").Rows.Count);
			Assert.Equal("Tour de Provence", Ui.Get<MaskedTextBox>(form, "RaceEditName").Text);
			Assert.Equal("2.UWT", Ui.Get<ComboBox>(form, "RaceEditComboUCIClass").Text);
			Assert.Equal("Short tour - mountain with TT", Ui.Get<ComboBox>(form, "RaceEditComboTypeTour").Text);
			Assert.True(Ui.Get<CheckBox>(form, "RaceView_ForceProtour").Enabled);
			Assert.Equal(7, Ui.Get<NumericUpDown>(form, "RaceEditMinCyclist").Value);
			Assert.Equal(3, Ui.Get<DataGridView>(form, "RaceEdit_StageList").Rows.Count);

			// The values are compared as text, column by column. Only the team list column is left
			// out of the comparison.
			object[] before = Races(form).Rows.Find(2).ItemArray;
			Assert.Empty(Ui.Click(form, "CreateRaceValidate"));
			object[] after = Races(form).Rows.Find(2).ItemArray;
			int teams = Races(form).Columns["gene_ilist_fkIDteam"].Ordinal;
			for (int i = 0; i < before.Length; i++)
				if (i != teams)
					Assert.True(before[i].ToString() == after[i].ToString(), Races(form).Columns[i].ColumnName + ": " + before[i] + " / " + after[i]);

			// Typing into the search box moves the panel to the matching race and updates its
			// controls.
			Ui.Get<TextBox>(form, "SearchTextRace").Text = "Vue";
			Assert.Equal("Vuelta Corta", Ui.Get<MaskedTextBox>(form, "RaceEditName").Text);
			Assert.False(Ui.Get<CheckBox>(form, "RaceView_ForceProtour").Enabled);
		}

		[Fact]
		public void AddValidateAndPickForANewRace()
		{
			Main form = OpenRace(1);
			// A new race starts with ID 0 and an empty stage list.
			Assert.Empty(Ui.Click(form, "AddNewRace"));
			Assert.Equal("0", Ui.Get<MaskedTextBox>(form, "RaceEditID").Text);
			Assert.Equal(0, Ui.Get<DataGridView>(form, "RaceEdit_StageList").Rows.Count);
			Ui.Get<MaskedTextBox>(form, "RaceEditName").Text = "Circuit Nouveau";
			Ui.Get<TextBox>(form, "RaceEditOrganisateurs").Text = "info@circuit.fr";
			Ui.Pick(form, "RaceEditCountry", "ChooseNation", "gene_sz_abbreviation", "ITA");
			Assert.Empty(Ui.Click(form, "RaceEditClassifXML"));
			// The classification file is taken from the game's Classifications folder.
			Assert.Empty(Ui.OpenFile(form, "DialBoxChangeClassifXML", _009.Path.str_PCM_Classifications + "classif_default.xml"));
			Assert.Empty(Ui.Click(form, "CreateRaceValidate"));

			// The new race gets key 5. One joined string checks the name, country, UCI class, tour
			// type and classification file together.
			DataRow race = Races(form).Rows.Find(5);
			Assert.Equal("Circuit Nouveau 3 4 1 classif_default.xml", race["gene_sz_race_name"] + " " + race["fkIDcountry"] + " " + race["fkIDnewUCI_class"] + " " + race["fkIDtype_tour"] + " " + race["gene_sz_classification_xml"]);
			Assert.Equal("5", Ui.Get<MaskedTextBox>(form, "RaceEditID").Text);
			// Once the row exists, the panel shows its key and the button switches to Edit.
			Assert.Equal("Edit", Ui.Get<Button>(form, "CreateRaceValidate").Text);
		}

		[Fact]
		public void RefusedClassAndMailChangeNothing()
		{
			Main form = OpenRace(3);
			object[] before = Races(form).Rows.Find(3).ItemArray;
			ComboBox classes = Ui.Get<ComboBox>(form, "RaceEditComboUCIClass");
			// Changing the class raises no box at once, and the tour type list is refilled with
			// eight entries. The refusal only comes on Validate, because the number of stages does
			// not fit the class.
			Assert.Empty(Ui.Boxes(() => classes.Text = "1.1"));
			Assert.Equal("4", Ui.Get<MaskedTextBox>(form, "RaceEditfkIDUCIClass").Text);
			Assert.Equal(8, Ui.Get<ComboBox>(form, "RaceEditComboTypeTour").Items.Count);
			Assert.Equal(0, Ui.Get<ComboBox>(form, "RaceEditComboTypeTour").SelectedIndex);
			Assert.Equal(new[] { "The number of stages does not fit the UCI class." }, Ui.Click(form, "CreateRaceValidate"));

			// A valid class with a mail that fails the address pattern is also refused, and after
			// both refusals the row is identical to before.
			Assert.Empty(Ui.Boxes(() => classes.Text = "2.1"));
			Ui.Get<TextBox>(form, "RaceEditOrganisateurs").Text = "org at vcorta";
			Assert.StartsWith("Wrong entry", Assert.Single(Ui.Click(form, "CreateRaceValidate")));
			Assert.Equal(before, Races(form).Rows.Find(3).ItemArray);
		}

		[Fact]
		public void DeleteAsksFirstThenRemovesTheRaceWithItsStages()
		{
			Main form = OpenRace(2);
			// Delete asks first: No keeps the race, and Yes removes it together with the three
			// stages its panel listed.
			Assert.Single(Ui.Click(form, "CreateRaceDelete", DialogResult.No));
			Assert.NotNull(Races(form).Rows.Find(2));
			Assert.Single(Ui.Click(form, "CreateRaceDelete", DialogResult.Yes));
			Assert.Null(Races(form).Rows.Find(2));
			DataTable stages = Ui.Db(form).SelectDataTable("STA_stage");
			foreach (int stage in new[] { 2, 3, 4 })
				Assert.Null(stages.Rows.Find(stage));
			Assert.NotEqual("2", Ui.Get<MaskedTextBox>(form, "RaceEditID").Text);
		}
	}
}
