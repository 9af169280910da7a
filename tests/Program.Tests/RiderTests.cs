/*
 * Checks the rider panel on the sample export. It covers filling the panel from the grid and
 * validating it without change, last-name search in both directions, and adding and deleting a
 * rider. It also covers refused entries, which leave the row unchanged, and the team, country and
 * photo pickers writing their keys and file name.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using _009;
using Xunit;

namespace Program.Tests
{
	/// <summary>The Riders tab.</summary>
	public class RiderTests
	{
		static Main OpenRider(int id)
		{
			Main form = Ui.StartWithDatabase();
			ShowRider(form, id);
			return form;
		}

		/// <summary>
		/// Selecting a row must raise no box.
		/// </summary>
		static void ShowRider(Main form, int id)
		{
			Assert.Empty(Ui.Select(form, "tabPage2", "CyclistViewFilter", Ui.Row(form, "CyclistViewFilter", "IDcyclist", id)));
		}

		static DataTable Riders(Main form)
		{
			return Ui.Db(form).SelectDataTable("DYN_cyclist");
		}

		[Fact]
		public void SelectingARiderFillsThePanelAndValidateKeepsHisRow()
		{
			Main form = OpenRider(1);
			Assert.Equal("Jean", Ui.Get<MaskedTextBox>(form, "RiderEdit_Name").Text);
			Assert.Equal("Martin", Ui.Get<TextBox>(form, "RiderEdit_Surname").Text);
			Assert.Equal("Alpha Cycling", Ui.Get<Label>(form, "RiderEdit_Team").Text);
			Assert.Equal("FRA", Ui.Get<Label>(form, "RiderEdit_Country").Text);
			// Only the date part of the picker is compared.
			Assert.Equal(new DateTime(1984, 3, 12), Ui.Get<DateTimePicker>(form, "RiderEdit_BirthDay").Value.Date);
			Assert.True(Ui.Get<CheckBox>(form, "RiderEdit_LabelLimitPLA").Checked);
			Assert.Equal(78, Ui.Get<NumericUpDown>(form, "RiderEdit_LimitPLA").Value);
			Assert.False(Ui.Get<CheckBox>(form, "RiderEdit_LabelLimitMON").Checked);
			Assert.True(Ui.Get<CheckBox>(form, "RiderEdit_NatCh").Checked);
			Assert.NotNull(Ui.Get<PictureBox>(form, "RiderEdit_Photo").Image);
			Assert.Equal("Edit", Ui.Get<Button>(form, "CreateRiderValidate").Text);

			// Every column the form writes comes back as it was (the bonus list is reset by design).
			object[] before = Riders(form).Rows.Find(1).ItemArray;
			Assert.Empty(Ui.Click(form, "CreateRiderValidate"));
			object[] after = Riders(form).Rows.Find(1).ItemArray;
			// The bonus list column is left out, and every other column is compared as text.
			int bonus = Riders(form).Columns["gene_ilist_bonus_fitness"].Ordinal;
			for (int i = 0; i < before.Length; i++)
				if (i != bonus)
					Assert.True(before[i].ToString() == after[i].ToString(), Riders(form).Columns[i].ColumnName + ": " + before[i] + " / " + after[i]);
		}

		[Fact]
		public void SearchOpensTheRiderFoundByLastName()
		{
			Main form = OpenRider(1);
			// "Ros" matches the start of a last name.
			Ui.Get<TextBox>(form, "SearchTextCyclist").Text = "Ros";
			Assert.Equal("Rossi", Ui.Get<TextBox>(form, "RiderEdit_Surname").Text);

			// Backward: from Vos, the start of a name before it opens that name, not the row above.
			ShowRider(form, 7);
			// The lowercase "ma" opens "Martin", so the match ignores case.
			Ui.Get<TextBox>(form, "SearchTextCyclist").Text = "ma";
			Assert.Equal("Martin", Ui.Get<TextBox>(form, "RiderEdit_Surname").Text);
		}

		[Fact]
		public void AddValidateAndDeleteARider()
		{
			Main form = OpenRider(1);
			// A new rider starts with ID 0 and an empty last name, and Delete stays disabled until
			// the row exists.
			Assert.Empty(Ui.Click(form, "AddNewRider"));
			Assert.Equal("0", Ui.Get<MaskedTextBox>(form, "RiderEdit_Id").Text);
			Assert.Equal("", Ui.Get<TextBox>(form, "RiderEdit_Surname").Text);
			Assert.False(Ui.Get<Button>(form, "CreateRiderDelete").Enabled);

			Ui.Get<TextBox>(form, "RiderEdit_Surname").Text = "Newman";
			Ui.Get<MaskedTextBox>(form, "RiderEdit_Name").Text = "Paul";
			Assert.Empty(Ui.Click(form, "CreateRiderValidate"));
			// The sample has eight riders, so the new one gets key 9 and appears in the grid.
			Assert.Equal("Newman", Riders(form).Rows.Find(9)["gene_sz_lastname"]);
			Assert.True(Ui.Row(form, "CyclistViewFilter", "IDcyclist", 9) >= 0);

			ShowRider(form, 9);
			// Unlike a race, a rider is deleted without a confirmation box.
			Assert.Empty(Ui.Click(form, "CreateRiderDelete"));
			Assert.Null(Riders(form).Rows.Find(9));
			Assert.NotEqual("9", Ui.Get<MaskedTextBox>(form, "RiderEdit_Id").Text);
		}

		[Fact]
		public void RefusedEntriesChangeNothing()
		{
			Main form = OpenRider(1);
			object[] before = Riders(form).Rows.Find(1).ItemArray;
			// The empty first name fails the anchored pattern, which needs a leading letter.
			Ui.Get<MaskedTextBox>(form, "RiderEdit_Name").Text = "";
			Assert.StartsWith("Wrong entry", Assert.Single(Ui.Click(form, "CreateRiderValidate")));

			Ui.Get<MaskedTextBox>(form, "RiderEdit_Name").Text = "Jean";
			Ui.Get<NumericUpDown>(form, "RiderEdit_LimitPLA").Value = 60;
			// A flat limit of 60 sits below the rider's characteristic, so Validate refuses it
			// with its own message.
			Assert.Equal("Flat limit: the characteristic is above its limit.", Assert.Single(Ui.Click(form, "CreateRiderValidate")));
			Assert.Equal(before, Riders(form).Rows.Find(1).ItemArray);
		}

		[Fact]
		public void PickersWriteTheChosenTeamCountryAndPhoto()
		{
			Main form = OpenRider(3);
			// The team chooser has six rows, one more than the team tab's five. Its "Free riders"
			// row has key 50, the LOOSER_TEAM value.
			Assert.Equal(6, Ui.Get<DataGridView>(form, "ChooseRoadTeam").Rows.Count);
			Ui.Pick(form, "RiderEdit_Team", "ChooseRoadTeam", "gene_sz_name", "Free riders");
			Assert.Equal("50", Ui.Get<MaskedTextBox>(form, "RiderEdit_TeamId").Text);
			Assert.Equal("Free riders", Ui.Get<Label>(form, "RiderEdit_Team").Text);
			Ui.Pick(form, "RiderEdit_Country", "ChooseNation", "gene_sz_abbreviation", "ESP");
			Assert.Equal("4", Ui.Get<MaskedTextBox>(form, "RiderEdit_CountryId").Text);

			Assert.Empty(Ui.Click(form, "RiderEdit_Photo"));
			Assert.Empty(Ui.OpenFile(form, "ChangeTgaPhoto", _009.Path.str_PCM_TGA_cyclist_photo + "cyclist_generic.tga"));
			Assert.NotNull(Ui.Get<PictureBox>(form, "RiderEdit_Photo").Image);
			Assert.Empty(Ui.Click(form, "CreateRiderValidate"));
			DataRow rider = Riders(form).Rows.Find(3);
			// The photo is stored as the file name without its folder or extension.
			Assert.Equal("50 4 cyclist_generic", rider["fkIDteam"] + " " + rider["fkIDcountry"] + " " + rider["gene_sz_tga_photo"]);
		}
	}
}
