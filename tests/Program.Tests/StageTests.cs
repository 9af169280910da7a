/*
 * Tests the stage panel of the Races tab through Ui, which returns the texts of any message boxes
 * a click or selection shows, so Assert.Empty means no box appeared. Each test opens race 2 on a
 * fresh form and selects a row of its stage list. It then checks the STA_stage rows by primary
 * key, and Date packs a row into number:day/month so that several stages fit in one compared
 * string.
 */
using System;
using System.Data;
using System.Windows.Forms;
using _009;
using Xunit;

namespace Program.Tests
{
	/// <summary>The Races tab: the stage panel and the stage list's arrows.</summary>
	public class StageTests
	{
		/// <summary>
		/// Rows follow the list order; in these tests row 1 of race 2 is stage id 3.
		/// </summary>
		static Main OpenStage(int race, int row)
		{
			Main form = RaceTests.OpenRace(race);
			Assert.Empty(Ui.Select(form, "tabPage4", "RaceEdit_StageList", row));
			return form;
		}

		/// <summary>
		/// Rows.Find looks up the primary key and gives null when no stage has that id, which is
		/// how refused or deleted stages are checked.
		/// </summary>
		static DataRow Stage(Main form, int id)
		{
			return Ui.Db(form).SelectDataTable("STA_stage").Rows.Find(id);
		}

		/// <summary>
		/// For example, stage 8, numbered 4 and dated 13 March, gives "4:13/3". A missing id throws
		/// here instead of yielding null.
		/// </summary>
		static string Date(Main form, int id)
		{
			return Stage(form, id)["gene_i_stage_number"] + ":" + Stage(form, id)["gene_i_day"] + "/" + Stage(form, id)["gene_i_month"];
		}

		[Fact]
		public void ClickingAStageFillsThePanelAndValidateKeepsItsRow()
		{
			Main form = OpenStage(2, 1);
			Assert.Equal("Aix - Gap", Ui.Get<MaskedTextBox>(form, "StageEditName").Text);
			Assert.Equal(new DateTime(2009, 3, 11), Ui.Get<DateTimePicker>(form, "StageEditDate").Value.Date);
			Assert.Equal(2, Ui.Get<ListBox>(form, "StageEdit_ListRelief").SelectedIndex);
			Assert.Equal(29, Ui.Get<TrackBar>(form, "StageEdit_MountainCoeff").Value);
			Assert.False(Ui.Get<TrackBar>(form, "StageEdit_UpHill").Enabled);
			Assert.True(Ui.Get<RadioButton>(form, "StageEdit_RadioTG20").Checked);
			Assert.True(Ui.Get<CheckBox>(form, "StageView_HighTemperature").Checked);

			// Validating an untouched panel must write back exactly the loaded values, so the
			// whole row is compared field by field.
			object[] before = Stage(form, 3).ItemArray;
			Assert.Empty(Ui.Click(form, "CreateStageValidate"));
			Assert.Equal(before, Stage(form, 3).ItemArray);

			// The relief and type lists enable the uphill and time-gap controls.
			Ui.Get<ListBox>(form, "StageEdit_ListRelief").SelectedIndex = 1;
			Assert.True(Ui.Get<TrackBar>(form, "StageEdit_UpHill").Enabled);
			Ui.Get<ListBox>(form, "StageEdit_ListStageType").SelectedIndex = 1;
			Assert.False(Ui.Get<GroupBox>(form, "StageEdit_GroupTG").Enabled);
			Ui.Get<ListBox>(form, "StageEdit_ListStageType").SelectedIndex = 0;
			Assert.True(Ui.Get<GroupBox>(form, "StageEdit_GroupTG").Enabled);
		}

		[Fact]
		public void NewStagesFollowTheLastOneAndReopenOnceCreated()
		{
			Main form = OpenStage(2, 0);
			Assert.Empty(Ui.Click(form, "AddNewStage"));
			// The new stage is dated the day after the race's last stage, which is stage 4 on 12
			// March.
			Assert.Equal(new DateTime(2009, 3, 13), Ui.Get<DateTimePicker>(form, "StageEditDate").Value.Date);
			Ui.Get<MaskedTextBox>(form, "StageEditName").Text = "Gap - Nice";
			Ui.Get<ListBox>(form, "StageEdit_ListRelief").SelectedIndex = 1;
			Ui.Get<TrackBar>(form, "StageEdit_Rain").Value = 40;
			Ui.Get<RadioButton>(form, "StageEdit_RadioTG7").Checked = true;
			Ui.Get<CheckBox>(form, "StageView_Cobble").Checked = true;
			Ui.Get<CheckBox>(form, "StageView_WindDir").Checked = true;
			Ui.Get<TrackBar>(form, "StageEdit_WindDir").Value = 90;
			// The click only opens the XML dialog; OpenFile then chooses the file through that
			// dialog's FileOk.
			Assert.Empty(Ui.Click(form, "StageEdit_XML"));
			Assert.Empty(Ui.OpenFile(form, "DialBoxChangeStageXML", _009.Path.str_PCM_Stages + "stage_default.xml"));
			Assert.Empty(Ui.Click(form, "CreateStageValidate"));
			DataRow stage = Stage(form, 8);
			// Traced: the name, race 2, stage number 4 on 13/3, relief index 1 stored as 2, rain
			// 40, time gap 7 from RadioTG7, cobble 1, wind 90, and the XML file name without its
			// folder.
			Assert.Equal("Gap - Nice 2 4:13/3 2 40 7 1 90 stage_default.xml", stage["gene_sz_stage_name"] + " " + stage["fkIDrace"] + " " + Date(form, 8) + " "
				+ stage["fkIDrelief"] + " " + stage["feat_f_rain"] + " " + stage["gene_f_time_gap"] + " " + stage["gene_b_HasCobble"] + " " + stage["feat_f_direction_wind"] + " " + stage["gene_sz_stage_xml"]);
			// After creation the panel reopens the saved stage and shows its new id.
			Assert.Equal("8", Ui.Get<MaskedTextBox>(form, "StageEditID").Text);

			// A date after 14 October is refused.
			Assert.Empty(Ui.Click(form, "AddNewStage"));
			Ui.Get<MaskedTextBox>(form, "StageEditName").Text = "Late";
			Ui.Get<DateTimePicker>(form, "StageEditDate").Value = new DateTime(2009, 10, 15);
			Assert.Equal(new[] { "A stage cannot take place after 14 October." }, Ui.Click(form, "CreateStageValidate"));
			Assert.Null(Stage(form, 9));

			// A race not saved yet: the first stage is dated 15 January, and cannot be saved.
			Assert.Empty(Ui.Click(form, "AddNewRace"));
			Assert.Equal(new DateTime(2009, 1, 15), Ui.Get<DateTimePicker>(form, "StageEditDate").Value.Date);
			Ui.Get<MaskedTextBox>(form, "StageEditName").Text = "Prologue";
			Assert.Equal(new[] { "Save the race before adding stages to it." }, Ui.Click(form, "CreateStageValidate"));
			Assert.Null(Stage(form, 9));
		}

		[Fact]
		public void DeletingAStageRenumbersTheNextOnesAndSaveStillWorks()
		{
			Main form = OpenStage(2, 1);
			Assert.Empty(Ui.Click(form, "CreateStageDelete"));
			Assert.Null(Stage(form, 3));
			// Stage 4 moves from number 3 to number 2, while both dates stay as they were.
			Assert.Equal("1:10/3 2:12/3", Date(form, 2) + " " + Date(form, 4));
			// The panel leaves the deleted stage and shows another one.
			Assert.NotEqual("3", Ui.Get<MaskedTextBox>(form, "StageEditID").Text);
			Assert.Equal(new[] { "The XML database has been saved." }, Ui.Click(form, "MenuBar_file_SaveXML"));
		}

		[Fact]
		public void ArrowsSwapStagesAndMoveDatesPushingNeighbours()
		{
			Main form = OpenStage(2, 1);
			Ui.Raise(Ui.Get<VScrollBar>(form, "RaceEditScrollStageNumber"), "OnScroll", new ScrollEventArgs(ScrollEventType.SmallDecrement, 0));
			// SmallDecrement swaps stage 3 (was 2:11/3) with stage 2 (was 1:10/3). The numbers
			// swap, and each date stays with its position.
			Assert.Equal("1:10/3 2:11/3", Date(form, 3) + " " + Date(form, 2));

			// The list is reordered, so row 0 is now stage 3.
			Assert.Empty(Ui.Select(form, "tabPage4", "RaceEdit_StageList", 0));
			Assert.Equal("3", Ui.Get<MaskedTextBox>(form, "StageEditID").Text);
			// SmallIncrement moves stage 3 to 11 March, which is stage 2's date. Stage 2 is pushed
			// to 12 March, and that in turn pushes stage 4 to 13 March.
			Ui.Raise(Ui.Get<VScrollBar>(form, "RaceEditScrollStageDate"), "OnScroll", new ScrollEventArgs(ScrollEventType.SmallIncrement, 0));
			Assert.Equal("1:11/3 2:12/3 3:13/3", Date(form, 3) + " " + Date(form, 2) + " " + Date(form, 4));
			Assert.Equal("3", Ui.Get<MaskedTextBox>(form, "StageEditID").Text);
		}
	}
}
