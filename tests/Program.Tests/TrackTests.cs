/*
 * Tests the Track tab on a fresh copy of the sample database. Riders are shown by IDtrack_cyclist
 * in TrackViewFilter, edited through the panel's controls, and checked in DYN_track_cyclist by
 * primary key.
 */
using System.Data;
using System.Windows.Forms;
using _009;
using Xunit;

namespace Program.Tests
{
	/// <summary>The Track tab.</summary>
	public class TrackTests
	{
		static Main OpenTrackRider(int id)
		{
			Main form = Ui.StartWithDatabase();
			ShowTrackRider(form, id);
			return form;
		}

		static void ShowTrackRider(Main form, int id)
		{
			Assert.Empty(Ui.Select(form, "tabPage8", "TrackViewFilter", Ui.Row(form, "TrackViewFilter", "IDtrack_cyclist", id)));
		}

		static DataTable TrackRiders(Main form)
		{
			return Ui.Db(form).SelectDataTable("DYN_track_cyclist");
		}

		[Fact]
		public void SelectingSearchingAndValidatingATrackRider()
		{
			Main form = OpenTrackRider(1);
			Assert.Equal("Moreau", Ui.Get<TextBox>(form, "TrackEdit_Surname").Text);
			Assert.Equal("France national team", Ui.Get<Label>(form, "TrackEdit_Country").Text);
			Assert.Equal(7, Ui.Get<NumericUpDown>(form, "TrackEdit_Res").Value);
			Assert.NotNull(Ui.Get<PictureBox>(form, "TrackEdit_photo").Image);
			// An untouched panel must save back identical values.
			object[] before = TrackRiders(form).Rows.Find(1).ItemArray;
			Assert.Empty(Ui.Click(form, "CreateTrackRiderValidate"));
			Assert.Equal(before, TrackRiders(form).Rows.Find(1).ItemArray);

			// Typing "Tay" brings up rider 5.
			Ui.Get<TextBox>(form, "SearchTextTrack").Text = "Tay";
			Assert.Equal("5", Ui.Get<MaskedTextBox>(form, "TrackEdit_ID").Text);
			Ui.Get<TextBox>(form, "TrackEdit_Surname").Text = "Tailor";
			Assert.Empty(Ui.Click(form, "CreateTrackRiderValidate"));
			Assert.Equal("Tailor", TrackRiders(form).Rows.Find(5)["gene_sz_lastname"]);

			// A digit in the surname is refused, and the stored "Tailor" is kept.
			Ui.Get<TextBox>(form, "TrackEdit_Surname").Text = "T4ylor";
			Assert.StartsWith("Wrong entry", Assert.Single(Ui.Click(form, "CreateTrackRiderValidate")));
			Assert.Equal("Tailor", TrackRiders(form).Rows.Find(5)["gene_sz_lastname"]);
		}

		[Fact]
		public void AddPickAndDeleteTrackRidersDownToTheMinimum()
		{
			Main form = OpenTrackRider(2);
			Assert.Empty(Ui.Click(form, "AddNewTrackRider"));
			// Id 0 marks the new rider before it is saved.
			Assert.Equal("0", Ui.Get<MaskedTextBox>(form, "TrackEdit_ID").Text);
			Ui.Get<TextBox>(form, "TrackEdit_Surname").Text = "Nuovo";
			Ui.Get<MaskedTextBox>(form, "TrackEdit_Name").Text = "Gino";
			Ui.Pick(form, "TrackEdit_Country", "ChooseNationalTeam", "gene_sz_name", "Italy national team");
			Assert.Equal("Italy national team", Ui.Get<Label>(form, "TrackEdit_Country").Text);
			// The photo click opens the picture dialog; OpenFile then chooses the TGA through it.
			Assert.Empty(Ui.Click(form, "TrackEdit_photo"));
			Assert.Empty(Ui.OpenFile(form, "ChangeTgaPhoto", _009.Path.str_PCM_TGA_cyclist_photo + "cyclist_generic.tga"));
			Assert.Empty(Ui.Click(form, "CreateTrackRiderValidate"));
			DataRow created = TrackRiders(form).Rows.Find(6);
			// Traced: the new rider got id 6, country id 3 for the Italy national team, and the
			// photo stored as its file name without folder or .tga.
			Assert.Equal("Nuovo 3 cyclist_generic", created["gene_sz_lastname"] + " " + created["fkIDcountry"] + " " + created["gene_sz_TGA_photo"]);

			// 6 riders: three can go, then the minimum is kept.
			foreach (int id in new[] { 6, 2, 3 })
			{
				ShowTrackRider(form, id);
				Assert.Empty(Ui.Click(form, "CreateTrackRiderDelete"));
				Assert.Null(TrackRiders(form).Rows.Find(id));
				// Each deletion moves the panel off the removed rider.
				Assert.NotEqual(id.ToString(), Ui.Get<MaskedTextBox>(form, "TrackEdit_ID").Text);
			}
			// Three riders, which is Const.MinTrackRiders, are left, so deleting whichever rider
			// is shown is refused.
			Assert.Equal(new[] { "There are only 3 track riders: none can be deleted." }, Ui.Click(form, "CreateTrackRiderDelete"));
			Assert.Equal(Const.MinTrackRiders, TrackRiders(form).Rows.Count);
		}
	}
}
