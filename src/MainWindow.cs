/*
 * Fills and wires the form's edit panels for races, stages, road riders, track riders and teams.
 * Each CallPopup…Edition method takes a database key. A key of 0 loads defaults and disables the
 * delete button; any other key reads every field from m_DatabaseClient by that key and enables
 * delete. Country, team, photo and jersey pickers share m_CurrentEditedLabel,
 * m_CurrentEditedLabelId and m_CurrentEditedPhoto: a click handler points these at its own
 * controls, then shows a picker grid or file dialog, and that picker's handler writes its choice
 * back through them. Race editing drives stage editing through the filtered stage grid. Type-tour
 * labels and type-tour constants come from two methods that must list the same order for a given
 * stage count.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
namespace _009
{
    public partial class Main : System.Windows.Forms.Form
    {
        /// <summary>
        /// Fill race edition fields with <paramref name="IDrace"/>
        /// <para>If <paramref name="IDrace"/> is 0, then filled with default value</para>
        /// </summary>
        /// <param name="IDrace">ID race</param>
        private void CallPopupRaceEdition(int IDrace)
        {
            /////
            /// GENERALITIES
            RaceEditID.Text = IDrace.ToString();
            // The filter is built from the ID text just written, so the stage grid keeps only this
            // race's rows. It must be set before the row count below is read. Otherwise the first
            // stage opened, and the type-tour list built from that count, would belong to whatever
            // race was shown before.
            StageListBindingSource.Filter = "fkIDrace=" + RaceEditID.Text;

            //Init then call Stage popup
            if (RaceEdit_StageList.Rows.Count > 0)
                CallPopupStageEdition(int.Parse(RaceEdit_StageList["IDstage", 0].Value.ToString()));
            else
                CallPopupStageEdition(0);
            
            // Key 0 means a race that is not stored yet, so every field gets a default instead of
            // a database read.
            if (IDrace == 0)
            {
                /////
                /// CREATE NEW RACE
                CreateRaceValidate.Text = Language.GetLabelFromkey("ValidateButton");
                // Nothing is stored for a new race, so there is nothing to delete.
                CreateRaceDelete.Enabled = false;

                // General
                RaceEditName.Text = "";
                // The numeric key and its abbreviation are kept in two separate controls.
                // ChooseNation_MouseUp later overwrites both together when RaceEditCountry_Click
                // made them the current targets.
                RaceEditCountryID.Text = Const.defaultRider_country.ToString();
                // The abbreviation is looked up from the same default country key just written, so
                // the two controls agree from the start.
                RaceEditCountry.Text = m_DatabaseClient.GetValueFromKey("STA_country", "gene_sz_abbreviation", Const.defaultRider_country).ToString();

                // UCI class
                RaceEditfkIDUCIClass.Text = m_DatabaseClient.GetKeyFromValue("STA_UCI_class", "CONSTANT", Const.defaultRace_Class).ToString();
                // The default class is first turned into its key by the CONSTANT column. That key
                // is parsed back from the text to read the display name, so the hidden key and the
                // combo text describe the same row.
                RaceEditComboUCIClass.Text = m_DatabaseClient.GetValueFromKey("STA_UCI_class", "gene_sz_UCI_class", int.Parse(RaceEditfkIDUCIClass.Text)).ToString();
                RaceEditClassifXML.Text = Const.defaultRace_Classif;
                // A new race starts with forced invitation off and locked.
                // RaceEditComboUCIClass_SelectedIndexChanged unlocks it only for a class whose
                // invitation type matches Const.InvitationCyaTopTour.
                RaceView_ForceProtour.Checked = false;
                RaceView_ForceProtour.Enabled = false;

                // Team
                RaceEditMinCyclist.Value = Const.defaultRace_MinCyclists;
                // Min is set before max. Each ValueChanged handler lifts or lowers the other
                // bound, so the pair never ends with min above max. For example, if max was 4 and
                // the default min is 6, max is first raised to 6 and then set to its own default.
                RaceEditMaxCyclist.Value = Const.defaultRace_MaxCyclists;
                RaceEditOrganisateurs.Text = "";

                // Stages
                RaceEditComboTypeTour.Items.Clear();
                // One stage gives the classic list of seven labels. Index 0 of that list lines up
                // with GetTypeTourFromIndex(1, 0) on the next lines.
                RaceEditComboTypeTour.Items.AddRange(GetListTypeTourFromNumstages(1));
                RaceEditComboTypeTour.SelectedIndex = 0;
                // The label key is "TypeTour_" plus the constant for classic index 0. The text
                // shown therefore matches the item just selected.
                RaceEditComboTypeTour.Text = Language.GetLabelFromkey("TypeTour_" + GetTypeTourFromIndex(1, 0));
            }
            else
            {
                /////
                /// FILL WITH RACE'S VALUE
                CreateRaceValidate.Text = Language.GetLabelFromkey("EditButton");
                // A stored race can be deleted, so the button is enabled once the key is known to
                // be non-zero.
                CreateRaceDelete.Enabled = true;

                // General
                RaceEditName.Text = m_DatabaseClient.GetValueFromKey("STA_race", "gene_sz_race_name", IDrace).ToString();
                // The country key comes from the race row. The abbreviation on the next line is
                // read through a join on that same fkIDcountry column.
                RaceEditCountryID.Text = m_DatabaseClient.GetValueFromKey("STA_race", "fkIDcountry", IDrace).ToString();
                RaceEditCountry.Text = m_DatabaseClient.GetValueFromKeyWithJoin("STA_country", "gene_sz_abbreviation", "STA_race", "fkIDcountry", IDrace).ToString();

                // UCI class
                RaceEditfkIDUCIClass.Text = m_DatabaseClient.GetValueFromKey("STA_race", "fkIDnewUCI_class", IDrace).ToString();
                // The class name is read through the race's fkIDnewUCI_class. This keeps it
                // consistent with the key stored one line above.
                RaceEditComboUCIClass.Text = m_DatabaseClient.GetValueFromKeyWithJoin("STA_UCI_class", "gene_sz_UCI_class", "STA_race", "fkIDnewUCI_class", IDrace).ToString();
                RaceEditClassifXML.Text = m_DatabaseClient.GetValueFromKey("STA_race", "gene_sz_classification_xml", IDrace).ToString();
                // The invitation type of the race's class is read through the same join. int.Parse
                // throws FormatException if that column does not come back as whole-number text.
                int Idinv = int.Parse(m_DatabaseClient.GetValueFromKeyWithJoin("STA_UCI_class", "fkIDtype_invitation", "STA_race", "fkIDnewUCI_class", IDrace).ToString());
                // The forced-invitation box is loaded and unlocked only when the invitation key is
                // positive and its CONSTANT equals Const.InvitationCyaTopTour. Any other class
                // clears and locks it, the same rule RaceEditComboUCIClass_SelectedIndexChanged
                // applies.
                if (Idinv > 0 && m_DatabaseClient.GetValueFromKey("STA_type_invitation", "CONSTANT", Idinv).ToString().Equals(Const.InvitationCyaTopTour))  // Protour (worldtour)
                {
                    // Boolean columns are compared by their text. Only a value whose ToString is
                    // "1" counts as checked.
                    RaceView_ForceProtour.Checked = m_DatabaseClient.GetValueFromKey("STA_race", "gene_b_ForceProtourInvitation", IDrace).ToString().Equals("1");
                    RaceView_ForceProtour.Enabled = true;
                }
                else
                {
                    RaceView_ForceProtour.Checked = false;
                    RaceView_ForceProtour.Enabled = false;
                }

                // Teams
                RaceEditMinCyclist.Value = (short)m_DatabaseClient.GetValueFromKey("STA_race", "gene_i_min_cyclist_by_team", IDrace);
                RaceEditMaxCyclist.Value = (short)m_DatabaseClient.GetValueFromKey("STA_race", "gene_i_max_cyclist_by_team", IDrace);
                RaceEditOrganisateurs.Text = m_DatabaseClient.GetValueFromKey("STA_race", "gene_sz_mailOrganisateur", IDrace).ToString();

                // Stages
                RaceEditComboTypeTour.Items.Clear();
                // The list depends on the filtered stage count. One stage gives the seven classic
                // labels, 2 to 15 give the eight small-tour labels, and more than 15 give only the
                // grand-tour label.
                RaceEditComboTypeTour.Items.AddRange(GetListTypeTourFromNumstages(RaceEdit_StageList.Rows.Count));
                // The race's type-tour CONSTANT is read through fkIDtype_tour. It is then turned
                // into a label key with the same "TypeTour_" prefix the lists use.
                string label = m_DatabaseClient.GetValueFromKeyWithJoin("STA_type_tour", "CONSTANT", "STA_race", "fkIDtype_tour", IDrace).ToString();
                RaceEditComboTypeTour.Text = Language.GetLabelFromkey("TypeTour_" + label);
            }
        }

        /// <summary>
        /// Fill rider edition fields with <paramref name="IDcyclist"/>
        /// <para>If <paramref name="IDcyclist"/> is 0, then filled with default value</para>
        /// </summary>
        /// <param name="IDcyclist">ID cyclist</param>
        private void CallPopupCyclistEdition(int IDcyclist)
        {
            // The ID control carries the key the validate and delete actions work on; 0 marks a
            // rider not stored yet.
            RiderEdit_Id.Text = IDcyclist.ToString();
            // Each limit is read as a pair: the tick, then the limit (0 = no limit).
            CheckBox[] limitTicks = { RiderEdit_LabelLimitPLA, RiderEdit_LabelLimitMON, RiderEdit_LabelLimitDES, RiderEdit_LabelLimitVAL, RiderEdit_LabelLimitCLM, RiderEdit_LabelLimitPAV, RiderEdit_LabelLimitRES, RiderEdit_LabelLimitREC, RiderEdit_LabelLimitEND, RiderEdit_LabelLimitSPR, RiderEdit_LabelLimitACC, RiderEdit_LabelLimitBAR };
            // limitTicks, limits, characs and characColumns are parallel: position i in each
            // describes the same characteristic. Reordering one array without the others would
            // pair a spinner with the wrong column.
            NumericUpDown[] limits = { RiderEdit_LimitPLA, RiderEdit_LimitMON, RiderEdit_LimitDES, RiderEdit_LimitVAL, RiderEdit_LimitCLM, RiderEdit_LimitPAV, RiderEdit_LimitRES, RiderEdit_LimitREC, RiderEdit_LimitEND, RiderEdit_LimitSPR, RiderEdit_LimitACC, RiderEdit_LimitBAR };
            NumericUpDown[] characs = { RiderEdit_PLA, RiderEdit_MON, RiderEdit_DES, RiderEdit_VAL, RiderEdit_CLM, RiderEdit_PAV, RiderEdit_RES, RiderEdit_REC, RiderEdit_END, RiderEdit_SPR, RiderEdit_ACC, RiderEdit_BAR };
            // Each suffix names two columns. For i = 1, "mountain" gives "charac_f_mountain" for
            // RiderEdit_MON and "limit_i_mountain" for RiderEdit_LimitMON with its tick
            // RiderEdit_LabelLimitMON.
            string[] characColumns = { "plain", "mountain", "downhilling", "hill", "timetrial", "cobble", "resistance", "recuperation", "endurance", "sprint", "acceleration", "baroudeur" };
            CheckBox[] champions = { RiderEdit_NatCh, RiderEdit_NatChTT, RiderEdit_NatChOld, RiderEdit_WorldCh, RiderEdit_WorldChTT, RiderEdit_WorldChOld };
            // Paired by position with the champions array above. For example, index 3 reads
            // gene_b_is_world_champion into RiderEdit_WorldCh.
            string[] championColumns = { "gene_b_is_national_champion", "gene_b_is_national_itt_champion", "gene_b_was_national_champion", "gene_b_is_world_champion", "gene_b_is_world_itt_champion", "gene_b_was_world_champion" };

            // Key 0 loads a blank rider with every numeric control at its own lower bound.
            if (IDcyclist == 0)
            {
                /////
                /// CREATE NEW RIDER
                CreateRiderValidate.Text = Language.GetLabelFromkey("ValidateButton");
                CreateRiderDelete.Enabled = false;

                RiderEdit_Surname.Text = "";
                RiderEdit_Name.Text = "";
                // A new rider is placed in Const.LOOSER_TEAM. The team name shown is read from
                // DYN_team by that key, so key and label start matched.
                RiderEdit_TeamId.Text = Const.LOOSER_TEAM.ToString();
                RiderEdit_Team.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "gene_sz_name", Const.LOOSER_TEAM).ToString();
                RiderEdit_CountryId.Text = Const.defaultRider_country.ToString();
                RiderEdit_Country.Text = m_DatabaseClient.GetValueFromKey("STA_country", "gene_sz_abbreviation", Const.defaultRider_country).ToString();
                // The birth date starts at the picker's MaxDate, the latest date it accepts,
                // rather than at today.
                RiderEdit_BirthDay.Value = RiderEdit_BirthDay.MaxDate;
                // Setting each control to its own Minimum can never fall outside its range,
                // whatever range the designer gave it.
                RiderEdit_Potentiel.Value = RiderEdit_Potentiel.Minimum;
                foreach (NumericUpDown charac in characs)
                    charac.Value = charac.Minimum;
                RiderEdit_taille.Value = RiderEdit_taille.Minimum;
                RiderEdit_AgeDecline.Value = RiderEdit_AgeDecline.Minimum;
                RiderEdit_WillRetire.Checked = false;
                foreach (CheckBox champion in champions)
                    champion.Checked = false;
                foreach (CheckBox limitTick in limitTicks)
                    limitTick.Checked = false;
                // An empty photo name makes the path built below just the photo folder followed by
                // ".tga".
                RiderEdit_TGAphoto.Text = "";
            }
            else
            {
                /////
                /// FILL WITH RIDER'S VALUE
                CreateRiderValidate.Text = Language.GetLabelFromkey("EditButton");
                CreateRiderDelete.Enabled = true;

                // The last name goes to RiderEdit_Surname and the first name to RiderEdit_Name.
                RiderEdit_Surname.Text = m_DatabaseClient.GetValueFromKey("DYN_cyclist", "gene_sz_lastname", IDcyclist).ToString();
                RiderEdit_Name.Text = m_DatabaseClient.GetValueFromKey("DYN_cyclist", "gene_sz_firstname", IDcyclist).ToString();
                RiderEdit_TeamId.Text = m_DatabaseClient.GetValueFromKey("DYN_cyclist", "fkIDteam", IDcyclist).ToString();
                // The team name is read through the rider's fkIDteam, the same key written to
                // RiderEdit_TeamId above.
                RiderEdit_Team.Text = m_DatabaseClient.GetValueFromKeyWithJoin("DYN_team", "gene_sz_name", "DYN_cyclist", "fkIDteam", IDcyclist).ToString();
                RiderEdit_CountryId.Text = m_DatabaseClient.GetValueFromKey("DYN_cyclist", "fkIDcountry", IDcyclist).ToString();
                RiderEdit_Country.Text = m_DatabaseClient.GetValueFromKeyWithJoin("STA_country", "gene_sz_abbreviation", "DYN_cyclist", "fkIDcountry", IDcyclist).ToString();
                // The date is built from three separate integer columns. An impossible
                // combination, such as month 0 or 31 February, makes the DateTime constructor
                // throw ArgumentOutOfRangeException. So does a date outside the picker's MinDate
                // and MaxDate when assigned.
                RiderEdit_BirthDay.Value = new DateTime(Convert.ToInt32(m_DatabaseClient.GetValueFromKey("DYN_cyclist", "gene_i_birth_year", IDcyclist)),
                                                        Convert.ToInt32(m_DatabaseClient.GetValueFromKey("DYN_cyclist", "gene_i_birth_month", IDcyclist)),
                                                        Convert.ToInt32(m_DatabaseClient.GetValueFromKey("DYN_cyclist", "gene_i_birth_day", IDcyclist)));
                // Convert.ToDecimal accepts any numeric column type. A value outside the control's
                // Minimum and Maximum still throws ArgumentOutOfRangeException on assignment.
                RiderEdit_Potentiel.Value = Convert.ToDecimal(m_DatabaseClient.GetValueFromKey("DYN_cyclist", "value_i_potentiel", IDcyclist));
                // For example, at i = 0 the column "charac_f_plain" fills RiderEdit_PLA; the loop
                // walks all twelve characteristics in array order.
                for (int i = 0; i < characs.Length; i++)
                    characs[i].Value = Convert.ToDecimal(m_DatabaseClient.GetValueFromKey("DYN_cyclist", "charac_f_" + characColumns[i], IDcyclist));
                RiderEdit_taille.Value = Convert.ToDecimal(m_DatabaseClient.GetValueFromKey("DYN_cyclist", "gene_f_size", IDcyclist));
                RiderEdit_AgeDecline.Value = Convert.ToDecimal(m_DatabaseClient.GetValueFromKey("DYN_cyclist", "gene_i_age_decline", IDcyclist));
                // A will-retire value other than "1" leaves the box unchecked.
                RiderEdit_WillRetire.Checked = m_DatabaseClient.GetValueFromKey("DYN_cyclist", "gene_b_will_retire", IDcyclist).ToString().Equals("1");
                for (int i = 0; i < champions.Length; i++)
                    champions[i].Checked = m_DatabaseClient.GetValueFromKey("DYN_cyclist", championColumns[i], IDcyclist).ToString().Equals("1");
                // A stored limit of 0 or less means no limit: the tick is cleared and the spinner
                // keeps whatever it showed. With limit_i_sprint = 78, the sprint tick is checked
                // first and the spinner is then set to 78.
                for (int i = 0; i < limits.Length; i++)
                {
                    int limit = Convert.ToInt32(m_DatabaseClient.GetValueFromKey("DYN_cyclist", "limit_i_" + characColumns[i], IDcyclist));
                    // Ticking seeds the limit from the characteristic, so the stored limit is set after it.
                    limitTicks[i].Checked = limit > 0;
                    if (limit > 0)
                        limits[i].Value = limit;
                }
                // Only the photo's base name is stored; folder and ".tga" extension are added when
                // the image is loaded.
                RiderEdit_TGAphoto.Text = m_DatabaseClient.GetValueFromKey("DYN_cyclist", "gene_sz_tga_photo", IDcyclist).ToString();
            }
            // Runs for both new and stored riders, so the picture always matches the name in
            // RiderEdit_TGAphoto.
            RiderEdit_Photo.Image = TGAReader.Get_Bitmap_From_File(Path.str_PCM_TGA_cyclist_photo + RiderEdit_TGAphoto.Text + ".tga");
        }

        /// <summary>
        /// Fill track rider edition fields with <paramref name="IDtrack_cyclist"/>
        /// <para>If <paramref name="IDtrack_cyclist"/> is 0, then filled with default value</para>
        /// </summary>
        /// <param name="IDtrack_cyclist">ID track cyclist</param>
        private void CallPopupTrackCyclistEdition(int IDtrack_cyclist)
        {
            // This ID tells the validate and delete actions which track rider is shown; 0 marks a
            // new one.
            TrackEdit_ID.Text = IDtrack_cyclist.ToString();
            if (IDtrack_cyclist == 0)
            {
                CreateTrackRiderValidate.Text = Language.GetLabelFromkey("ValidateButton");
                CreateTrackRiderDelete.Enabled = false;

                TrackEdit_Surname.Text = "";
                TrackEdit_Name.Text = "";
                // Only the country key is set here. Its label is filled after the branch, from the
                // national-team table, in both cases.
                TrackEdit_CountryId.Text = Const.defaultRider_country.ToString();
                // Each track value starts at its control's lower bound for a new rider.
                TrackEdit_Age.Value = TrackEdit_Age.Minimum;
                TrackEdit_Res.Value = TrackEdit_Res.Minimum;
                TrackEdit_Sta.Value = TrackEdit_Sta.Minimum;
                TrackEdit_Acc.Value = TrackEdit_Acc.Minimum;
                TrackEdit_TGAphoto.Text = "";
            }
            else
            {
                CreateTrackRiderValidate.Text = Language.GetLabelFromkey("EditButton");
                CreateTrackRiderDelete.Enabled = true;

                TrackEdit_Surname.Text = m_DatabaseClient.GetValueFromKey("DYN_track_cyclist", "gene_sz_lastname", IDtrack_cyclist).ToString();
                TrackEdit_Name.Text = m_DatabaseClient.GetValueFromKey("DYN_track_cyclist", "gene_sz_firstname", IDtrack_cyclist).ToString();
                // The country key is read from the track rider row. The shown name is derived from
                // it below rather than read here.
                TrackEdit_CountryId.Text = m_DatabaseClient.GetValueFromKey("DYN_track_cyclist", "fkIDcountry", IDtrack_cyclist).ToString();
                TrackEdit_Age.Value = Convert.ToDecimal(m_DatabaseClient.GetValueFromKey("DYN_track_cyclist", "gene_i_age", IDtrack_cyclist));
                // The three track characteristics map to the resistance, endurance and
                // acceleration columns, in that order, for Res, Sta and Acc.
                TrackEdit_Res.Value = Convert.ToDecimal(m_DatabaseClient.GetValueFromKey("DYN_track_cyclist", "charac_i_resistance", IDtrack_cyclist));
                TrackEdit_Sta.Value = Convert.ToDecimal(m_DatabaseClient.GetValueFromKey("DYN_track_cyclist", "charac_i_endurance", IDtrack_cyclist));
                TrackEdit_Acc.Value = Convert.ToDecimal(m_DatabaseClient.GetValueFromKey("DYN_track_cyclist", "charac_i_acceleration", IDtrack_cyclist));
                // The photo column here is spelled gene_sz_TGA_photo; the road rider table uses
                // gene_sz_tga_photo.
                TrackEdit_TGAphoto.Text = m_DatabaseClient.GetValueFromKey("DYN_track_cyclist", "gene_sz_TGA_photo", IDtrack_cyclist).ToString();
            }
            // The country is shown by its national team, as the ChooseNationalTeam picker writes it.
            string[] nationalTeams = m_DatabaseClient.SelectTable("DYN_national_team").GetArray_FilterByColumn("fkIDcountry", int.Parse(TrackEdit_CountryId.Text), "gene_sz_name");
            // When several national teams share the country, the first one returned is shown. With
            // none, the label stays empty. int.Parse above requires the country ID text to be a
            // whole number.
            TrackEdit_Country.Text = nationalTeams.Length > 0 ? nationalTeams[0] : "";
            // The photo is reloaded from the shared cyclist photo folder in both branches.
            TrackEdit_photo.Image = TGAReader.Get_Bitmap_From_File(Path.str_PCM_TGA_cyclist_photo + TrackEdit_TGAphoto.Text + ".tga");
        }

        /// <summary>
        /// Fill team edition fields with <paramref name="IDteam"/>
        /// <para>If <paramref name="IDteam"/> is 0, then filled with default value</para>
        /// </summary>
        /// <param name="IDteam">ID team</param>
        private void CallPopupTeamEdition(int IDteam)
        {
            // The ID control carries the key the team validate and delete actions use; 0 marks a
            // new team.
            TeamEdit_ID.Text = IDteam.ToString();
            if (IDteam == 0)
            {
                CreateTeamValidate.Text = Language.GetLabelFromkey("ValidateButton");
                CreateTeamDelete.Enabled = false;

                TeamEdit_name.Text = "";
                TeamEdit_shortname.Text = "";
                TeamEdit_abbr.Text = "";
                // A new team gets the default country for all three country slots. The official
                // and other-recruitment pairs copy the main pair's key and abbreviation.
                TeamEdit_CountryId.Text = Const.defaultRider_country.ToString();
                TeamEdit_Country.Text = m_DatabaseClient.GetValueFromKey("STA_country", "gene_sz_abbreviation", Const.defaultRider_country).ToString();
                TeamEdit_OffCountryId.Text = TeamEdit_CountryId.Text;
                TeamEdit_OffCountry.Text = TeamEdit_Country.Text;
                TeamEdit_OtherCountryId.Text = TeamEdit_CountryId.Text;
                TeamEdit_OtherCountry.Text = TeamEdit_Country.Text;
                TeamEdit_manG.Text = "";
                TeamEdit_mail.Text = "";
                TeamEdit_jersey_abbreviation.Text = "";
                // Nationalism and other-country recruitment are text fields, so their defaults are
                // the string "0".
                TeamEdit_nationalism.Text = "0";
                TeamEdit_ValueOtherCountry.Text = "0";
                TeamEdit_ProTour.Checked = false;
                // Each combo selects its first entry, or no entry (-1) when it has no items yet.
                // The equipment combos are filled only when the team tab is shown.
                foreach (ComboBox combo in new ComboBox[] { TeamEdit_ComboFrame, TeamEdit_ComboWheel, TeamEdit_ComboHelmet, TeamView_Orientation1, TeamView_Orientation2, TeamView_Orientation3, TeamView_Calendar1 })
                    combo.SelectedIndex = combo.Items.Count > 0 ? 0 : -1;
                // Calendar 2 starts on its last item, the "-" entry. ConvertIndexToCalendarKey
                // turns that position into key 0 when the list holds exactly
                // Const.Calendars.Length + 1 items.
                TeamView_Calendar2.SelectedIndex = TeamView_Calendar2.Items.Count - 1;
            }
            else
            {
                CreateTeamValidate.Text = Language.GetLabelFromkey("EditButton");
                CreateTeamDelete.Enabled = true;

                TeamEdit_name.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "gene_sz_name", IDteam).ToString();
                TeamEdit_shortname.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "gene_sz_shortname", IDteam).ToString();
                TeamEdit_abbr.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "gene_sz_abbreviation", IDteam).ToString();
                TeamEdit_CountryId.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "fkIDcountry", IDteam).ToString();
                TeamEdit_Country.Text = m_DatabaseClient.GetValueFromKeyWithJoin("STA_country", "gene_sz_abbreviation", "DYN_team", "fkIDcountry", IDteam).ToString();
                // The official country and other-recruitment country each store a key plus an
                // abbreviation read through a join on the same column.
                TeamEdit_OffCountryId.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "fkIDofficial_country", IDteam).ToString();
                TeamEdit_OffCountry.Text = m_DatabaseClient.GetValueFromKeyWithJoin("STA_country", "gene_sz_abbreviation", "DYN_team", "fkIDofficial_country", IDteam).ToString();
                TeamEdit_OtherCountryId.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "fkIDother_country_recruitment", IDteam).ToString();
                TeamEdit_OtherCountry.Text = m_DatabaseClient.GetValueFromKeyWithJoin("STA_country", "gene_sz_abbreviation", "DYN_team", "fkIDother_country_recruitment", IDteam).ToString();
                TeamEdit_manG.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "gene_sz_manager_general", IDteam).ToString();
                TeamEdit_mail.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "gene_sz_suffixeMail", IDteam).ToString();
                TeamEdit_jersey_abbreviation.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "jersey_sz_abbreviation", IDteam).ToString();
                TeamEdit_nationalism.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "value_i_nationalism", IDteam).ToString();
                TeamEdit_ValueOtherCountry.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "value_i_other_country_recruitment", IDteam).ToString();
                // The ProTour box is checked only when the division key's text equals
                // Const.STA_division_CyaToptour.
                TeamEdit_ProTour.Checked = m_DatabaseClient.GetValueFromKey("DYN_team", "fkIDdivision", IDteam).ToString().Equals(Const.STA_division_CyaToptour);

                // Equipment: the combos show the brand names, which bring their pictures
                TeamEdit_ComboFrame.Text = m_DatabaseClient.GetValueFromKeyWithJoin("STA_equipment_marques", "gene_sz_name", "DYN_team", "fkIDequipment_marques_cadre", IDteam).ToString();
                // Setting Text on the combo shows the brand name read through the team's wheel
                // equipment column.
                TeamEdit_ComboWheel.Text = m_DatabaseClient.GetValueFromKeyWithJoin("STA_equipment_marques", "gene_sz_name", "DYN_team", "fkIDequipment_marques_roue", IDteam).ToString();
                TeamEdit_ComboHelmet.Text = m_DatabaseClient.GetValueFromKeyWithJoin("STA_equipment_marques", "gene_sz_name", "DYN_team", "fkIDequipment_marques_helmet", IDteam).ToString();

                // Orientations and calendars: key = position + 1, calendar 2's key 0 is its "-" item
                TeamView_Orientation1.SelectedIndex = Convert.ToInt32(m_DatabaseClient.GetValueFromKey("DYN_team", "fkIDtype_rider_orientation1", IDteam)) - 1;
                TeamView_Orientation2.SelectedIndex = Convert.ToInt32(m_DatabaseClient.GetValueFromKey("DYN_team", "fkIDtype_rider_orientation2", IDteam)) - 1;
                TeamView_Orientation3.SelectedIndex = Convert.ToInt32(m_DatabaseClient.GetValueFromKey("DYN_team", "fkIDtype_rider_orientation3", IDteam)) - 1;
                TeamView_Calendar1.SelectedIndex = Convert.ToInt32(m_DatabaseClient.GetValueFromKey("DYN_team", "fkIDcalendar1", IDteam)) - 1;
                int calendar2 = Convert.ToInt32(m_DatabaseClient.GetValueFromKey("DYN_team", "fkIDcalendar2", IDteam));
                // Calendar 2 alone may hold 0, which selects the "-" item placed after the
                // calendars. If Const.Calendars held 4 entries, key 0 would select position 4 and
                // key 2 would select position 1.
                TeamView_Calendar2.SelectedIndex = calendar2 == 0 ? Const.Calendars.Length : calendar2 - 1;
            }
            // The jersey path is the mini-jersey folder plus the abbreviation plus
            // Const.JerseySuffix and ".dds". ChangeJersey_FileOk builds the same path after a new
            // file is chosen.
            TeamEdit_PhotoMaillot.Image = TGAReader.Get_Bitmap_From_File(Path.str_PCM_MiniMaillot_photo + TeamEdit_jersey_abbreviation.Text + Const.JerseySuffix + ".dds");
        }

        /// <summary>
        /// Rider type key of an orientation combo position (key = position + 1)
        /// </summary>
        private string ConvertIndexToTypeRiderKey(int index)
        {
            // Inverse of the "- 1" applied when a team is loaded: position 0 gives key "1",
            // position 2 gives key "3".
            return (index + 1).ToString();
        }

        /// <summary>
        /// Calendar key of a calendar combo position (key = position + 1; the "-" item after the calendars is 0)
        /// </summary>
        private string ConvertIndexToCalendarKey(int index)
        {
            // Inverse of the calendar 2 load. If Const.Calendars held 4 entries, position 4 gives
            // "0" and position 1 gives "2".
            return index == Const.Calendars.Length ? "0" : (index + 1).ToString();
        }

        /// <summary>
        /// Get Type Tour from selected index in contextuel menu
        /// </summary>
        /// <param name="numstages">nombre d'étapes du tour</param>
        /// <param name="index">index du type tour dans le menu list des différents tours source</param>
        private string GetTypeTourFromIndex(int numstages, int index)
        {
            // Zero or one stage counts as a classic. Positions 0 to 6 follow the label order in
            // GetListTypeTourFromNumstages, so the two methods must change together.
            if (numstages <= 1)
            {
                if (index == 0)
                    return Const.TypeTour_CLAS_PLONLY;
                else if (index ==1)
                    return Const.TypeTour_CLAS_PLVAL;
                else if (index == 2)
                    return Const.TypeTour_CLAS_VAL;
                else if (index == 3)
                    return Const.TypeTour_CLAS_MO;
                else if (index == 4)
                    return Const.TypeTour_CLAS_ROUBAIX;
                else if (index == 5)
                    return Const.TypeTour_CLAS_RVV;
                else if (index == 6)
                    return Const.TypeTour_CLAS_TTT;
            }
            else
            {
                // More than 15 stages always gives the grand tour, whatever the index, matching
                // the one-item list built for that case.
                if (numstages > 15)
                {
                    return Const.TypeTour_GRAND_TOUR;
                }
                else
                {
                    // From 2 to 15 stages, positions 0 to 7 map to the small-tour constants in the
                    // same order as the label list.
                    if (index == 0)
                        return Const.TypeTour_PETITS_TOURS_MO_TT;
                    else if (index == 1)
                        return Const.TypeTour_PETITS_TOURS_MO_NOTT;
                    else if (index == 2)
                        return Const.TypeTour_PETITS_TOURS_VAL_TT;
                    else if (index == 3)
                        return Const.TypeTour_PETITS_TOURS_VAL_NOTT;
                    else if (index == 4)
                        return Const.TypeTour_PETITS_TOURS_PL_VAL;
                    else if (index == 5)
                        return Const.TypeTour_PETITS_TOURS_PL_TT;
                    else if (index == 6)
                        return Const.TypeTour_PETITS_TOURS_PL_NOTT;
                    else if (index == 7)
                        return Const.TypeTour_PETITS_TOURS_NORD;
                }
            }
            // Reached for any index outside the list for its stage count, for example index 7 for
            // a classic or index 8 for a small tour.
            return "WrongTypeTour";
        }

        /// <summary>
        /// Get Type Tour list for selected combobox with all type
        /// </summary>
        /// <param name="numstages">nombre d'étapes du tour</param>
        private string[] GetListTypeTourFromNumstages(int numstages)
        {
            // Labels are added in the exact order GetTypeTourFromIndex decodes positions, so a
            // combo index can be turned back into a constant.
            ArrayList alTypeTours = new ArrayList();
            // A count of 0 also lands here, so a race with no stages is offered the classic
            // labels.
            if (numstages <= 1) // classic
            {
                alTypeTours.Add(Language.GetLabelFromkey("TypeTour_CLAS_PLONLY"));
                alTypeTours.Add(Language.GetLabelFromkey("TypeTour_CLAS_PLVAL"));
                alTypeTours.Add(Language.GetLabelFromkey("TypeTour_CLAS_VAL"));
                alTypeTours.Add(Language.GetLabelFromkey("TypeTour_CLAS_MO"));
                alTypeTours.Add(Language.GetLabelFromkey("TypeTour_CLAS_ROUBAIX"));
                alTypeTours.Add(Language.GetLabelFromkey("TypeTour_CLAS_RVV"));
                alTypeTours.Add(Language.GetLabelFromkey("TypeTour_CLAS_TTT"));
            }
            else
            {
                // Only one label is offered above 15 stages. For example, 21 stages give a
                // one-item list whose only position maps to the grand tour.
                if (numstages > 15)
                {
                    alTypeTours.Add(Language.GetLabelFromkey("TypeTour_GRAND_TOUR"));
                }
                else
                {
                    alTypeTours.Add(Language.GetLabelFromkey("TypeTour_PETITS_TOURS_MO_TT"));
                    alTypeTours.Add(Language.GetLabelFromkey("TypeTour_PETITS_TOURS_MO_NOTT"));
                    alTypeTours.Add(Language.GetLabelFromkey("TypeTour_PETITS_TOURS_VAL_TT"));
                    alTypeTours.Add(Language.GetLabelFromkey("TypeTour_PETITS_TOURS_VAL_NOTT"));
                    alTypeTours.Add(Language.GetLabelFromkey("TypeTour_PETITS_TOURS_PL_VAL"));
                    alTypeTours.Add(Language.GetLabelFromkey("TypeTour_PETITS_TOURS_PL_TT"));
                    alTypeTours.Add(Language.GetLabelFromkey("TypeTour_PETITS_TOURS_PL_NOTT"));
                    alTypeTours.Add(Language.GetLabelFromkey("TypeTour_PETITS_TOURS_NORD"));
                }
            }
            // Type.GetType("System.String") is the string type, so ToArray yields a typed string
            // array that ComboBox.Items.AddRange accepts.
            return (string[])alTypeTours.ToArray(System.Type.GetType("System.String"));
        }

        /// <summary>
        /// Fill stage edition fields with <paramref name="IDstage"/>
        /// <para>If <paramref name="IDstage"/> is 0, then filled with default value</para>
        /// </summary>
        /// <param name="IDstage">ID stage</param>
        private void CallPopupStageEdition(int IDstage)
        {
            // The ID control tells the stage validate and delete actions which stage is shown; 0
            // marks a new one.
            StageEditID.Text = IDstage.ToString();
            // The date is locked by default. It is unlocked only for a first stage, because later
            // stages are dated from the previous one.
            StageEditDate.Enabled = false;

            // Key 0 prepares a new stage for the race currently shown in the stage grid.
            if (IDstage == 0)
            {
                CreateStageValidate.Text = Language.GetLabelFromkey("ValidateButton");

                // Delete
                CreateStageDelete.Enabled = false;

                // Name
                StageEditName.Text = "";

                // Previous date is first of current race start's year
                int year = m_DatabaseClient.GetStartingYear();

                // Date
                if (RaceEdit_StageList.Rows.Count > 0)
                {
                    // The last grid row is taken as the previous stage, and the new stage is dated
                    // one day after it. With the last stage on 30 June, the new one gets 1 July.
                    // AddDays carries 31 December into 1 January of the next year.
                    int month = int.Parse(RaceEdit_StageList["gene_i_month", RaceEdit_StageList.Rows.Count - 1].Value.ToString());
                    int day = int.Parse(RaceEdit_StageList["gene_i_day", RaceEdit_StageList.Rows.Count - 1].Value.ToString());

                    // The year always comes from GetStartingYear, not from the grid, which stores
                    // only day and month.
                    StageEditDate.Value = new DateTime(year, month, day).AddDays(1);
                }
                else
                {
                    // With no stage in the grid, the first stage starts on 15 January of the
                    // starting year, and only then can the user change its date.
                    StageEditDate.Value = new DateTime(year, 1, 15);
                    StageEditDate.Enabled = true;
                }

                // Stage type
                StageEdit_ListStageType.SelectedIndex = 0;
                // Both lists start on their first entry. Their SelectedIndexChanged handlers then
                // set the time-gap group and uphill control from that choice.
                StageEdit_ListRelief.SelectedIndex = 0;

                // XML
                StageEdit_XML.Text = Const.defaultStage_XML;

                // Weather
                StageEdit_Rain.Value = 0;
                // Wind is off for a new stage, and the direction controls are hidden until
                // StageView_WindDir is checked.
                StageEdit_Wind.Value = 0;
                StageView_WindDir.Checked = false;
                StageEdit_WindDir.Visible = false;
                StageEdit_WindDirValue.Visible = false;
                StageEdit_WindDir.Value = 0;

                // Distance
                StageEdit_Distance.Value = Const.defaultStage_Distance;

                // Timegap
                StageEdit_GroupTG.Enabled = true;
                // Every new stage starts with the time-gap group enabled and the 20 radio chosen.
                // This matches the fallback used for unknown stored values.
                StageEdit_RadioTG20.Checked = true;

                // Mountain
                StageEdit_MountainCoeff.Value = 0;
                // Uphill sprint starts enabled at 0. StageEdit_ListRelief_SelectedIndexChanged may
                // lock it once a relief is chosen.
                StageEdit_UpHill.Enabled = true;
                StageEdit_UpHill.Value = 0;

                // Climbers
                StageView_Cobble.Checked = false;
                // Neither cobbles nor the high-temperature flag is set on a new stage.
                StageView_HighTemperature.Checked = false;
            }
            else
            {
                // A stored stage can be edited and deleted, so both buttons are set for that case.
                CreateStageValidate.Text = Language.GetLabelFromkey("EditButton");
                CreateStageDelete.Enabled = true;
                StageEditName.Text = m_DatabaseClient.GetValueFromKey("STA_stage", "gene_sz_stage_name", IDstage).ToString();

                // Day and month are unboxed as short, so those columns must arrive as boxed shorts
                // or the cast throws InvalidCastException.
                int day = (short)m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_day", IDstage);
                int month = (short)m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_month", IDstage);
                int year = m_DatabaseClient.GetStartingYear();
                StageEditDate.Value = new DateTime(year, month, day);

                int type = int.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "fkIDstage_type", IDstage).ToString());
                // The stored stage-type key is turned into a list position by
                // Const.GetStageTypeFromIndex with false.
                // StageEdit_ListStageType_SelectedIndexChanged uses the same call to find the
                // road-race position.
                StageEdit_ListStageType.SelectedIndex = Const.GetStageTypeFromIndex(false, type);

                int relief = int.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "fkIDrelief", IDstage).ToString());
                // The relief key is turned into a list position the same way. The raw key is kept
                // in relief for the mountain test further down.
                StageEdit_ListRelief.SelectedIndex = Const.GetStageReliefFromIndex(false, relief);

                // XML
                StageEdit_XML.Text = m_DatabaseClient.GetValueFromKey("STA_stage", "gene_sz_stage_xml", IDstage).ToString();

                // Weather
                StageEdit_Rain.Value = int.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "feat_f_rain", IDstage).ToString());
                StageEdit_RainValue.Text = StageEdit_Rain.Value.ToString();

                // The wind value must come back as whole-number text. Text such as "12.5" makes
                // int.Parse throw FormatException.
                StageEdit_Wind.Value = int.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "feat_f_wind", IDstage).ToString());

                int dir = int.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "feat_f_direction_wind", IDstage).ToString());
                // A stored direction above 360 means no fixed direction: the box is cleared, the
                // controls hidden and the value reset. For example, 361 is treated as none, while
                // 360 is shown as 360.
                if (dir > 360)
                {
                    StageView_WindDir.Checked = false;
                    StageEdit_WindDir.Visible = false;
                    StageEdit_WindDirValue.Visible = false;
                    StageEdit_WindDir.Value = 0;
                }
                else
                {
                    StageView_WindDir.Checked = true;
                    StageEdit_WindDir.Visible = true;
                    StageEdit_WindDirValue.Visible = true;
                    StageEdit_WindDir.Value = dir;
                }

                // Distance
                StageEdit_Distance.Value = decimal.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_f_distance", IDstage).ToString());

                // Timegap if roadrace
                if (type == Const.stage_roadrace)
                {
                    // Only a road race has a time gap. Any other stage type locks the group and
                    // leaves its radios as they were.
                    StageEdit_GroupTG.Enabled = true;

                    int tg = int.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_f_time_gap", IDstage).ToString());
                    // The stored gap must equal one of three constants. For example,
                    // Const.Timegap_medium checks the 10 radio.
                    if (tg == Const.Timegap_little)
                        StageEdit_RadioTG7.Checked = true;
                    else if (tg == Const.Timegap_medium)
                        StageEdit_RadioTG10.Checked = true;
                    else if (tg == Const.Timegap_big)
                        StageEdit_RadioTG20.Checked = true;
                    else
                    {
                        // An unexpected stored gap is reported to the user with the allowed
                        // choices, then replaced by the 20 radio.
                        Language.MsgBox("RegexWrongEntry", tg.ToString(), "7,10,20");
                        StageEdit_RadioTG20.Checked = true;
                    }
                }
                else
                    StageEdit_GroupTG.Enabled = false;

                // Mountain
                StageEdit_MountainCoeff.Value = (int)Math.Round(100 * double.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_f_mountain", IDstage).ToString()));

                // A mountain relief locks the uphill sprint control, the same rule
                // StageEdit_ListRelief_SelectedIndexChanged applies when the user changes relief.
                if (relief == Const.relief_Mountain)
                    StageEdit_UpHill.Enabled = false;
                else
                    StageEdit_UpHill.Enabled = true;
                // Stored as a fraction, shown as a percentage; the mountain coefficient above uses
                // the same scaling. Math.Round rounds halves to the even neighbour, so 0.125 gives
                // 12.5 and then 12.
                StageEdit_UpHill.Value = (int)Math.Round(100 * double.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_f_uphillsprint", IDstage).ToString()));

                // Climbers
                StageView_Cobble.Checked = m_DatabaseClient.GetValueFromKey("STA_stage", "gene_b_HasCobble", IDstage).ToString().Equals("1");
                // Any positive added temperature counts as a hot stage; 0 and negatives leave the
                // box clear.
                StageView_HighTemperature.Checked = int.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_addtemperature", IDstage).ToString()) > 0;
            }

            // in all case:
            StageEdit_RainValue.Text = StageEdit_Rain.Value.ToString();
            // The value labels are refreshed after either branch, so they always mirror their
            // controls whichever branch ran.
            StageEdit_WindValue.Text = StageEdit_Wind.Value.ToString();
            StageEdit_WindDirValue.Text = StageEdit_WindDir.Value.ToString();

            // The mountain and uphill labels show the rounded percentage just loaded.
            StageEdit_MountainCoeffValue.Text = StageEdit_MountainCoeff.Value.ToString();
            StageEdit_UpHillValue.Text = StageEdit_UpHill.Value.ToString();
        }

        /// <summary>
        /// Points the shared targets at the rider's team controls, then shows the road-team grid
        /// beside the cursor. Subtracting the form's Top and Left turns the screen position into
        /// form coordinates. The grid is then placed 25 pixels above and 5 to the left of the
        /// cursor. ChooseRoadTeam_MouseUp writes the choice back.
        /// </summary>
        private void RiderEdit_Team_Click(object sender, System.EventArgs e)
        {
            m_CurrentEditedLabel = RiderEdit_Team;
            m_CurrentEditedLabelId = RiderEdit_TeamId;

            ChooseRoadTeam.Top = Control.MousePosition.Y - this.Top - 25;
            ChooseRoadTeam.Left = Control.MousePosition.X - this.Left - 5;
            ChooseRoadTeam.Visible = true;
        }

        /// <summary>
        /// Same placement as the team picker, but for the country grid. ChooseNation_MouseUp fills
        /// the rider's country key and abbreviation.
        /// </summary>
        private void RiderEdit_Country_Click(object sender, System.EventArgs e)
        {
            m_CurrentEditedLabel = RiderEdit_Country;
            m_CurrentEditedLabelId = RiderEdit_CountryId;

            ChooseNation.Top = Control.MousePosition.Y - this.Top - 25;
            ChooseNation.Left = Control.MousePosition.X - this.Left - 5;
            ChooseNation.Visible = true;
        }

        /// <summary>
        /// Track riders pick a national team instead of a country. ChooseNationalTeam_MouseUp
        /// writes that team's country key and the team name.
        /// </summary>
        private void TrackEdit_Country_Click(object sender, System.EventArgs e)
        {
            m_CurrentEditedLabel = TrackEdit_Country;
            m_CurrentEditedLabelId = TrackEdit_CountryId;

            ChooseNationalTeam.Top = Control.MousePosition.Y - this.Top - 25;
            ChooseNationalTeam.Left = Control.MousePosition.X - this.Left - 5;
            ChooseNationalTeam.Visible = true;
        }

        private void RiderEdit_TGAphoto_Click(object sender, System.EventArgs e)
        {
            // Idem que photo
            RiderEdit_Photo_Click(sender, e);
        }

        /// <summary>
        /// Writes into whichever label and picture the last photo click handler chose. Those
        /// targets must be set before ChangeTgaPhoto is shown. The picture is loaded from the full
        /// chosen path, while the label keeps only the name.
        /// </summary>
        private void ChangeTgaPhoto_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Get only filename
            String PhotoName = Path.ExtractFileNameFromPath(ChangeTgaPhoto.FileName,false);
            
            // write it on label
            m_CurrentEditedLabel.Text = PhotoName;

            // show photo
            m_CurrentEditedPhoto.Image = TGAReader.Get_Bitmap_From_File(ChangeTgaPhoto.FileName);
        }

        /// <summary>
        /// Sets both the picture and name targets before opening the dialog in the shared cyclist
        /// photo folder.
        /// </summary>
        private void RiderEdit_Photo_Click(object sender, System.EventArgs e)
        {
            m_CurrentEditedPhoto = RiderEdit_Photo;
            m_CurrentEditedLabel = RiderEdit_TGAphoto;

            ChangeTgaPhoto.InitialDirectory = Path.str_PCM_TGA_cyclist_photo;
            ChangeTgaPhoto.ShowDialog();
        }

        /// <summary>
        /// Same dialog as road riders, aimed at the track rider's picture and name controls.
        /// </summary>
        private void TrackEdit_TGAphoto_Click(object sender, System.EventArgs e)
        {
            // Idem que photo
            m_CurrentEditedPhoto = TrackEdit_photo;
            m_CurrentEditedLabel = TrackEdit_TGAphoto;

            ChangeTgaPhoto.InitialDirectory = Path.str_PCM_TGA_cyclist_photo;
            ChangeTgaPhoto.ShowDialog();
        }

        private void TrackEdit_photo_Click(object sender, System.EventArgs e)
        {
            // Idem que photo
            TrackEdit_TGAphoto_Click(sender, e);
        }

        /// <summary>
        /// Add
        /// </summary>
        private void AddNewRider_Click(object sender, System.EventArgs e)
        {
            // Key 0 makes the rider popup load its defaults.
            CallPopupCyclistEdition(0);
        }

        /// <summary>
        /// Add
        /// </summary>
        private void AddNewTrackRider_Click(object sender, System.EventArgs e)
        {
            CallPopupTrackCyclistEdition(0);
        }

        /// <summary>
        /// Add
        /// </summary>
        private void AddNewRace_Click(object sender, System.EventArgs e)
        {
            CallPopupRaceEdition(0);
        }

        /// <summary>
        /// Add
        /// </summary>
        private void AddNewStage_Click(object sender, System.EventArgs e)
        {
            // A new stage is dated from the last stage in the race grid, or 15 January when the
            // grid is empty.
            CallPopupStageEdition(0);
        }

        /// <summary>
        /// Add
        /// </summary>
        private void CreateNewTeam_Click(object sender, System.EventArgs e)
        {
            CallPopupTeamEdition(0);
        }

        /// <summary>
        /// MouseUp can fire with no current cell, so nothing is written until a row is active.
        /// Column 0 must hold the country key. The key and its abbreviation go to the targets set
        /// by the last country click handler, and the grid is then hidden.
        /// </summary>
        private void ChooseNation_MouseUp(object sender, MouseEventArgs e)
        {
            if (ChooseNation.CurrentCell != null)
            {
                int idNationality = int.Parse(ChooseNation[0, ChooseNation.CurrentCell.RowIndex].Value.ToString());

                // ID nationality
                m_CurrentEditedLabelId.Text = idNationality.ToString();

                // Label
                m_CurrentEditedLabel.Text = m_DatabaseClient.GetValueFromKey("STA_country", "gene_sz_abbreviation", idNationality).ToString();
                ChooseNation.Visible = false;
            }
        }

        /// <summary>
        /// Column 0 holds the national team key. The ID target receives that team's country key,
        /// not the team key, and the label receives the team name, matching how
        /// CallPopupTrackCyclistEdition shows it.
        /// </summary>
        private void ChooseNationalTeam_MouseUp(object sender, MouseEventArgs e)
        {
            if (ChooseNationalTeam.CurrentCell != null)
            {
                int idTeamNational = int.Parse(ChooseNationalTeam[0, ChooseNationalTeam.CurrentCell.RowIndex].Value.ToString());

                // ID nationality
                m_CurrentEditedLabelId.Text = m_DatabaseClient.GetValueFromKey("DYN_national_team", "fkIDcountry", idTeamNational).ToString();

                // Label
                m_CurrentEditedLabel.Text = m_DatabaseClient.GetValueFromKey("DYN_national_team", "gene_sz_name", idTeamNational).ToString();
                ChooseNationalTeam.Visible = false;
            }
        }

        /// <summary>
        /// Column 0 holds the team key. The key and the team name read from DYN_team go to the
        /// targets set by RiderEdit_Team_Click, and the grid is then hidden.
        /// </summary>
        private void ChooseRoadTeam_MouseUp(object sender, MouseEventArgs e)
        {
            if (ChooseRoadTeam.CurrentCell != null)
            {
                int idTeam = int.Parse(ChooseRoadTeam[0, ChooseRoadTeam.CurrentCell.RowIndex].Value.ToString());

                // ID
                m_CurrentEditedLabelId.Text = idTeam.ToString();

                // Label
                m_CurrentEditedLabel.Text = m_DatabaseClient.GetValueFromKey("DYN_team", "gene_sz_name", idTeam).ToString();
                ChooseRoadTeam.Visible = false;
            }
        }

        /// <summary>
        /// Runs on every tab change. Each listed grid is set up again only when it lies on the
        /// selected tab and the database client exists.
        /// </summary>
        private void MainTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A grid shown for the first time rebuilds its columns, so its settings are applied again.
            foreach (DataGridView grid in new DataGridView[] { CyclistViewFilter, TrackViewFilter, TeamViewFilter, RaceViewFilter, RaceEdit_StageList })
                if (m_DatabaseClient != null && MainTab.SelectedTab.Contains(grid))
                    InitDataGrid(grid);

            // The road-team binding source gets a fresh copy of DYN_team each time, so the picker
            // reflects the current table. Const.filterteamfree then restricts its rows.
            if (MainTab.SelectedTab == tabPage2)
            {
                // Choose team subform
                RoadTeamBindingSource.DataSource = m_DatabaseClient.SelectDataTable("DYN_team").Copy();
                RoadTeamBindingSource.Filter = Const.filterteamfree;
                ChooseRoadTeam.DataSource = RoadTeamBindingSource.DataSource;
                InitDataGrid(ChooseRoadTeam);
            }
            else if (MainTab.SelectedTab == tabPage3)
            {
                // Upload the 3 combobox for the team equipments
                TeamEdit_ComboFrame.Items.Clear();
                // The frame, wheel and helmet combos are refilled from one equipment table read,
                // each filtered by its equipment type ID.
                CyanideTable equipments = m_DatabaseClient.SelectTable("STA_equipment_marques");
                string[] marques = equipments.GetArray_FilterByColumn("fkIDtype_equipment", Const.FrameID, "gene_sz_name");
                foreach (string marque in marques)
                    TeamEdit_ComboFrame.Items.Add(marque);

                TeamEdit_ComboWheel.Items.Clear();
                marques = equipments.GetArray_FilterByColumn("fkIDtype_equipment", Const.WheelID, "gene_sz_name");
                foreach (string marque in marques)
                    TeamEdit_ComboWheel.Items.Add(marque);

                TeamEdit_ComboHelmet.Items.Clear();
                marques = equipments.GetArray_FilterByColumn("fkIDtype_equipment", Const.HelmetID, "gene_sz_name");
                foreach (string marque in marques)
                    TeamEdit_ComboHelmet.Items.Add(marque);

                // Runs after the three equipment lists are refilled.
                TeamViewFilter_CurrentCellChanged(sender, e);
            }
        }

        private void TeamEdit_ComboFrame_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The brand name is turned into a row position that indexes m_EquipementPictures
            // directly. That picture list must follow the row order of STA_equipment_marques.
            int index = m_DatabaseClient.GetIndexFromValue("STA_equipment_marques","gene_sz_name", TeamEdit_ComboFrame.Text);
            TeamEdit_FramePhoto.Image = m_EquipementPictures[index];
        }

        private void TeamEdit_ComboWheel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same lookup as the frame combo, for the wheel picture.
            int index = m_DatabaseClient.GetIndexFromValue("STA_equipment_marques","gene_sz_name", TeamEdit_ComboWheel.Text);
            TeamEdit_WheelPhoto.Image = m_EquipementPictures[index];
        }

        private void TeamEdit_ComboHelmet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same lookup as the frame combo, for the helmet picture.
            int index = m_DatabaseClient.GetIndexFromValue("STA_equipment_marques","gene_sz_name", TeamEdit_ComboHelmet.Text);
            TeamEdit_HelmetPhoto.Image = m_EquipementPictures[index];
        }

        /// <summary>
        /// Keeps the hidden class key in step with the chosen class name. The forced-invitation box
        /// is unlocked only for a Const.InvitationCyaTopTour class and keeps its check when
        /// unlocked; any other class clears and locks it. The type-tour list is then rebuilt from
        /// the current stage count and reset to its first entry.
        /// </summary>
        private void RaceEditComboUCIClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Init Invitation and TypeTour according to UClass
            int id = m_DatabaseClient.GetKeyFromValue("STA_UCI_class", "gene_sz_UCI_class", RaceEditComboUCIClass.Text);
            RaceEditfkIDUCIClass.Text = id.ToString();

            // enable or not ForceProtour
            int Idinv = int.Parse(m_DatabaseClient.GetValueFromKey("STA_UCI_class", "fkIDtype_invitation", id).ToString());
            if (Idinv > 0 && m_DatabaseClient.GetValueFromKey("STA_type_invitation", "CONSTANT", Idinv).ToString().Equals(Const.InvitationCyaTopTour))  // Protour
            {
                RaceView_ForceProtour.Enabled = true;
            }
            else
            {
                RaceView_ForceProtour.Checked = false;
                RaceView_ForceProtour.Enabled = false;
            }

            RaceEditComboTypeTour.Items.Clear();
            RaceEditComboTypeTour.Items.AddRange(GetListTypeTourFromNumstages(RaceEdit_StageList.Rows.Count));
            RaceEditComboTypeTour.SelectedIndex = 0;
        }

        /// <summary>
        /// The clicked item's Name is the language key. InitGui then reapplies every label in the
        /// new language.
        /// </summary>
        private void MenuBar_Language_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            Language.SwitchTo(e.ClickedItem.Name);
            InitGui();
        }

        /// <summary>
        /// Points the country picker at the team's main country controls.
        /// </summary>
        private void TeamEdit_Country_Click(object sender, System.EventArgs e)
        {
            m_CurrentEditedLabel = TeamEdit_Country;
            m_CurrentEditedLabelId = TeamEdit_CountryId;

            ChooseNation.Top = Control.MousePosition.Y - this.Top - 25;
            ChooseNation.Left = Control.MousePosition.X - this.Left - 5;
            ChooseNation.Visible = true;
        }

        /// <summary>
        /// Points the country picker at the team's official country controls.
        /// </summary>
        private void TeamEdit_OffCountry_Click(object sender, System.EventArgs e)
        {
            m_CurrentEditedLabel = TeamEdit_OffCountry;
            m_CurrentEditedLabelId = TeamEdit_OffCountryId;

            ChooseNation.Top = Control.MousePosition.Y - this.Top - 25;
            ChooseNation.Left = Control.MousePosition.X - this.Left - 5;
            ChooseNation.Visible = true;
        }

        /// <summary>
        /// Points the country picker at the team's other-recruitment country controls.
        /// </summary>
        private void TeamEdit_OtherCountry_Click(object sender, System.EventArgs e)
        {
            m_CurrentEditedLabel = TeamEdit_OtherCountry;
            m_CurrentEditedLabelId = TeamEdit_OtherCountryId;

            ChooseNation.Top = Control.MousePosition.Y - this.Top - 25;
            ChooseNation.Left = Control.MousePosition.X - this.Left - 5;
            ChooseNation.Visible = true;
        }

        /// <summary>
        /// Points the country picker at the race's country key and abbreviation.
        /// </summary>
        private void RaceEditCountry_Click(object sender, System.EventArgs e)
        {
            m_CurrentEditedLabel = RaceEditCountry;
            m_CurrentEditedLabelId = RaceEditCountryID;

            ChooseNation.Top = Control.MousePosition.Y - this.Top - 25;
            ChooseNation.Left = Control.MousePosition.X - this.Left - 5;
            ChooseNation.Visible = true;
        }

        private void TeamEdit_jersey_abbreviation_Click(object sender, System.EventArgs e)
        {
            // Same as TeamEdit_PhotoMaillot_Click
            TeamEdit_PhotoMaillot_Click(sender, e);
        }

        /// <summary>
        /// Only the part before the first underscore is kept. For "abc_main_003", the label gets
        /// "abc". The preview path is then rebuilt with Const.JerseySuffix exactly as
        /// CallPopupTeamEdition builds it.
        /// </summary>
        private void ChangeJersey_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Get only filename
            String PhotoName = Path.ExtractFileNameFromPath(ChangeJersey.FileName, false);

            // Remove end (main_003)
            PhotoName = PhotoName.Split(new char[] { '_' }) [0];

            // Write it
            m_CurrentEditedLabel.Text = PhotoName;

            // Give dds file name
            string DDSname = Path.str_PCM_MiniMaillot_photo + PhotoName + Const.JerseySuffix + ".dds";
            m_CurrentEditedPhoto.Image = TGAReader.Get_Bitmap_From_File(DDSname);
        }

        /// <summary>
        /// Sets the jersey picture and abbreviation as targets, then opens the dialog in the
        /// mini-jersey folder.
        /// </summary>
        private void TeamEdit_PhotoMaillot_Click(object sender, System.EventArgs e)
        {
            m_CurrentEditedPhoto = TeamEdit_PhotoMaillot;
            m_CurrentEditedLabel = TeamEdit_jersey_abbreviation;

            ChangeJersey.InitialDirectory = Path.str_PCM_MiniMaillot_photo;
            ChangeJersey.ShowDialog();
        }

        private void RaceEditClassifXML_Click(object sender, System.EventArgs e)
        {
            DialBoxChangeClassifXML.InitialDirectory = Path.str_PCM_Classifications;
            DialBoxChangeClassifXML.ShowDialog();
        }

        /// <summary>
        /// The chosen classification file's name is written with the true flag of
        /// ExtractFileNameFromPath, while photo names use false.
        /// </summary>
        private void DialBoxChangeClassifXML_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RaceEditClassifXML.Text = Path.ExtractFileNameFromPath(DialBoxChangeClassifXML.FileName,true);
        }

        /// <summary>
        /// Fires on every change, including the text set by CallPopupTeamEdition, so the logo
        /// follows the abbreviation as it is typed or loaded.
        /// </summary>
        private void TeamEdit_abbr_TextChanged(object sender, EventArgs e)
        {
            // Update logo
            string LogoName = Path.str_PCM_TeamLogo_photo + TeamEdit_abbr.Text + ".tga";
            TeamEdit_PhotoLogo.Image = TGAReader.Get_Bitmap_From_File(LogoName);
        }

        /// <summary>
        /// Raising min above max drags max up. For example, min 6 with max 4 sets max to 6. The
        /// resulting max handler then finds the pair ordered and changes nothing.
        /// </summary>
        private void RaceEditMinCyclist_ValueChanged(object sender, EventArgs e)
        {
            RaceEditMaxCyclist.Value = Math.Max(RaceEditMinCyclist.Value, RaceEditMaxCyclist.Value);
        }

        /// <summary>
        /// Lowering max below min drags min down. For example, max 3 with min 6 sets min to 3.
        /// </summary>
        private void RaceEditMaxCyclist_ValueChanged(object sender, EventArgs e)
        {
            RaceEditMinCyclist.Value = Math.Min(RaceEditMinCyclist.Value, RaceEditMaxCyclist.Value);
        }

        private void RaceEdit_StageList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // While a stage row is being removed, the grid enters a cell that has no value yet.
            if (RaceEdit_StageList.CurrentCell.Value == null)
                return;

            // The two markers are moved level with the clicked row: grid top plus row index times
            // cell height. For example, row 3 with 22-pixel cells lands 66 pixels below the grid's
            // top.
            RaceEditScrollStageNumber.Top = RaceEdit_StageList.Top + RaceEdit_StageList.CurrentCell.RowIndex * RaceEdit_StageList.CurrentCell.Size.Height;
            RaceEditScrollStageDate.Top = RaceEditScrollStageNumber.Top;

            // The row's IDstage column gives the key for the stage popup.
            int IDstage = int.Parse(RaceEdit_StageList["IDstage", RaceEdit_StageList.CurrentCell.RowIndex].Value.ToString());
            CallPopupStageEdition(IDstage);
        }

        private void StageEdit_XML_Click(object sender, EventArgs e)
        {
            // Opens the stage XML dialog in the stages folder; DialBoxChangeStageXML_FileOk writes
            // the result.
            DialBoxChangeStageXML.InitialDirectory = Path.str_PCM_Stages;
            DialBoxChangeStageXML.ShowDialog();
        }

        private void DialBoxChangeStageXML_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Keeps only the file name, with the same true flag used for classification files.
            StageEdit_XML.Text = Path.ExtractFileNameFromPath(DialBoxChangeStageXML.FileName, true);
        }

        /// <summary>
        /// Checking shows the direction controls and resets the direction to 0. Unchecking only
        /// hides them and leaves the value as it was.
        /// </summary>
        private void StageView_WindDir_CheckedChanged(object sender, EventArgs e)
        {
            if (StageView_WindDir.Checked)
            {
                StageEdit_WindDir.Visible = true;
                StageEdit_WindDirValue.Visible = true;
                StageEdit_WindDir.Value = 0;
            }
            else
            {
                StageEdit_WindDir.Visible = false;
                StageEdit_WindDirValue.Visible = false;
            }
        }

        private void StageEdit_ListRelief_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uphill sprint is allowed only for reliefs listed before the mountain relief. If
            // mountain sat at position 2, positions 0 and 1 would enable it and every later
            // position would lock it.
            StageEdit_UpHill.Enabled = StageEdit_ListRelief.SelectedIndex < Const.GetStageReliefFromIndex(false,Const.relief_Mountain);
        }

        private void StageEdit_ListStageType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The time-gap group is enabled only while the road-race stage type is selected.
            StageEdit_GroupTG.Enabled = StageEdit_ListStageType.SelectedIndex == Const.GetStageTypeFromIndex(false,Const.stage_roadrace);
        }
    }
}
