/*
 * Event handlers of the main form that edit races, stages, riders, teams and track riders held in
 * tables reached through m_DatabaseClient. The save handlers validate the form first and stop
 * before touching any table if a check fails. They then either start a new row with a fresh
 * primary key (when the ID box reads 0) or select the existing row by its key, and write each
 * column as a string. Only new rows are then added to the table, and the editor is reopened on the
 * key the new row received. The delete handlers remove rows, re-pointing or renumbering dependent
 * rows first where needed, then re-run the grid's current-cell handler so the edit panel follows
 * the grid. The search handlers walk a name-sorted grid to the row matching the typed text and
 * open that row's editor.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace _009
{
	public partial class Main : System.Windows.Forms.Form
	{
        #region Controls
        #region Edit_Race
        /// <summary>
        /// Saves the race editor. An ID of 0 creates a new race, and any other value edits that
        /// race. int.Parse throws if the ID box holds non-numeric text.
        /// </summary>
        void CreateRaceValidate_Click(object sender, EventArgs e)
        {
            bool bCreateRace = false;
            int IDrace = int.Parse(RaceEditID.Text);
            if (IDrace == 0) { bCreateRace = true; }
            if (!TryRegex(RaceEditName.Text, Const.regex_racestagename))
            {
                Language.MsgBox("RegexWrongEntry", RaceEditName.Text, Const.expected_racestagename);
                return;
            }
            if (!TryRegex(RaceEditOrganisateurs.Text, Const.regex_mailadress))
            {
                Language.MsgBox("RegexWrongEntry", RaceEditOrganisateurs.Text, Const.expected_mailadress);
                return;
            }
            int NumberStage = RaceEdit_StageList.Rows.Count;
            // The UCI class is looked up from the text shown in the combo box, and its gene_b_tour
            // value decides whether the race must be a stage race. For example, a class with a
            // value above 0 and only one stage in the grid is refused, and so is a class with 0
            // and three stages.
            int uciclass_number = m_DatabaseClient.GetKeyFromValue("STA_UCI_class", "gene_sz_UCI_class", RaceEditComboUCIClass.Text);
            int NumberStageShouldBe = int.Parse(m_DatabaseClient.GetValueFromKey("STA_UCI_class", "gene_b_tour", uciclass_number).ToString());
            if ((NumberStageShouldBe > 0 && NumberStage < 2) || (NumberStageShouldBe == 0 && NumberStage > 1))
            {
                Language.MsgBox("WrongUCIClass");
                return;
            }
            // Tables
            CyanideTable tableRaceEditor = m_DatabaseClient.SelectTable("STA_race");
            CyanideTable tableStageEditor = m_DatabaseClient.SelectTable("STA_stage");
            // Row init
            if (bCreateRace)
            {
                // On a new row the order is init row, init values, then a new key. All
                // TableSetValue calls below write into this row, so they must come after it.
                tableRaceEditor.TableInitRow();
                tableRaceEditor.TableInitValues();
                tableRaceEditor.TableSetNewPrimaryKey("IDrace");
            }
            else
            {
                tableRaceEditor.TableSelectRowFromKey(IDrace);
            }
            // Values
            tableRaceEditor.TableSetValue(RaceEditName.Text, "gene_sz_race_name");
            // The race name is written to both the name column and the variant column.
            tableRaceEditor.TableSetValue(RaceEditName.Text, "gene_sz_variant_xml");
            tableRaceEditor.TableSetValue(RaceEditCountryID.Text, "fkIDcountry");
            tableRaceEditor.TableSetValue(uciclass_number.ToString(), "fkIDnewUCI_class");
            // These counters are filled from the stage grid in the loop below. A relief that
            // matches none of the three constants is counted in none of them.
            int NumberFlat = 0, NumberHill = 0, NumberMountain = 0;
            tableRaceEditor.TableSetValue(NumberStage.ToString(), "gene_i_number_stages");
            for (int i = 0; i < NumberStage; i++)
            {
                int relief = int.Parse(RaceEdit_StageList["fkIDrelief", i].Value.ToString());
                if (relief == Const.relief_Flat) { NumberFlat++; }
                else if (relief == Const.relief_Hill) { NumberHill++; }
                else if (relief == Const.relief_Mountain) { NumberMountain++; }
                int IDstage = int.Parse(RaceEdit_StageList["IDstage", i].Value.ToString());
                // Each listed stage is selected in the stage table and linked to the race's
                // current key. For a new race this is the key from TableSetNewPrimaryKey, which
                // exists before the race row is added.
                tableStageEditor.TableSelectRowFromKey(IDstage);
                tableStageEditor.TableSetValue(tableRaceEditor.GetCurrentKey().ToString(), "fkIDrace");
                // First and last stage follow grid order. With one stage, both columns get the
                // same ID. With no stages, neither column is written.
                if (i == 0) { tableRaceEditor.TableSetValue(IDstage.ToString(), "fkIDfirst_stage"); }
                if (i == NumberStage - 1) { tableRaceEditor.TableSetValue(IDstage.ToString(), "fkIDlast_stage"); }
            }
            tableRaceEditor.TableSetValue(NumberFlat.ToString(), "gene_i_number_flat");
            tableRaceEditor.TableSetValue(NumberHill.ToString(), "gene_i_number_hill");
            tableRaceEditor.TableSetValue(NumberMountain.ToString(), "gene_i_number_high_mountain");
            tableRaceEditor.TableSetValue(RaceEditMinCyclist.Value.ToString(), "gene_i_min_cyclist_by_team");
            tableRaceEditor.TableSetValue(RaceEditMaxCyclist.Value.ToString(), "gene_i_max_cyclist_by_team");
            tableRaceEditor.TableSetValue(RaceEditOrganisateurs.Text, "gene_sz_mailOrganisateur");
            tableRaceEditor.TableSetValue(RaceEditClassifXML.Text, "gene_sz_classification_xml");
            // The tour type name comes from the stage count and the combo index, and is then
            // turned into a key through the CONSTANT column of STA_type_tour.
            string typetour_sz = GetTypeTourFromIndex(NumberStage, RaceEditComboTypeTour.SelectedIndex);
            typetour_sz = m_DatabaseClient.GetKeyFromValue("STA_type_tour", "CONSTANT", typetour_sz).ToString();
            tableRaceEditor.TableSetValue(typetour_sz, "fkIDtype_tour");
            // bool.ToString writes "True" or "False" here, not "1" or "0" as the other flag
            // columns do.
            tableRaceEditor.TableSetValue(RaceView_ForceProtour.Checked.ToString(), "gene_b_ForceProtourInvitation");
            // Defaut value
            tableRaceEditor.TableSetValue(Const.defaultRace_isactive, "game_b_isactive");
            tableRaceEditor.TableSetValue(Const.defaultRace_type, "fkIDtype_race");
            tableRaceEditor.TableSetValue(Const.defaultRace_list_teams, "gene_ilist_fkIDteam");
            // Time and team classifications are switched on for every race. The mountain, points
            // and specific1 classifications are only switched on when the race has more than one
            // stage.
            tableRaceEditor.TableSetValue("1", "fkIDclassification_time");
            tableRaceEditor.TableSetValue("1", "fkIDclassification_team");
            if (NumberStage > 1)
            {
                tableRaceEditor.TableSetValue("1", "fkIDclassification_mountain");
                tableRaceEditor.TableSetValue("1", "fkIDclassification_points");
                tableRaceEditor.TableSetValue("1", "fkIDclassification_specific1");
            }
            else
            {
                tableRaceEditor.TableSetValue("0", "fkIDclassification_mountain");
                tableRaceEditor.TableSetValue("0", "fkIDclassification_points");
                tableRaceEditor.TableSetValue("0", "fkIDclassification_specific1");
            }

            // Only a new row needs TableAddRow. An existing row was already selected and written
            // in place. The editor is then reopened on the key the new race received.
            if (bCreateRace)
            {
                tableRaceEditor.TableAddRow();
                CallPopupRaceEdition(tableRaceEditor.GetCurrentKey());
            }
        }
        #endregion

        #region Edit_Stage
        /// <summary>
        /// Saves the stage editor. An ID of 0 creates a new stage. The stage is always attached to
        /// the race currently open in the race editor, so saving is refused while that editor shows
        /// race 0.
        /// </summary>
        void CreateStageValidate_Click(object sender, EventArgs e)
        {
            bool bCreateStage = false;
            int IDstage = int.Parse(StageEditID.Text);
            if (IDstage == 0) { bCreateStage = true; }
            if (!TryRegex(StageEditName.Text, Const.regex_racestagename))
            {
                Language.MsgBox("RegexWrongEntry", StageEditName.Text, Const.expected_racestagename);
                return;
            }
            // Together, these two checks reject any date after the maximum day of the maximum
            // month. With a limit of month M and day D, day D+1 of month M is refused, and so is
            // any day of month M+1. Day D of month M is accepted.
            if (StageEditDate.Value.Month > Const.MaxStageMonth)
            {
                Language.MsgBox("StageToLate");
                return;
            }
            if (StageEditDate.Value.Day > Const.MaxStageDay && StageEditDate.Value.Month == Const.MaxStageMonth)
            {
                Language.MsgBox("StageToLate");
                return;
            }
            if (RaceEditID.Text.Equals("0"))
            {
                Language.MsgBox("StageMustHaveRace");
                return;
            }
            // Table
            CyanideTable tableStageEditor = m_DatabaseClient.SelectTable("STA_stage");
            // Row init
            if (bCreateStage)
            {
                tableStageEditor.TableInitRow();
                tableStageEditor.TableInitValues();
                tableStageEditor.TableSetNewPrimaryKey("IDstage");
            }
            else
            {
                tableStageEditor.TableSelectRowFromKey(IDstage);
            }
            // Values
            tableStageEditor.TableSetValue(StageEditName.Text, "gene_sz_stage_name");
            // The race link is taken from the race editor's ID box, so saving an existing stage
            // while another race is open moves the stage to that race.
            tableStageEditor.TableSetValue(RaceEditID.Text, "fkIDrace");
            tableStageEditor.TableSetValue(StageEditDate.Value.Day.ToString(), "gene_i_day");
            tableStageEditor.TableSetValue(StageEditDate.Value.Month.ToString(), "gene_i_month");
            // Computed
            System.DateTime dateTimeRef = new System.DateTime(1970, 1, 1);
            // The year comes from the database's starting year, not from the date picker. Only the
            // picker's month and day are used.
            System.DateTime dateTimeStage = new System.DateTime(m_DatabaseClient.GetStartingYear(), StageEditDate.Value.Month, StageEditDate.Value.Day, 12, 0, 0);
            // Seconds since 1970-01-01 midnight: the tick difference divided by TicksPerSecond
            // gives whole seconds. Noon is used for the time of day, so 1 January of year Y
            // stores (days since 1970) * 86400 + 43200.
            long longTimeStage = (dateTimeStage.Ticks - dateTimeRef.Ticks) / TimeSpan.TicksPerSecond;
            tableStageEditor.TableSetValue(longTimeStage.ToString(), "gene_i_computed_date");
            int stagetype_number = Const.GetStageTypeFromIndex(true, StageEdit_ListStageType.SelectedIndex);
            tableStageEditor.TableSetValue(stagetype_number.ToString(), "fkIDstage_type");
            int relief = Const.GetStageReliefFromIndex(true, StageEdit_ListRelief.SelectedIndex);
            tableStageEditor.TableSetValue(relief.ToString(), "fkIDrelief");
            tableStageEditor.TableSetValue(StageEdit_Rain.Value.ToString(), "feat_f_rain");
            tableStageEditor.TableSetValue(StageEdit_Wind.Value.ToString(), "feat_f_wind");
            // The picked wind direction is stored only when its checkbox is ticked. Otherwise the
            // default direction is written.
            if (StageView_WindDir.Checked) tableStageEditor.TableSetValue(StageEdit_WindDir.Value.ToString(), "feat_f_direction_wind");
            else tableStageEditor.TableSetValue(Const.defaultStage_WindDir, "feat_f_direction_wind");
            tableStageEditor.TableSetValue(StageEdit_Distance.Value.ToString(), "gene_f_distance");
            // timegap
            if (stagetype_number == Const.stage_roadrace)
            {
                // For road races the time gap comes from the radio buttons. If none is checked, or
                // the stage type is none of the three handled here, no time gap is written and the
                // column keeps the row's current value.
                if (StageEdit_RadioTG7.Checked) tableStageEditor.TableSetValue(Const.Timegap_little.ToString(), "gene_f_time_gap");
                else if (StageEdit_RadioTG10.Checked) tableStageEditor.TableSetValue(Const.Timegap_medium.ToString(), "gene_f_time_gap");
                else if (StageEdit_RadioTG20.Checked) tableStageEditor.TableSetValue(Const.Timegap_big.ToString(), "gene_f_time_gap");
            }
            else if (stagetype_number == Const.stage_clm) { tableStageEditor.TableSetValue(Const.Timegap_clm.ToString(), "gene_f_time_gap"); }
            else if (stagetype_number == Const.stage_ttt) { tableStageEditor.TableSetValue(Const.Timegap_big.ToString(), "gene_f_time_gap"); }
            // uphillsprint & mountain & temperature
            if (StageView_HighTemperature.Checked) tableStageEditor.TableSetValue(Const.AddTemperature.ToString(), "gene_i_addtemperature");
            else tableStageEditor.TableSetValue("0", "gene_i_addtemperature");
            // The control's percentage becomes a fraction, so 75 is stored as 0.75.
            // double.ToString uses the current culture, so the decimal separator follows the
            // system settings.
            double mountain = StageEdit_MountainCoeff.Value / 100.0;
            tableStageEditor.TableSetValue(mountain.ToString(), "gene_f_mountain");
            // Mountain stages get an uphill-sprint value of 0 whatever the control shows.
            if (relief == Const.relief_Mountain) tableStageEditor.TableSetValue("0", "gene_f_uphillsprint");
            else
            {
                double uphill = StageEdit_UpHill.Value / 100.0;
                tableStageEditor.TableSetValue(uphill.ToString(), "gene_f_uphillsprint");
            }
            // cobble
            if (StageView_Cobble.Checked) tableStageEditor.TableSetValue("1", "gene_b_HasCobble");
            else tableStageEditor.TableSetValue("0", "gene_b_HasCobble");
            tableStageEditor.TableSetValue(StageEdit_XML.Text, "gene_sz_stage_xml");
            // Number
            if (bCreateStage)
            {
                // A new stage is numbered one past the stages already in the grid, so it goes at
                // the end. Editing a stage leaves its number unchanged.
                int newnumber = RaceEdit_StageList.Rows.Count + 1;
                tableStageEditor.TableSetValue(newnumber.ToString(), "gene_i_stage_number");
            }
            // Defaut values
            tableStageEditor.TableSetValue(Const.defaultStage_isselected, "gene_b_selected");
            // As with races, only a new row is added to the table, and the editor is then reopened
            // on the new stage's key.
            if (bCreateStage)
            {
                tableStageEditor.TableAddRow();
                CallPopupStageEdition(tableStageEditor.GetCurrentKey());
            }
        }
        #endregion

        #region Edit_Cyclist
        /// <summary>
        /// Deletes the rider whose ID is in the rider editor, with no confirmation and no minimum
        /// count.
        /// </summary>
        void CreatRider_Delete_Click(object sender, EventArgs e)
        {
            int delcyclist = int.Parse(RiderEdit_Id.Text);
            CyanideTable tableCyclistEditor = m_DatabaseClient.SelectTable("DYN_cyclist");
            tableCyclistEditor.TableRemoveRow(delcyclist);
            // The panel follows the rider the grid now shows.
            CyclistViewFilter_CurrentCellChanged(sender, e);
        }
        #endregion

        #region Edit_Team
        void CreateTeamDelete_Click(object sender, EventArgs e)
        {

            // The minimum check below only applies when the team being deleted is in the top
            // division. For example, with a minimum of N and exactly N top-division teams,
            // deleting one of them is refused, but deleting a team from another division goes
            // ahead.
            int delteam = int.Parse(TeamEdit_ID.Text);
            // Counts teams in the top division; deleting one of them is refused once that count is
            // at or under the minimum.
            int[] teamArray = m_DatabaseClient.SelectTable("DYN_team").GetKeyArray_FilterByColumn("fkIDdivision", int.Parse(Const.STA_division_CyaToptour), "IDteam");
            int numberTeamProtour = teamArray.Length;
            if (numberTeamProtour <= Const.MinProTourTeam && Array.IndexOf(teamArray, delteam) >= 0)
            {
                Language.MsgBox("TooFewTeamProtour", numberTeamProtour);
                return;
            }
            // Move the team's cyclists to the looser team
            CyanideTable tableSubstitute = m_DatabaseClient.SelectTable("DYN_cyclist");
            // Every rider of the team is moved to LOOSER_TEAM before the team row is removed, so
            // no rider still points at the deleted team.
            int[] keyarray = m_DatabaseClient.SelectTable("DYN_cyclist").GetKeyArray_FilterByColumn("fkIDteam", delteam, "IDcyclist");
            foreach (int i in keyarray)
            {
                tableSubstitute.TableSelectRowFromKey(i);
                tableSubstitute.TableSetValue(Const.LOOSER_TEAM.ToString(), "fkIDteam");
            }
            // Delete Row
            m_DatabaseClient.SelectTable("DYN_team").TableRemoveRow(delteam);
            TeamViewFilter_CurrentCellChanged(sender, e);

        }
        #endregion

        #region Edit_TrackRider

        void CreateTrackRiderDelete_Click(object sender, EventArgs e)
        {
            // The minimum is checked against the total number of track riders before the ID is
            // read. With a minimum of N and N rows, the delete is refused.
            int trackriderNumber = m_DatabaseClient.SelectTable("DYN_track_cyclist").GetNumRows();
            if (trackriderNumber <= Const.MinTrackRiders)
            {
                Language.MsgBox("TooFewTrackRider", trackriderNumber);
                return;
            }
            int deltrackrider = int.Parse(TrackEdit_ID.Text);
            m_DatabaseClient.SelectTable("DYN_track_cyclist").TableRemoveRow(deltrackrider);
            TrackViewFilter_CurrentCellChanged(sender, e);
        }
        #endregion

        #region Delete_Race_Stage

        void CreateRaceDelete_Click(object sender, EventArgs e)
        {
            // Only an explicit No stops the delete.
            DialogResult dialogResult = Language.OptionMsgBox("ConfirmRaceDelete", MessageBoxButtons.YesNo);
            if (dialogResult == DialogResult.No) return;
            int delrace = int.Parse(RaceEditID.Text);
            // All stages listed for the race are removed before the race row itself. Walking from
            // the last row keeps the indexes not yet visited valid if removing a stage also
            // removes its grid row.
            for (int i = RaceEdit_StageList.Rows.Count - 1; i >= 0; i--)
            {
                int delstage = int.Parse(RaceEdit_StageList["IDstage", i].Value.ToString());
                m_DatabaseClient.SelectTable("STA_stage").TableRemoveRow(delstage);
            }
            // Delete Row
            m_DatabaseClient.SelectTable("STA_race").TableRemoveRow(delrace);
            RaceViewFilter_CurrentCellChanged(sender, e);
        }

        void CreateStageDelete_Click(object sender, EventArgs e)
        {
            int delstage = int.Parse(StageEditID.Text);
            // Renumbering is based on the grid's current row, while the deletion uses the stage
            // editor's ID. Both are expected to refer to the same stage.
            int stagerow = RaceEdit_StageList.CurrentCell.RowIndex;
            // update stage_number of the following stages
            int IDstage = int.Parse(RaceEdit_StageList["IDstage", stagerow].Value.ToString());
            // Each following stage takes the number of the stage before it. For example, with
            // stages 1 to 5 and stage 3 deleted, the old stages 4 and 5 become 3 and 4.
            int currentstagenumber = int.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_stage_number", IDstage).ToString());
            for (int i = stagerow + 1; i < RaceEdit_StageList.Rows.Count; i++)
            {
                IDstage = int.Parse(RaceEdit_StageList["IDstage", i].Value.ToString());
                m_DatabaseClient.SelectTable("STA_stage").TableSelectRowFromKey(IDstage);
                m_DatabaseClient.SelectTable("STA_stage").TableSetValue(currentstagenumber.ToString(), "gene_i_stage_number");
                currentstagenumber++;
            }
            // Delete Row
            m_DatabaseClient.SelectTable("STA_stage").TableRemoveRow(delstage);
            // When the grid is empty the stage form is reset to a new stage, otherwise it follows
            // the stage the grid now shows.
            if (RaceEdit_StageList.Rows.Count == 0) CallPopupStageEdition(0);
            else RaceEdit_StageList_CellClick(sender, null);
        }
        #endregion

        #region Selection_Control
        /// <summary>
        /// Jumps the rider grid to the first last name that does not sort before the typed text,
        /// compared case-insensitively. Empty text or an empty grid does nothing. The walk starts
        /// at the current row, or at the middle row when there is none.
        /// </summary>
        void SearchTextCyclist_TextChanged(object sender, EventArgs e)
        {
            string text = SearchTextCyclist.Text;
            if (text.Equals("") || CyclistViewFilter.RowCount == 0) return;
            int i;
            int max = CyclistViewFilter.RowCount - 1;
            if (CyclistViewFilter.CurrentCell != null) i = CyclistViewFilter.CurrentCell.RowIndex;
            else i = max / 2;
            // A linear walk from the start row, up while the text sorts after the name and down
            // while the name above does not sort before the text, stopping at either end: it ends
            // on the first name that does not sort before the text. It only lands on the match if
            // the grid is sorted by last name ascending.
            int compvalue = text.ToLower().CompareTo(CyclistViewFilter["gene_sz_lastname", i].Value.ToString().ToLower());
            // Example with Adams, Brown, Clark and Davis, starting on Adams and typing "c": the
            // walk goes up to Clark and stops there, because "c" sorts before "clark". Starting on
            // Davis and typing "b", it walks down past Clark and stops on Brown, because "b" sorts
            // after "adams". Text that sorts after every name ends on the last row.
            if (compvalue > 0)
            {
                while (text.ToLower().CompareTo(CyclistViewFilter["gene_sz_lastname", i].Value.ToString().ToLower()) > 0 && i < max) { i++; }
            }
            else if (compvalue < 0)
            {
                while (i > 0 && text.ToLower().CompareTo(CyclistViewFilter["gene_sz_lastname", i - 1].Value.ToString().ToLower()) <= 0) { i--; }
            }
            // Setting FirstDisplayedCell only scrolls the grid and does not move the current cell,
            // so the next keystroke starts its walk from the same row. The editor is opened
            // directly for the row that was found.
            CyclistViewFilter.FirstDisplayedCell = CyclistViewFilter["gene_sz_lastname", i];
            int IDcyclist = int.Parse(CyclistViewFilter["IDcyclist", i].Value.ToString());
            CallPopupCyclistEdition(IDcyclist);
        }

        void CyclistViewFilter_CurrentCellChanged(object sender, EventArgs e)
        {
            // The popup opens only while the riders tab is shown, so changes to the grid's
            // selection made from other tabs do not open the editor.
            // While a row is being removed, the grid moves the current cell onto a cell that has
            // no value yet; the popup waits for the next change.
            if (MainTab.SelectedTab == tabPage2 && CyclistViewFilter.CurrentCell != null && CyclistViewFilter.CurrentCell.Value != null) 
            {
                // The ID is read from the IDcyclist column of the current row, whichever column
                // the current cell is in.
                int IDcyclist = int.Parse(CyclistViewFilter["IDcyclist", CyclistViewFilter.CurrentCell.RowIndex].Value.ToString());
                CallPopupCyclistEdition(IDcyclist);
            }
        }
        
        void SearchTextTeam_TextChanged(object sender, EventArgs e)
        {
            string text = SearchTextTeam.Text;
            if (text.Equals("") || TeamViewFilter.RowCount == 0) return;
            int i;
            int max = TeamViewFilter.RowCount - 1;
            if (TeamViewFilter.CurrentCell != null) i = TeamViewFilter.CurrentCell.RowIndex;
            else i = max / 2;
            // Same walk as the rider search, on the team name column the team grid is sorted by.
            int compvalue = text.ToLower().CompareTo(TeamViewFilter["gene_sz_name", i].Value.ToString().ToLower());
            // The same one-step walk as the rider search: up while the text sorts after the name,
            // down while the name above does not sort before it.
            if (compvalue > 0) { while (text.ToLower().CompareTo(TeamViewFilter["gene_sz_name", i].Value.ToString().ToLower()) > 0 && i < max) { i++; } }
            else if (compvalue < 0) { while (i > 0 && text.ToLower().CompareTo(TeamViewFilter["gene_sz_name", i - 1].Value.ToString().ToLower()) <= 0) { i--; } }
            TeamViewFilter.FirstDisplayedCell = TeamViewFilter["gene_sz_name", i];
            int IDteam = int.Parse(TeamViewFilter["IDteam", i].Value.ToString());
            // As with riders, the team grid is only scrolled, and the team editor is opened
            // directly on the found row.
            CallPopupTeamEdition(IDteam);
        }

        void TeamViewFilter_CurrentCellChanged(object sender, EventArgs e)
        {
            // Opens the team editor only while the teams tab is shown and the current cell already
            // has a value, for the same reasons as the rider grid.
            if (MainTab.SelectedTab == tabPage3 && TeamViewFilter.CurrentCell != null && TeamViewFilter.CurrentCell.Value != null)
            {
                int IDteam = int.Parse(TeamViewFilter["IDteam", TeamViewFilter.CurrentCell.RowIndex].Value.ToString());
                CallPopupTeamEdition(IDteam);
            }
        }

        void SearchTextTrack_TextChanged(object sender, EventArgs e)
        {
            string text = SearchTextTrack.Text;
            if (text.Equals("") || TrackViewFilter.RowCount == 0) return;
            int i;
            int max = TrackViewFilter.RowCount - 1;
            if (TrackViewFilter.CurrentCell != null) i = TrackViewFilter.CurrentCell.RowIndex;
            else i = max / 2;
            // Track riders are searched by last name, using the same walk and the same start row
            // as the rider grid.
            int compvalue = text.ToLower().CompareTo(TrackViewFilter["gene_sz_lastname", i].Value.ToString().ToLower());
            if (compvalue > 0)
            {
                while (text.ToLower().CompareTo(TrackViewFilter["gene_sz_lastname", i].Value.ToString().ToLower()) > 0 && i < max) { i++; }
            }
            else if (compvalue < 0)
            {
                while (i > 0 && text.ToLower().CompareTo(TrackViewFilter["gene_sz_lastname", i - 1].Value.ToString().ToLower()) <= 0) { i--; }
            }
            TrackViewFilter.FirstDisplayedCell = TrackViewFilter["gene_sz_lastname", i];
            int IDtrack_cyclist = int.Parse(TrackViewFilter["IDtrack_cyclist", i].Value.ToString());
            CallPopupTrackCyclistEdition(IDtrack_cyclist);
        }

        void TrackViewFilter_CurrentCellChanged(object sender, EventArgs e)
        {
            // Opens the track-rider editor only while the track tab is shown and the current cell
            // holds a value.
            if (MainTab.SelectedTab == tabPage8 && TrackViewFilter.CurrentCell != null && TrackViewFilter.CurrentCell.Value != null)
            {
                int IDtrack_cyclist = int.Parse(TrackViewFilter["IDtrack_cyclist", TrackViewFilter.CurrentCell.RowIndex].Value.ToString());
                CallPopupTrackCyclistEdition(IDtrack_cyclist);
            }
        }

        void SearchTextRace_TextChanged(object sender, EventArgs e)
        {
            string text = SearchTextRace.Text;
            if (text.Equals("") || RaceViewFilter.RowCount == 0) return;
            int i;
            int max = RaceViewFilter.RowCount - 1;
            if (RaceViewFilter.CurrentCell != null) i = RaceViewFilter.CurrentCell.RowIndex;
            else i = max / 2;
            // Races are searched by race name. The walk only lands on the matching race if the
            // race grid is sorted by that name in ascending order.
            int compvalue = text.ToLower().CompareTo(RaceViewFilter["gene_sz_race_name", i].Value.ToString().ToLower());
            if (compvalue > 0) { while (text.ToLower().CompareTo(RaceViewFilter["gene_sz_race_name", i].Value.ToString().ToLower()) > 0 && i < max) { i++; } }
            else if (compvalue < 0) { while (i > 0 && text.ToLower().CompareTo(RaceViewFilter["gene_sz_race_name", i - 1].Value.ToString().ToLower()) <= 0) { i--; } }
            RaceViewFilter.FirstDisplayedCell = RaceViewFilter["gene_sz_race_name", i];
            int IDrace = int.Parse(RaceViewFilter["IDrace", i].Value.ToString());
            CallPopupRaceEdition(IDrace);
        }

        void RaceViewFilter_CurrentCellChanged(object sender, EventArgs e)
        {
            // Opens the race editor only while the races tab is shown. The race delete handler
            // relies on this handler to refresh the race panel after a race is removed.
            if (MainTab.SelectedTab == tabPage4 && RaceViewFilter.CurrentCell != null && RaceViewFilter.CurrentCell.Value != null)
            {
                int IDrace = int.Parse(RaceViewFilter["IDrace", RaceViewFilter.CurrentCell.RowIndex].Value.ToString());
                CallPopupRaceEdition(IDrace);
            }
        }
        #endregion
        #endregion
    }
}
