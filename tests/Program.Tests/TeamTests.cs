/*
 * Tests the Teams tab on a fresh copy of the sample database. Each test opens teams by IDteam in
 * the TeamViewFilter grid, clicks the panel's buttons through Ui and checks the DYN_team rows by
 * primary key. The rules under test cap the top division at 4 teams, keep at least 2 there, and
 * move a deleted team's riders to Const.LOOSER_TEAM.
 */
using System.Data;
using System.Windows.Forms;
using _009;
using Xunit;

namespace Program.Tests
{
	/// <summary>The Teams tab, with the top-division rules.</summary>
	public class TeamTests
	{
		/// <summary>
		/// Ui.Row gives -1 for an id absent from the grid, and selecting that row throws, so a
		/// deleted team cannot be opened here.
		/// </summary>
		static void OpenTeam(Main form, int id)
		{
			Assert.Empty(Ui.Select(form, "tabPage3", "TeamViewFilter", Ui.Row(form, "TeamViewFilter", "IDteam", id)));
		}

		static DataTable Teams(Main form)
		{
			return Ui.Db(form).SelectDataTable("DYN_team");
		}

		[Fact]
		public void OpeningATeamFillsThePanelAndValidateKeepsItsRow()
		{
			Main form = Ui.StartWithDatabase();
			OpenTeam(form, 1);
			Assert.Equal("Alpha Cycling", Ui.Get<TextBox>(form, "TeamEdit_name").Text);
			Assert.Equal("BEL", Ui.Get<Label>(form, "TeamEdit_OtherCountry").Text);
			Assert.True(Ui.Get<CheckBox>(form, "TeamEdit_ProTour").Checked);
			Assert.Equal("Spoke", Ui.Get<ComboBox>(form, "TeamEdit_ComboWheel").Text);
			foreach (string picture in new[] { "TeamEdit_PhotoLogo", "TeamEdit_PhotoMaillot", "TeamEdit_FramePhoto", "TeamEdit_WheelPhoto", "TeamEdit_HelmetPhoto" })
				Assert.NotNull(Ui.Get<PictureBox>(form, picture).Image);

			// Teams 1 and 2 between them hold both calendar forms (team 2 has no second calendar).
			foreach (int id in new[] { 1, 2 })
			{
				OpenTeam(form, id);
				// An unchanged panel must save back the same field values.
				object[] before = Teams(form).Rows.Find(id).ItemArray;
				Assert.Empty(Ui.Click(form, "CreateTeamValidate"));
				Assert.Equal(before, Teams(form).Rows.Find(id).ItemArray);
			}

			// Typing "Del" in the search box moves the panel to Delta Sport, which is team 4.
			Ui.Get<TextBox>(form, "SearchTextTeam").Text = "Del";
			Assert.Equal("Delta Sport", Ui.Get<TextBox>(form, "TeamEdit_name").Text);
			Ui.Get<TextBox>(form, "TeamEdit_abbr").Text = "D!";
			// The "!" makes the abbreviation invalid: a single message comes back and the stored
			// value stays "DEL".
			Assert.StartsWith("Wrong entry", Assert.Single(Ui.Click(form, "CreateTeamValidate")));
			Assert.Equal("DEL", Teams(form).Rows.Find(4)["gene_sz_abbreviation"]);
		}

		[Fact]
		public void NewTeamsFillTheTopDivisionUpToItsMaximum()
		{
			Main form = Ui.StartWithDatabase();
			OpenTeam(form, 4);
			// The fourth top-division team fills it: the fifth is refused, edits inside or outside it are not.
			string[][] messages = { new string[0], new[] { "There are already 4 top-division teams." } };
			string[] names = { "Foxtrot Team", "Golf Team" };
			for (int i = 0; i < names.Length; i++)
			{
				string name = names[i];
				Assert.Empty(Ui.Click(form, "CreateNewTeam"));
				// A new team shows id 0 until it is saved.
				Assert.Equal("0", Ui.Get<MaskedTextBox>(form, "TeamEdit_ID").Text);
				Ui.Get<TextBox>(form, "TeamEdit_name").Text = name;
				Ui.Get<TextBox>(form, "TeamEdit_shortname").Text = name.Split(' ')[0];
				Ui.Get<TextBox>(form, "TeamEdit_abbr").Text = name.Substring(0, 3).ToUpper();
				Ui.Get<TextBox>(form, "TeamEdit_manG").Text = "Ann Lee";
				Ui.Get<TextBox>(form, "TeamEdit_mail").Text = "team.com";
				Ui.Get<CheckBox>(form, "TeamEdit_ProTour").Checked = true;
				// ITA is chosen in the nation picker and is stored as country id 3, as checked
				// below.
				Ui.Pick(form, "TeamEdit_Country", "ChooseNation", "gene_sz_abbreviation", "ITA");
				Assert.Equal(messages[i], Ui.Click(form, "CreateTeamValidate"));
			}
			// Traced: Foxtrot Team got id 6, country 3 and division 1 from the checked ProTour
			// box. Golf Team got no row 7.
			Assert.Equal("Foxtrot Team 3 1", Teams(form).Rows.Find(6)["gene_sz_name"] + " " + Teams(form).Rows.Find(6)["fkIDcountry"] + " " + Teams(form).Rows.Find(6)["fkIDdivision"]);
			Assert.Null(Teams(form).Rows.Find(7));
			// With the division full, edits to team 1 inside it and to team 4 outside it are still
			// accepted.
			foreach (int id in new[] { 1, 4 })
			{
				OpenTeam(form, id);
				Ui.Get<TextBox>(form, "TeamEdit_manG").Text = "New Manager";
				Assert.Empty(Ui.Click(form, "CreateTeamValidate"));
				Assert.Equal("New Manager", Teams(form).Rows.Find(id)["gene_sz_manager_general"]);
			}
			OpenTeam(form, 4);
			Ui.Get<CheckBox>(form, "TeamEdit_ProTour").Checked = true;
			// Moving team 4 up would make a fifth top-division team, so it stays in division 2.
			Assert.Equal(new[] { "There are already 4 top-division teams." }, Ui.Click(form, "CreateTeamValidate"));
			Assert.Equal((short)2, Teams(form).Rows.Find(4)["fkIDdivision"]);
		}

		[Fact]
		public void DeletingMovesTheRidersAndKeepsTheTopDivisionMinimum()
		{
			Main form = Ui.StartWithDatabase();
			// Deleting teams 5 and 3 takes the top division from 3 teams down to its minimum of 2.
			foreach (int id in new[] { 5, 3 })
			{
				OpenTeam(form, id);
				Assert.Empty(Ui.Click(form, "CreateTeamDelete"));
				Assert.Null(Teams(form).Rows.Find(id));
				Assert.NotEqual(id.ToString(), Ui.Get<MaskedTextBox>(form, "TeamEdit_ID").Text);
			}
			// Riders 6 and 4 now sit in Const.LOOSER_TEAM, where a deleted team's riders are
			// moved.
			Assert.Equal((short)Const.LOOSER_TEAM, Ui.Db(form).SelectDataTable("DYN_cyclist").Rows.Find(6)["fkIDteam"]);
			Assert.Equal((short)Const.LOOSER_TEAM, Ui.Db(form).SelectDataTable("DYN_cyclist").Rows.Find(4)["fkIDteam"]);
			OpenTeam(form, 1);
			// Team 1 is in the top division, which is at its minimum, so its deletion is refused.
			// Team 4, in division 2, can still be deleted.
			Assert.Equal(new[] { "There are only 2 top-division teams: none can be deleted." }, Ui.Click(form, "CreateTeamDelete"));
			Assert.NotNull(Teams(form).Rows.Find(1));
			OpenTeam(form, 4);
			Assert.Empty(Ui.Click(form, "CreateTeamDelete"));
			Assert.Null(Teams(form).Rows.Find(4));
		}
	}
}
