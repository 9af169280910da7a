/*
 * Validates and saves three editing panels of the form (road riders, road teams and track riders)
 * into the game database tables, and sets up the form's list grids. Each save handler reads its ID
 * text box, where 0 means a new record. It runs its checks and stops at the first failure after
 * showing a message through Language.MsgBox. It then selects a table through m_DatabaseClient and
 * either prepares a new row (TableInitRow, TableInitValues, TableSetNewPrimaryKey) or selects the
 * existing row by key. Every column is written as text with TableSetValue, and TableAddRow is
 * called only for a new record. TryRegex serves every text check, and InitDataGrid sorts a grid
 * and leaves only its display columns visible.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace _009
{
    public partial class Main : Form
    {
        #region Dialogues divers (InitDataGrid, Generation...)

        /// <summary>
        /// Picks the setup by comparing the grid reference against the form's grids, so a grid that
        /// matches none is left as it is. Each branch sorts ascending and hides the blank new-row
        /// line. It then hides every column before showing only the ones to display, so the sort
        /// column does not need to be visible.
        /// </summary>
        private void InitDataGrid(DataGridView datagrid)
        {
            if (datagrid == TeamViewFilter)
            {
                // Teams are listed alphabetically by name, which is also the only column left
                // visible.
                datagrid.Sort(datagrid.Columns["gene_sz_name"], ListSortDirection.Ascending);
                datagrid.AllowUserToAddRows = false;

                // Every column is hidden first, so that only the column made visible next shows,
                // whatever columns the grid holds.
                foreach (DataGridViewColumn Column in datagrid.Columns)
                    Column.Visible = false;

                datagrid.Columns["gene_sz_name"].Visible = true;
                // The single visible column takes the grid width less Const.SizeScroll. For
                // example, a 200-wide grid gives a column of 200 minus that constant.
                datagrid.Columns["gene_sz_name"].Width = datagrid.Width - Const.SizeScroll;
            }
            else if (datagrid == CyclistViewFilter || datagrid == TrackViewFilter)
            {
                // The cyclist grid and the track grid share this setup, sorting and showing by
                // last name.
                datagrid.Sort(datagrid.Columns["gene_sz_lastname"], ListSortDirection.Ascending);
                datagrid.AllowUserToAddRows = false;

                foreach (DataGridViewColumn Column in datagrid.Columns)
                    Column.Visible = false;

                datagrid.Columns["gene_sz_lastname"].Visible = true;
                datagrid.Columns["gene_sz_lastname"].Width = datagrid.Width - Const.SizeScroll;
            }
            else if (datagrid == RaceViewFilter)
            {
                datagrid.Sort(datagrid.Columns["gene_sz_race_name"], ListSortDirection.Ascending);
                datagrid.AllowUserToAddRows = false;

                foreach (DataGridViewColumn Column in datagrid.Columns)
                    Column.Visible = false;

                datagrid.Columns["gene_sz_race_name"].Visible = true;
                datagrid.Columns["gene_sz_race_name"].Width = datagrid.Width - Const.SizeScroll;
            }
            else if (datagrid == ChooseNation)
            {
                // Nations are sorted and shown by their abbreviation only.
                datagrid.Sort(datagrid.Columns["gene_sz_abbreviation"], ListSortDirection.Ascending);
                datagrid.AllowUserToAddRows = false;

                foreach (DataGridViewColumn Column in datagrid.Columns)
                    Column.Visible = false;

                datagrid.Columns["gene_sz_abbreviation"].Visible = true;
                datagrid.Columns["gene_sz_abbreviation"].Width = datagrid.Width - Const.SizeScroll;
            }
            else if (datagrid == ChooseRoadTeam)
            {
                // The road-team and national-team pickers (below) get the same name-only setup as
                // the team filter.
                datagrid.Sort(datagrid.Columns["gene_sz_name"], ListSortDirection.Ascending);
                datagrid.AllowUserToAddRows = false;

                foreach (DataGridViewColumn Column in datagrid.Columns)
                    Column.Visible = false;

                datagrid.Columns["gene_sz_name"].Visible = true;
                datagrid.Columns["gene_sz_name"].Width = datagrid.Width - Const.SizeScroll;
            }
            else if (datagrid == ChooseNationalTeam)
            {
                datagrid.Sort(datagrid.Columns["gene_sz_name"], ListSortDirection.Ascending);
                datagrid.AllowUserToAddRows = false;

                foreach (DataGridViewColumn Column in datagrid.Columns)
                    Column.Visible = false;

                datagrid.Columns["gene_sz_name"].Visible = true;
                datagrid.Columns["gene_sz_name"].Width = datagrid.Width - Const.SizeScroll;
            }
            else if (datagrid == RaceEdit_StageList)
            {
                // The stage list is ordered by stage number rather than by name, and it is the
                // only grid that keeps four columns visible.
                datagrid.Sort(datagrid.Columns["gene_i_stage_number"], ListSortDirection.Ascending);
                datagrid.AllowUserToAddRows = false;

                foreach (DataGridViewColumn Column in datagrid.Columns)
                    Column.Visible = false;

                datagrid.Columns["gene_sz_stage_name"].Visible = true;
                // The three 25-wide columns below take 75 of the 78 subtracted here. For example,
                // a 300-wide grid gives a name column of 222, and all four columns together take
                // 297.
                datagrid.Columns["gene_sz_stage_name"].Width = datagrid.Width - 78;

                datagrid.Columns["gene_i_day"].Visible = true;
                datagrid.Columns["gene_i_day"].Width = 25;

                datagrid.Columns["gene_i_month"].Visible = true;
                datagrid.Columns["gene_i_month"].Width = 25;

                datagrid.Columns["gene_i_stage_number"].Visible = true;
                datagrid.Columns["gene_i_stage_number"].Width = 25;
            }
        }

        /// <summary>
        /// Builds a new Regex on each call and returns IsMatch. IsMatch is true when the pattern
        /// matches anywhere in the string unless the pattern anchors itself with ^ and $. An
        /// invalid pattern or a null string throws instead of returning false.
        /// </summary>
        private Boolean TryRegex(String candidatestring, String regex)
        {
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(regex);
            return rx.IsMatch(candidatestring);
        }
        
        #region Coureurs routiers
        /// <summary>
        /// Saves the rider panel into DYN_cyclist. The ID is read first, then two name checks and
        /// twelve limit checks run, and any failure leaves the table untouched. Finally the row is
        /// chosen and every column is written.
        /// </summary>
        private void CreateRiderValidate_Click(object sender, EventArgs e)
        {
            // creation new cyclist
            Boolean is_new = int.Parse(RiderEdit_Id.Text) == 0;

            // update a cyclist
            int id_cyclist = int.Parse(RiderEdit_Id.Text);

            #region tests regex
            // Surname and first name use the same name pattern. The message shows the entered text
            // together with the expected format.
            if (!TryRegex(RiderEdit_Surname.Text, Const.regex_firstlastname))
            {
                Language.MsgBox("RegexWrongEntry", RiderEdit_Surname.Text, Const.expected_firstlastname);
                return;
            }
            if (!TryRegex(RiderEdit_Name.Text, Const.regex_firstlastname))
            {
                Language.MsgBox("RegexWrongEntry", RiderEdit_Name.Text, Const.expected_firstlastname);
                return;
            }
            #endregion
            #region tests limites
            // Each limit check applies only when its box is ticked, and it refuses only a value
            // strictly above the limit. A value of 75 with a limit of 75 passes, while 76 fails.
            // The checks run in a fixed order, and only the first failing one is reported.
            if (RiderEdit_LabelLimitPLA.Checked && RiderEdit_PLA.Value > RiderEdit_LimitPLA.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitPLA.Text);
                return;
            }
            if (RiderEdit_LabelLimitMON.Checked && RiderEdit_MON.Value > RiderEdit_LimitMON.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitMON.Text);
                return;
            }
            if (RiderEdit_LabelLimitDES.Checked && RiderEdit_DES.Value > RiderEdit_LimitDES.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitDES.Text);
                return;
            }
            if (RiderEdit_LabelLimitVAL.Checked && RiderEdit_VAL.Value > RiderEdit_LimitVAL.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitVAL.Text);
                return;
            }
            if (RiderEdit_LabelLimitCLM.Checked && RiderEdit_CLM.Value > RiderEdit_LimitCLM.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitCLM.Text);
                return;
            }
            if (RiderEdit_LabelLimitPAV.Checked && RiderEdit_PAV.Value > RiderEdit_LimitPAV.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitPAV.Text);
                return;
            }
            if (RiderEdit_LabelLimitRES.Checked && RiderEdit_RES.Value > RiderEdit_LimitRES.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitRES.Text);
                return;
            }
            if (RiderEdit_LabelLimitREC.Checked && RiderEdit_REC.Value > RiderEdit_LimitREC.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitREC.Text);
                return;
            }
            if (RiderEdit_LabelLimitEND.Checked && RiderEdit_END.Value > RiderEdit_LimitEND.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitEND.Text);
                return;
            }
            if (RiderEdit_LabelLimitSPR.Checked && RiderEdit_SPR.Value > RiderEdit_LimitSPR.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitSPR.Text);
                return;
            }
            if (RiderEdit_LabelLimitACC.Checked && RiderEdit_ACC.Value > RiderEdit_LimitACC.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitACC.Text);
                return;
            }
            if (RiderEdit_LabelLimitBAR.Checked && RiderEdit_BAR.Value > RiderEdit_LimitBAR.Value)
            {
                Language.MsgBox("WrongLimit", RiderEdit_LabelLimitBAR.Text);
                return;
            }
            #endregion

            #region CyanideTable dynamic cyclist
            // Every TableSetValue below writes into the row chosen in this block, so the
            // create-or-select step must come before any column is set.
            CyanideTable cyanide_table = m_DatabaseClient.SelectTable("DYN_cyclist");
            if (is_new)
            {
                // on reprend l'identifiant le plus haut auquel on additionne UNE unité pour le nouvel IDcyclist
                cyanide_table.TableInitRow();
                // A new record gets a prepared row, its initial values and a new key, in that
                // order, before any column is written. The row is only appended at the very end.
                cyanide_table.TableInitValues();
                cyanide_table.TableSetNewPrimaryKey("IDcyclist");
            }
            else
            {
                // An existing rider's row is selected by the ID parsed from the text box.
                cyanide_table.TableSelectRowFromKey(id_cyclist);
            }
            #endregion

            cyanide_table.TableSetValue(RiderEdit_Surname.Text, "gene_sz_lastname");
            cyanide_table.TableSetValue(RiderEdit_Name.Text, "gene_sz_firstname");
            // The short display name is the first letter of the first name, a dot and the surname,
            // so "Anna" and "Berg" give "A.Berg". Substring(0, 1) needs at least one character in
            // the first name.
            cyanide_table.TableSetValue((RiderEdit_Name.Text).Substring(0, 1) + "." + RiderEdit_Surname.Text, "gene_sz_firstlastname");

            cyanide_table.TableSetValue(RiderEdit_TeamId.Text, "fkIDteam");
            cyanide_table.TableSetValue(RiderEdit_CountryId.Text, "fkIDcountry");

            cyanide_table.TableSetValue((RiderEdit_BirthDay.Value.Day).ToString(), "gene_i_birth_day");
            cyanide_table.TableSetValue((RiderEdit_BirthDay.Value.Month).ToString(), "gene_i_birth_month");
            cyanide_table.TableSetValue((RiderEdit_BirthDay.Value.Year).ToString(), "gene_i_birth_year");
            // The age is one less than the difference between the database starting year and the
            // birth year. With a starting year Y and a birth year Y-25, the stored age is 24. The
            // birth day and month do not change it.
            int age = m_DatabaseClient.GetStartingYear() - RiderEdit_BirthDay.Value.Year - 1;
            cyanide_table.TableSetValue(age.ToString(), "gene_i_age");

            cyanide_table.TableSetValue(RiderEdit_Potentiel.Value.ToString(), "value_i_potentiel");

            // The characteristics are copied from the controls' Text, so the value stored is the
            // text as shown in the control.
            cyanide_table.TableSetValue(RiderEdit_PLA.Text, "charac_f_plain");
            cyanide_table.TableSetValue(RiderEdit_MON.Text, "charac_f_mountain");
            cyanide_table.TableSetValue(RiderEdit_DES.Text, "charac_f_downhilling");
            cyanide_table.TableSetValue(RiderEdit_VAL.Text, "charac_f_hill");
            cyanide_table.TableSetValue(RiderEdit_CLM.Text, "charac_f_timetrial");
            cyanide_table.TableSetValue(RiderEdit_PAV.Text, "charac_f_cobble");

            cyanide_table.TableSetValue(RiderEdit_RES.Text, "charac_f_resistance");
            cyanide_table.TableSetValue(RiderEdit_REC.Text, "charac_f_recuperation");
            cyanide_table.TableSetValue(RiderEdit_END.Text, "charac_f_endurance");

            cyanide_table.TableSetValue(RiderEdit_SPR.Text, "charac_f_sprint");
            cyanide_table.TableSetValue(RiderEdit_ACC.Text, "charac_f_acceleration");
            cyanide_table.TableSetValue(RiderEdit_BAR.Text, "charac_f_baroudeur");

            cyanide_table.TableSetValue(RiderEdit_taille.Value.ToString(), "gene_f_size");
            cyanide_table.TableSetValue(RiderEdit_AgeDecline.Value.ToString(), "gene_i_age_decline");
            // Booleans are stored through ToString, which gives "True" or "False".
            cyanide_table.TableSetValue(RiderEdit_WillRetire.Checked.ToString(), "gene_b_will_retire");

            cyanide_table.TableSetValue(RiderEdit_TGAphoto.Text, "gene_sz_tga_photo");

            cyanide_table.TableSetValue(RiderEdit_NatCh.Checked.ToString(), "gene_b_is_national_champion");
            cyanide_table.TableSetValue(RiderEdit_NatChTT.Checked.ToString(), "gene_b_is_national_itt_champion");
            cyanide_table.TableSetValue(RiderEdit_NatChOld.Checked.ToString(), "gene_b_was_national_champion");
            cyanide_table.TableSetValue(RiderEdit_WorldCh.Checked.ToString(), "gene_b_is_world_champion");
            cyanide_table.TableSetValue(RiderEdit_WorldChTT.Checked.ToString(), "gene_b_is_world_itt_champion");
            cyanide_table.TableSetValue(RiderEdit_WorldChOld.Checked.ToString(), "gene_b_was_world_champion");

            // A ticked limit stores the limit control's text. An unticked limit stores "0"
            // whatever the control holds.
            if (RiderEdit_LabelLimitPLA.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitPLA.Text, "limit_i_plain"); } else { cyanide_table.TableSetValue("0", "limit_i_plain"); }
            if (RiderEdit_LabelLimitMON.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitMON.Text, "limit_i_mountain"); } else { cyanide_table.TableSetValue("0", "limit_i_mountain"); }
            if (RiderEdit_LabelLimitDES.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitDES.Text, "limit_i_downhilling"); } else { cyanide_table.TableSetValue("0", "limit_i_downhilling"); }
            if (RiderEdit_LabelLimitVAL.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitVAL.Text, "limit_i_hill"); } else { cyanide_table.TableSetValue("0", "limit_i_hill"); }
            if (RiderEdit_LabelLimitCLM.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitCLM.Text, "limit_i_timetrial"); } else { cyanide_table.TableSetValue("0", "limit_i_timetrial"); }
            if (RiderEdit_LabelLimitPAV.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitPAV.Text, "limit_i_cobble"); } else { cyanide_table.TableSetValue("0", "limit_i_cobble"); }
            if (RiderEdit_LabelLimitRES.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitRES.Text, "limit_i_resistance"); } else { cyanide_table.TableSetValue("0", "limit_i_resistance"); }
            if (RiderEdit_LabelLimitREC.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitREC.Text, "limit_i_recuperation"); } else { cyanide_table.TableSetValue("0", "limit_i_recuperation"); }
            if (RiderEdit_LabelLimitEND.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitEND.Text, "limit_i_endurance"); } else { cyanide_table.TableSetValue("0", "limit_i_endurance"); }
            if (RiderEdit_LabelLimitSPR.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitSPR.Text, "limit_i_sprint"); } else { cyanide_table.TableSetValue("0", "limit_i_sprint"); }
            if (RiderEdit_LabelLimitACC.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitACC.Text, "limit_i_acceleration"); } else { cyanide_table.TableSetValue("0", "limit_i_acceleration"); }
            if (RiderEdit_LabelLimitBAR.Checked) { cyanide_table.TableSetValue(RiderEdit_LimitBAR.Text, "limit_i_baroudeur"); } else { cyanide_table.TableSetValue("0", "limit_i_baroudeur"); }

            // These three columns are reset on every save, edits included. Two come from fixed
            // Const values, and the state is the key of the STA_cyclist_state row whose CONSTANT
            // column is "FREE".
            cyanide_table.TableSetValue(Const.defaultCyclist_serious, "gene_i_serious");
            cyanide_table.TableSetValue(m_DatabaseClient.GetKeyFromValue("STA_cyclist_state", "CONSTANT", "FREE").ToString(), "fkIDcyclist_state");
            cyanide_table.TableSetValue(Const.defaultCyclist_bonusfitness, "gene_ilist_bonus_fitness");

            // Only a new row has to be appended. An edited row was selected earlier and needs no
            // further call in this handler.
            if (is_new) cyanide_table.TableAddRow();
        }
        #endregion
        #region Equipes routieres
        /// <summary>
        /// Saves the team panel into DYN_team. The top-division cap is checked first, then the ID
        /// is read and seven pattern checks run, each stopping the save with a message on failure.
        /// After that the row is created or selected and written like a rider's.
        /// </summary>
        private void CreateTeamValidate_Click(object sender, EventArgs e)
        {
            // controle nb max d'equipes protour
            int[] TeamArray = m_DatabaseClient.SelectTable("DYN_team").GetKeyArray_FilterByColumn("fkIDdivision", int.Parse(Const.STA_division_CyaToptour), "IDteam");
            // TeamArray holds the IDteam keys of every DYN_team row whose fkIDdivision equals the
            // top-division key, and its length is the current count.
            int NbTotalTeam = TeamArray.Length;
            // Teams already in the top division are counted before anything else is checked. Once
            // the count reaches Const.MaxProTourTeam, only a save that would add a team to that
            // division is refused.
            if (NbTotalTeam >= Const.MaxProTourTeam && TeamEdit_ProTour.Checked && Array.IndexOf(TeamArray, int.Parse(TeamEdit_ID.Text)) < 0)
            {
                // With a cap of 3 and 3 teams already counted, ticking the box for a team outside
                // the list is refused. Re-saving one of the three passes because IndexOf finds its
                // ID. The condition short-circuits, so the ID text is parsed there only when the
                // first two parts hold.
                Language.MsgBox("TooManyTeamProtour", NbTotalTeam);
                return;
            }

            // creation new team
            Boolean is_new = int.Parse(TeamEdit_ID.Text) == 0;

            // update a team
            int id_team = int.Parse(TeamEdit_ID.Text);

            // Full name and short name share the team-name pattern. Abbreviation, manager, mail
            // suffix and the two integer fields each have their own pattern and expected-format
            // text.
            if (!TryRegex(TeamEdit_name.Text, Const.regex_teamname))
            {
                Language.MsgBox("RegexWrongEntry", TeamEdit_name.Text, Const.expected_teamname);
                return;
            }
            if (!TryRegex(TeamEdit_shortname.Text, Const.regex_teamname))
            {
                Language.MsgBox("RegexWrongEntry", TeamEdit_shortname.Text, Const.expected_teamname);
                return;
            }
            if (!TryRegex(TeamEdit_abbr.Text, Const.regex_teamabb))
            {
                Language.MsgBox("RegexWrongEntry", TeamEdit_abbr.Text, Const.expected_teamabb);
                return;
            }
            if (!TryRegex(TeamEdit_manG.Text, Const.regex_firstlastname))
            {
                Language.MsgBox("RegexWrongEntry", TeamEdit_manG.Text, Const.expected_firstlastname);
                return;
            }
            if (!TryRegex(TeamEdit_mail.Text, Const.regex_mailsuffix))
            {
                Language.MsgBox("RegexWrongEntry", TeamEdit_mail.Text, Const.expected_mailsuffix);
                return;
            }
            // Nationalism and the other-country value must match the integer pattern. They are
            // then stored as the text typed.
            if (!TryRegex(TeamEdit_nationalism.Text, Const.regex_int))
            {
                Language.MsgBox("RegexWrongEntry", TeamEdit_nationalism.Text, Const.expected_int);
                return;
            }
            if (!TryRegex(TeamEdit_ValueOtherCountry.Text, Const.regex_int))
            {
                Language.MsgBox("RegexWrongEntry", TeamEdit_ValueOtherCountry.Text, Const.expected_int);
                return;
            }

            #region CyanideTable dynamic team
            // The same create-or-select sequence as for riders, keyed on IDteam.
            CyanideTable cyanide_table = m_DatabaseClient.SelectTable("DYN_team");

            if (is_new)
            {
                cyanide_table.TableInitRow();
                cyanide_table.TableInitValues();
                cyanide_table.TableSetNewPrimaryKey("IDteam");
            }
            else
            {
                cyanide_table.TableSelectRowFromKey(id_team);
            }
            #endregion

            // Names, countries, manager and mail suffix are copied from their text boxes as
            // entered. The country columns take the hidden ID boxes, not display names.
            cyanide_table.TableSetValue(TeamEdit_name.Text, "gene_sz_name");
            cyanide_table.TableSetValue(TeamEdit_abbr.Text, "gene_sz_abbreviation");
            cyanide_table.TableSetValue(TeamEdit_shortname.Text, "gene_sz_shortname");
            cyanide_table.TableSetValue(TeamEdit_CountryId.Text, "fkIDcountry");
            cyanide_table.TableSetValue(TeamEdit_OffCountryId.Text, "fkIDofficial_country");

            cyanide_table.TableSetValue(TeamEdit_manG.Text, "gene_sz_manager_general");
            cyanide_table.TableSetValue(TeamEdit_mail.Text, "gene_sz_suffixeMail");
            cyanide_table.TableSetValue(TeamEdit_jersey_abbreviation.Text, "jersey_sz_abbreviation");

            cyanide_table.TableSetValue(TeamEdit_nationalism.Text, "value_i_nationalism");

            cyanide_table.TableSetValue(TeamEdit_OtherCountryId.Text, "fkIDother_country_recruitment");
            cyanide_table.TableSetValue(TeamEdit_ValueOtherCountry.Text, "value_i_other_country_recruitment");

            // categorie
            if (TeamEdit_ProTour.Checked) cyanide_table.TableSetValue(Const.STA_division_CyaToptour, "fkIDdivision");
            else cyanide_table.TableSetValue(Const.STA_division_Professional, "fkIDdivision");

            // Equipment
            string dbid_equipment_cadre = m_DatabaseClient.GetKeyFromValue("STA_equipment_marques", "gene_sz_name", TeamEdit_ComboFrame.Text).ToString();
            // The division written just above depends only on the checkbox, so unticking it moves
            // an existing top-division team to the professional division. Each equipment key is
            // looked up from the combo box's displayed text in the gene_sz_name column of
            // STA_equipment_marques, and then stored as a string.
            cyanide_table.TableSetValue(dbid_equipment_cadre, "fkIDequipment_marques_cadre");
            string dbid_equipment_roue = m_DatabaseClient.GetKeyFromValue("STA_equipment_marques", "gene_sz_name", TeamEdit_ComboWheel.Text).ToString();
            cyanide_table.TableSetValue(dbid_equipment_roue, "fkIDequipment_marques_roue");
            string dbid_equipment_helmet = m_DatabaseClient.GetKeyFromValue("STA_equipment_marques", "gene_sz_name", TeamEdit_ComboHelmet.Text).ToString();
            cyanide_table.TableSetValue(dbid_equipment_helmet, "fkIDequipment_marques_helmet");

            // orientations
            string orientation1 = ConvertIndexToTypeRiderKey(TeamView_Orientation1.SelectedIndex);
            // Each orientation combo's SelectedIndex is turned into a type-rider key by
            // ConvertIndexToTypeRiderKey before it is stored.
            string orientation2 = ConvertIndexToTypeRiderKey(TeamView_Orientation2.SelectedIndex);
            string orientation3 = ConvertIndexToTypeRiderKey(TeamView_Orientation3.SelectedIndex);
            cyanide_table.TableSetValue(orientation1, "fkIDtype_rider_orientation1");
            cyanide_table.TableSetValue(orientation2, "fkIDtype_rider_orientation2");
            cyanide_table.TableSetValue(orientation3, "fkIDtype_rider_orientation3");

            // calendriers
            string calendar1 = ConvertIndexToCalendarKey(TeamView_Calendar1.SelectedIndex);
            // The two calendar combos are converted the same way through
            // ConvertIndexToCalendarKey.
            string calendar2 = ConvertIndexToCalendarKey(TeamView_Calendar2.SelectedIndex);
            cyanide_table.TableSetValue(calendar1, "fkIDcalendar1");
            cyanide_table.TableSetValue(calendar2, "fkIDcalendar2");

            // valeurs fixes
            cyanide_table.TableSetValue(Const.defaultTeam_state, "fkIDteam_state");
            // Together with the team state just above, the skin, active flag and team type are
            // reset to their Const defaults on every save, edits included.
            cyanide_table.TableSetValue(Const.defaultTeam_tgaskin, "gene_sz_tga_skin");
            cyanide_table.TableSetValue(Const.defaultTeam_isactive, "game_b_isactive");
            cyanide_table.TableSetValue(Const.defaultTeam_type, "fkIDteam_type");

            // As for riders, only a new team row is appended.
            if (is_new) cyanide_table.TableAddRow();
        }
        #endregion
        #region Coureurs de piste
        /// <summary>
        /// Saves the track rider panel into DYN_track_cyclist with the same create-or-select
        /// pattern as road riders. This handler runs only the two name checks, and the age and
        /// characteristics are written as typed.
        /// </summary>
        private void CreateTrackRiderValidate_Click(object sender, EventArgs e)
        {
            // creation new cyclist
            Boolean is_new = int.Parse(TrackEdit_ID.Text) == 0;

            // update a cyclist
            int id_track_cyclist = int.Parse(TrackEdit_ID.Text);

            #region getinput & tests
            // The surname is checked before the first name, and a failure stops the save before
            // the table is selected.
            if (!TryRegex(TrackEdit_Surname.Text, Const.regex_firstlastname))
            {
                Language.MsgBox("RegexWrongEntry", TrackEdit_Surname.Text, Const.expected_firstlastname);
                return;
            }
            if (!TryRegex(TrackEdit_Name.Text, Const.regex_firstlastname))
            {
                Language.MsgBox("RegexWrongEntry", TrackEdit_Name.Text, Const.expected_firstlastname);
                return;
            }
            #endregion

            #region CyanideTable dynamic cyclist
            CyanideTable cyanide_table = m_DatabaseClient.SelectTable("DYN_track_cyclist");
            if (is_new)
            {
                // on reprend l'identifiant le plus haut auquel on additionne UNE unité pour le nouvel IDtrack_cyclist
                cyanide_table.TableInitRow();
                // A new record gets a prepared row, initial values and a new IDtrack_cyclist key,
                // in that order, before any column is set.
                cyanide_table.TableInitValues();
                cyanide_table.TableSetNewPrimaryKey("IDtrack_cyclist");
            }
            else
            {
                cyanide_table.TableSelectRowFromKey(id_track_cyclist);
            }
            #endregion

            cyanide_table.TableSetValue(TrackEdit_Surname.Text, "gene_sz_lastname");
            cyanide_table.TableSetValue(TrackEdit_Name.Text, "gene_sz_firstname");
            // The short name is built as for road riders: "Anna" and "Berg" give "A.Berg", and the
            // first name must not be empty for Substring(0, 1).
            cyanide_table.TableSetValue((TrackEdit_Name.Text).Substring(0, 1) + "." + TrackEdit_Surname.Text, "gene_sz_firstlastname");

            // Both the team and the ladder team are set to Const.defaultTrack_team on every save,
            // so any other team stored for the rider is replaced.
            cyanide_table.TableSetValue(Const.defaultTrack_team, "fkIDteam");
            cyanide_table.TableSetValue(Const.defaultTrack_team, "fkIDteam_ladder");
            cyanide_table.TableSetValue(TrackEdit_CountryId.Text, "fkIDcountry");

            // The age is taken directly from its text box instead of being worked out from a birth
            // date.
            cyanide_table.TableSetValue(TrackEdit_Age.Text, "gene_i_age");

            // Only three characteristics exist for track riders, and they are stored in
            // integer-named columns as the text shown.
            cyanide_table.TableSetValue(TrackEdit_Res.Text, "charac_i_resistance");
            cyanide_table.TableSetValue(TrackEdit_Sta.Text, "charac_i_endurance");
            cyanide_table.TableSetValue(TrackEdit_Acc.Text, "charac_i_acceleration");

            cyanide_table.TableSetValue(TrackEdit_TGAphoto.Text, "gene_sz_TGA_photo");

            // The new row is appended only after every column above has been set. An edited row
            // needs no further call.
            if (is_new) cyanide_table.TableAddRow();
        }
        #endregion
        #endregion
    }
}
