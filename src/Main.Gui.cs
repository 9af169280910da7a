/*
 * Event handlers and setup for the main editor window, covering stage reordering, stage date
 * shifting, rider limit toggles, stage slider labels, localisation and the language menu. The two
 * scroll handlers read stage ids and dates from the RaceEdit_StageList grid and write changes to
 * the STA_stage table through m_DatabaseClient. Each write batch first selects a row with
 * TableSelectRowFromKey and then calls TableSetValue, so the selection must come before the values
 * it targets. The remaining handlers only copy values between controls. InitGui and InitLanguages
 * fill control texts and the language menu from the Language lookup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Xml.XPath;
using Microsoft.Win32;
 
namespace _009
{
    public partial class Main : Form

    {
        /// <summary>
        /// Moves the selected stage one place earlier or later in the race by swapping it with the
        /// grid row above or below. Both the stage number and the day/month are exchanged, so the
        /// two calendar slots stay where they were while the order changes. Example: selected stage
        /// 3 on 10/7 and the row above it holding stage 2 on 9/7, SmallDecrement: the row above
        /// becomes stage 3 on 10/7 and the selected row becomes stage 2 on 9/7.
        /// </summary>
        private void RaceEditScrollStageNumber_Scroll(object sender, ScrollEventArgs e)
        {
           
                int i_idStage;
                int i_stageNumber;
                int i_swapId;
                // The neighbour's day and month are kept as the strings the database returns and
                // are written back unchanged, so they are never parsed.
                string i_swapday;
                string i_swapmonth;
                
                // Stop here if there is no stage
                if (this.RaceEdit_StageList.Rows.Count == 0)
                    return;

                // get current stage id
                i_idStage = int.Parse(this.RaceEdit_StageList["IDstage", RaceEdit_StageList.CurrentCell.RowIndex].Value.ToString());

                // get current stage number
                i_stageNumber = int.Parse(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_stage_number", i_idStage).ToString());

               
                // Only the small arrow steps change anything; every other ScrollEventType value
                // falls through both branches and the method returns with no write.
                if (e.Type == ScrollEventType.SmallDecrement)
                {
                    // stage number is not already at the lowest
                    if (i_stageNumber > 1)
                    {
                        
                        // get other stage id
                        i_swapId = int.Parse(this.RaceEdit_StageList["IDstage", RaceEdit_StageList.CurrentCell.RowIndex - 1].Value.ToString());

                        // get value to save
                        i_swapday = m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_day", i_swapId).ToString();
                        // The neighbour's date has to be captured here, because the next block
                        // overwrites that row's day and month with the current stage's values.
                        i_swapmonth = m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_month", i_swapId).ToString();

                        // save other stage infos
                        m_DatabaseClient.SelectTable("STA_stage").TableSelectRowFromKey(i_swapId);
                        // The neighbour row is written first. It takes the current stage number,
                        // and the current stage's day and month are read straight from the
                        // database. Those reads still return the old values because the current
                        // row is rewritten only afterward, so reversing the two blocks would lose
                        // the current stage's date.
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(i_stageNumber.ToString(), "gene_i_stage_number");
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_day", i_idStage).ToString(), "gene_i_day");
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_month", i_idStage).ToString(), "gene_i_month");

                        // save current stage infos
                        m_DatabaseClient.SelectTable("STA_stage").TableSelectRowFromKey(i_idStage);
                        // The current stage takes the number one below its own and the neighbour's
                        // date saved earlier. For stage 1 the guard above stops the move, so a
                        // number never drops below 1.
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue((i_stageNumber - 1).ToString(), "gene_i_stage_number");
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(i_swapday, "gene_i_day");
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(i_swapmonth, "gene_i_month");
                    }
                }
                else if (e.Type == ScrollEventType.SmallIncrement)
                {
                    // stage number is not already at the max
                    if (i_stageNumber < this.RaceEdit_StageList.Rows.Count)
                    {
                        // get other stage id
                        i_swapId = int.Parse(this.RaceEdit_StageList["IDstage", RaceEdit_StageList.CurrentCell.RowIndex + 1].Value.ToString());

                        // get value to save
                        i_swapday = m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_day", i_swapId).ToString();
                        // As in the decrement branch, the neighbour's date is read before that row
                        // is overwritten. The guard uses the grid row count as the highest stage
                        // number: with 5 rows, stage 5 cannot move later, while stage 4 swaps with
                        // the row below it.
                        i_swapmonth = m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_month", i_swapId).ToString();

                        // save other stage infos
                        m_DatabaseClient.SelectTable("STA_stage").TableSelectRowFromKey(i_swapId);
                        // The following row takes the current number and date, with the date read
                        // from the database before the current row is changed.
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(i_stageNumber.ToString(), "gene_i_stage_number");
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_day", i_idStage).ToString(), "gene_i_day");
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(m_DatabaseClient.GetValueFromKey("STA_stage", "gene_i_month", i_idStage).ToString(), "gene_i_month");
                        

                        // save current stage infos
                        m_DatabaseClient.SelectTable("STA_stage").TableSelectRowFromKey(i_idStage);
                        // The current stage moves to number + 1 and takes the following row's
                        // saved date, completing the swap.
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue((i_stageNumber + 1).ToString(), "gene_i_stage_number");
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(i_swapday, "gene_i_day");
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(i_swapmonth, "gene_i_month");
                    }
                }
               
        }

        /// <summary>
        /// Moves the selected stage's date back or forward by one day. If the new date equals the
        /// date of the adjacent grid row, that stage is pushed one more day in the same direction,
        /// and the push repeats until a row is reached whose date is free. Dates are built in the
        /// year returned by GetStartingYear, so DateTime.AddDays carries month boundaries; for
        /// example, moving 1/8 back gives 31/7. At the end, the stage edit popup is reopened for
        /// the selected row.
        /// </summary>
        private void RaceEditScrollStageDate_Scroll(object sender, ScrollEventArgs e)
        {
            int i_rowId;
            DateTime d_date;
            int i_year;
            int i_index;
            int i_stagecount;
            int i_month;
            int i_day;
            // i_idstage starts as the selected stage's id, but the collision loops reuse it for
            // each stage they push.
            int i_idstage;

            // Stop here if there is no stage
            if (this.RaceEdit_StageList.Rows.Count == 0)
                return;

            // get the row
            i_rowId = RaceEdit_StageList.CurrentCell.RowIndex;

            // get year
            i_year = m_DatabaseClient.GetStartingYear();

            // get current stage id
            i_idstage = int.Parse(this.RaceEdit_StageList["IDstage", i_rowId].Value.ToString());

            // A stage cannot move earlier if it sits in month 1 on day row index + 1, because each
            // earlier row needs a day of its own. Example: row 2 on 3/1 is blocked, since rows 0
            // and 1 would have to be on 1/1 and 2/1. The values are compared as text, so a day
            // stored as "03" would not match.
            if (e.Type == ScrollEventType.SmallDecrement)
            {
                // Cannot be the first stage of this race
                if ((this.RaceEdit_StageList["gene_i_month", i_rowId].Value.ToString().Equals("1") && this.RaceEdit_StageList["gene_i_day", i_rowId].Value.ToString().Equals((i_rowId + 1).ToString())))
                    return ;

                // get current stage date
                d_date = new DateTime(i_year, int.Parse(this.RaceEdit_StageList["gene_i_month", i_rowId].Value.ToString()), int.Parse(this.RaceEdit_StageList["gene_i_day", i_rowId].Value.ToString()));

                // previous day
                d_date = d_date.AddDays(-1);

                // update database
                m_DatabaseClient.SelectTable("STA_stage").TableSelectRowFromKey(i_idstage);
                // The selected stage's new date is written before the collision walk, which then
                // compares the earlier rows against this new date.
                m_DatabaseClient.SelectTable("STA_stage").TableSetValue(d_date.Day.ToString(), "gene_i_day");
                m_DatabaseClient.SelectTable("STA_stage").TableSetValue(d_date.Month.ToString(), "gene_i_month");


                // Walks back through the earlier grid rows. Each row whose day and month equal the
                // date just assigned is pushed one more day earlier, and the first row that does
                // not match ends the walk. Example: rows 0, 1 and 2 on 5/7, 6/7 and 7/7 with row 2
                // selected: row 2 goes to 6/7, row 1 to 5/7 and row 0 to 4/7. The grid cells are
                // only read here, never changed.
                for (i_index = i_rowId - 1; i_index >= 0 ; i_index--)
                {
                    // collision
                    if (int.Parse(this.RaceEdit_StageList["gene_i_day", i_index].Value.ToString()) == d_date.Day &&
						int.Parse(this.RaceEdit_StageList["gene_i_month", i_index].Value.ToString()) == d_date.Month)
                    {
                        // previous day and update
                        d_date = d_date.AddDays(-1);

                        // update with new values
                        i_idstage = int.Parse(this.RaceEdit_StageList["IDstage", i_index].Value.ToString());

                        // Each pushed stage is written straight to the database.
                        m_DatabaseClient.SelectTable("STA_stage").TableSelectRowFromKey(i_idstage);
                        // Each pushed stage gets the shifted date in the same select-then-set
                        // order as the selected stage.
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(d_date.Day.ToString(), "gene_i_day");
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(d_date.Month.ToString(), "gene_i_month");
                    }
                    else // no collision, we can stop
                        break;
                }

            }
            else if (e.Type == ScrollEventType.SmallIncrement)
            {
                // The row count sets how many days must stay free after the selected stage so that
                // later rows still fit before the end limit.
                i_stagecount = this.RaceEdit_StageList.Rows.Count;

               
                // When there are more stages than Const.MaxStageDay, the end check depends on the
                // month the stage is in. Otherwise a single check on Const.MaxStageMonth applies.
                // In that single check, the stage is blocked on day Const.MaxStageDay - count +
                // row + 1, which leaves one day for each later row. Example with 5 rows: row 3 is
                // blocked on day Const.MaxStageDay - 1, because row 4 needs the last day.
                if (i_stagecount > Const.MaxStageDay)
                {
                    // Month and day are parsed to numbers here because this branch compares them
                    // numerically instead of as text.
                    i_month = int.Parse(this.RaceEdit_StageList["gene_i_month", i_rowId].Value.ToString());
                    i_day = int.Parse(this.RaceEdit_StageList["gene_i_day", i_rowId].Value.ToString());

                    // Only month 9 and Const.MaxStageMonth are tested in this branch, so a stage
                    // in any other month goes straight on to the move.
                    if (i_month == 9)
                    {
                        // cannot be the last stage
                        if (i_day == 30 - (i_stagecount - (i_rowId + 15)))
                            return;
                    }
                    else if (i_month == Const.MaxStageMonth)
                    {
                        // cannot be the last stage
                        if (i_day == Const.MaxStageDay - (i_stagecount - (i_rowId + 1)))
                            return;
                    }
                }
                else
                {
                    // Cannot be the last stage of this race
                    if ((this.RaceEdit_StageList["gene_i_month", i_rowId].Value.ToString().Equals(Const.MaxStageMonth.ToString()) && this.RaceEdit_StageList["gene_i_day", i_rowId].Value.ToString().Equals((Const.MaxStageDay-i_stagecount+i_rowId+1).ToString())))
                        return;
                }

                // get current stage date
                d_date = new DateTime(i_year, int.Parse(this.RaceEdit_StageList["gene_i_month", i_rowId].Value.ToString()), int.Parse(this.RaceEdit_StageList["gene_i_day", i_rowId].Value.ToString()));

                // next day
                d_date = d_date.AddDays(1);

                // update database
                m_DatabaseClient.SelectTable("STA_stage").TableSelectRowFromKey(i_idstage);
                // The selected stage's next-day date is saved before later rows are checked for
                // collisions against it.
                m_DatabaseClient.SelectTable("STA_stage").TableSetValue(d_date.Day.ToString(), "gene_i_day");
                m_DatabaseClient.SelectTable("STA_stage").TableSetValue(d_date.Month.ToString(), "gene_i_month");

                // The forward mirror of the backward walk: each later row on the date just
                // assigned is pushed one more day later, and the walk stops at the first free date
                // or at the end of the grid. Because i_idstage is overwritten for pushed stages,
                // the popup call below reads the selected row's id again from i_rowId.
                for (i_index = i_rowId + 1; i_index < this.RaceEdit_StageList.Rows.Count; i_index++)
                {
                    // collision
                    if (int.Parse(this.RaceEdit_StageList["gene_i_day", i_index].Value.ToString()) == d_date.Day &&
						int.Parse(this.RaceEdit_StageList["gene_i_month", i_index].Value.ToString()) == d_date.Month)
                    {
                        // next day and update
                        d_date = d_date.AddDays(1);

                        // update with new values
                        i_idstage = int.Parse(this.RaceEdit_StageList["IDstage", i_index].Value.ToString());

                        // Each pushed stage is saved with the same select-then-set sequence.
                        m_DatabaseClient.SelectTable("STA_stage").TableSelectRowFromKey(i_idstage);
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(d_date.Day.ToString(), "gene_i_day");
                        m_DatabaseClient.SelectTable("STA_stage").TableSetValue(d_date.Month.ToString(), "gene_i_month");
                    }
                    else // no collision, we can stop
                        break;
                }
            }



            // recall the edition popup on the moved stage
            CallPopupStageEdition(int.Parse(this.RaceEdit_StageList["IDstage", i_rowId].Value.ToString()));
        }

        /// <summary>
        /// Enables or disables the plain limit box to match its checkbox, and on every toggle
        /// copies the current plain value into the limit.
        /// </summary>
        private void RiderEdit_LabelLimitPLA_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitPLA.Enabled = this.RiderEdit_LabelLimitPLA.Checked;
            // The copy also runs when the box is unchecked, so turning the limit off resets any
            // limit typed earlier to the current value.
            this.RiderEdit_LimitPLA.Value = this.RiderEdit_PLA.Value;

        }


        /// <summary>
        /// Same enable-and-copy pairing for the MON limit, taking its value from RiderEdit_MON.
        /// </summary>
        private void RiderEdit_LabelLimitMON_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitMON.Enabled = this.RiderEdit_LabelLimitMON.Checked;
            this.RiderEdit_LimitMON.Value =  this.RiderEdit_MON.Value;

        }

        /// <summary>
        /// VAL limit: enabled with its checkbox and reset to RiderEdit_VAL's value whenever the
        /// checkbox changes.
        /// </summary>
        private void RiderEdit_LabelLimitVAL_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitVAL.Enabled = this.RiderEdit_LabelLimitVAL.Checked;
            this.RiderEdit_LimitVAL.Value = this.RiderEdit_VAL.Value;

        }

        /// <summary>
        /// DES limit follows the same pattern, seeded from RiderEdit_DES.
        /// </summary>
        private void RiderEdit_LabelLimitDES_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitDES.Enabled = this.RiderEdit_LabelLimitDES.Checked;
            this.RiderEdit_LimitDES.Value = this.RiderEdit_DES.Value;

        }

        /// <summary>
        /// CLM limit follows the same pattern, seeded from RiderEdit_CLM.
        /// </summary>
        private void RiderEdit_LabelLimitCLM_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitCLM.Enabled = this.RiderEdit_LabelLimitCLM.Checked;
            this.RiderEdit_LimitCLM.Value = this.RiderEdit_CLM.Value;

        }

        /// <summary>
        /// END limit, seeded from RiderEdit_END on every checkbox change.
        /// </summary>
        private void RiderEdit_LabelLimitEND_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitEND.Enabled = this.RiderEdit_LabelLimitEND.Checked;
            this.RiderEdit_LimitEND.Value = this.RiderEdit_END.Value;

        }

        /// <summary>
        /// RES limit, seeded from RiderEdit_RES on every checkbox change.
        /// </summary>
        private void RiderEdit_LabelLimitRES_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitRES.Enabled = this.RiderEdit_LabelLimitRES.Checked;
            this.RiderEdit_LimitRES.Value = this.RiderEdit_RES.Value;

        }

        /// <summary>
        /// REC limit, seeded from RiderEdit_REC on every checkbox change.
        /// </summary>
        private void RiderEdit_LabelLimitREC_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitREC.Enabled = this.RiderEdit_LabelLimitREC.Checked;
            this.RiderEdit_LimitREC.Value = this.RiderEdit_REC.Value;

        }

        /// <summary>
        /// PAV limit, seeded from RiderEdit_PAV on every checkbox change.
        /// </summary>
        private void RiderEdit_LabelLimitPAV_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitPAV.Enabled = this.RiderEdit_LabelLimitPAV.Checked;
            this.RiderEdit_LimitPAV.Value = this.RiderEdit_PAV.Value;

        }

        /// <summary>
        /// BAR limit, seeded from RiderEdit_BAR on every checkbox change.
        /// </summary>
        private void RiderEdit_LabelLimitBAR_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitBAR.Enabled = this.RiderEdit_LabelLimitBAR.Checked;
            this.RiderEdit_LimitBAR.Value = this.RiderEdit_BAR.Value;

        }

        /// <summary>
        /// SPR limit, seeded from RiderEdit_SPR on every checkbox change.
        /// </summary>
        private void RiderEdit_LabelLimitSPR_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitSPR.Enabled = this.RiderEdit_LabelLimitSPR.Checked;
            this.RiderEdit_LimitSPR.Value = this.RiderEdit_SPR.Value;

        }

        /// <summary>
        /// ACC limit, seeded from RiderEdit_ACC; this is the last of the twelve paired limit
        /// handlers in this class.
        /// </summary>
        private void RiderEdit_LabelLimitACC_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RiderEdit_LimitACC.Enabled = this.RiderEdit_LabelLimitACC.Checked;
            this.RiderEdit_LimitACC.Value = this.RiderEdit_ACC.Value;

        }

        /// <summary>
        /// Keeps the rain label showing the control's current value, refreshed on every change.
        /// </summary>
        private void StageEdit_Rain_ValueChanged(object sender, System.EventArgs e)
        {
            this.StageEdit_RainValue.Text = this.StageEdit_Rain.Value.ToString();
        }

        /// <summary>
        /// Mirrors the wind value into its label.
        /// </summary>
        private void StageEdit_Wind_ValueChanged(object sender, System.EventArgs e)
        {
            this.StageEdit_WindValue.Text = this.StageEdit_Wind.Value.ToString();
        }

        /// <summary>
        /// Mirrors the wind direction value into its label as a plain number.
        /// </summary>
        private void StageEdit_WindDir_ValueChanged(object sender, System.EventArgs e)
        {
            this.StageEdit_WindDirValue.Text = this.StageEdit_WindDir.Value.ToString();
        }

        /// <summary>
        /// Mirrors the mountain coefficient into its label.
        /// </summary>
        private void StageEdit_MountainCoeff_ValueChanged(object sender, System.EventArgs e)
        {
            this.StageEdit_MountainCoeffValue.Text = this.StageEdit_MountainCoeff.Value.ToString();
        }

        /// <summary>
        /// Mirrors the uphill sprint value into its label.
        /// </summary>
        private void StageEdit_UpHill_ValueChanged(object sender, System.EventArgs e)
        {
            this.StageEdit_UpHillValue.Text = this.StageEdit_UpHill.Value.ToString();
        }

        #region Init GUI
        /// <summary>
        /// Sets every visible caption from Language.GetLabelFromkey. Several controls share one
        /// key, such as ValidateButton, DeleteButton, CyclistView_Search and CyclistView_Country,
        /// so changing one of those texts changes every control that uses it.
        /// </summary>
        private void InitGui()
        {
			// Main Menu
            this.MenuBar_File.Text = Language.GetLabelFromkey("MenuBar_File");
            // Menu entries use keys named after the menu items themselves. The language menu is
            // the exception: it uses MenuBar_Lang.
            this.MenuBar_file_OpenCDB.Text= Language.GetLabelFromkey("MenuBar_file_OpenCDB");
            this.MenuBar_file_OpenXML.Text = Language.GetLabelFromkey("MenuBar_file_OpenXML");
            this.MenuBar_file_SaveXML.Text = Language.GetLabelFromkey("MenuBar_file_SaveXML");
            this.MenuBar_file_SaveCDB.Text = Language.GetLabelFromkey("MenuBar_file_SaveCDB");
            this.MenuBar_file_Quit.Text = Language.GetLabelFromkey("MenuBar_file_Quit");
            this.MenuBar_Language.Text = Language.GetLabelFromkey("MenuBar_Lang");
			
			// Dialbox
            this.Dialbox_OpenCDB.Title = Language.GetLabelFromkey("MenuBar_file_OpenCDB");
            this.Dialbox_OpenXML.Title = Language.GetLabelFromkey("MenuBar_file_OpenXML");
            this.DialBox_SaveCDB.Title = Language.GetLabelFromkey("MenuBar_file_SaveCDB");

            // Tab labels
            this.tabPage2.Text = Language.GetLabelFromkey("MainTab_Cyclists");
            this.tabPage3.Text = Language.GetLabelFromkey("MainTab_Teams");
            this.tabPage4.Text = Language.GetLabelFromkey("MainTab_Races");
            this.tabPage7.Text = Language.GetLabelFromkey("MainTab_FAQ");
            this.tabPage8.Text = Language.GetLabelFromkey("MainTab_Track");

            // Cyclist Tab
            this.SearchLabelCyclist.Text = Language.GetLabelFromkey("CyclistView_Search");
            this.AddNewRider.Text = Language.GetLabelFromkey("AddNewRiderButton");
            this.CreateRiderInfoMin.Text = Language.GetLabelFromkey("CyclistView_MainInfo");
            this.CreateRiderOptionnal.Text = Language.GetLabelFromkey("CyclistView_OptionInfo");
            this.CreateRiderValidate.Text = Language.GetLabelFromkey("ValidateButton");
            this.CreateRiderDelete.Text = Language.GetLabelFromkey("DeleteButton");

            // Rider field labels; the same keys are reused later by the team and track views.
            this.CyclistView_LabelFirstName.Text = Language.GetLabelFromkey("CyclistView_FirstName");
            this.CyclistView_LabelLastName.Text = Language.GetLabelFromkey("CyclistView_LastName");
            this.CyclistView_LabelTeam.Text = Language.GetLabelFromkey("CyclistView_Team");
            this.CyclistView_LabelCountry.Text = Language.GetLabelFromkey("CyclistView_Country");
            this.CyclistView_LabelBirthday.Text = Language.GetLabelFromkey("CyclistView_Birthday");
            this.CyclistView_LabelPotentiel.Text = Language.GetLabelFromkey("CyclistView_Potentiel");
            this.CyclistView_Size.Text = Language.GetLabelFromkey("CyclistView_Size");
            this.CyclistView_AgeDecline.Text = Language.GetLabelFromkey("CyclistView_AgeDecline");

            this.RiderEdit_WillRetire.Text = Language.GetLabelFromkey("CyclistView_WillRetire");
            this.RiderEdit_NatCh.Text = Language.GetLabelFromkey("CyclistView_NationalChamp");
            this.RiderEdit_NatChTT.Text = Language.GetLabelFromkey("CyclistView_NationalTTChamp");
            this.RiderEdit_WorldCh.Text = Language.GetLabelFromkey("CyclistView_WorldChamp");
            this.RiderEdit_WorldChTT.Text = Language.GetLabelFromkey("CyclistView_WorldTTChamp");

			// Characteristiques
            this.CyclistView_LabelACC.Text = Language.GetLabelFromkey("CyclistView_Acceleration");
            this.CyclistView_LabelBAR.Text = Language.GetLabelFromkey("CyclistView_Baroudeur");
            this.CyclistView_LabelDES.Text = Language.GetLabelFromkey("CyclistView_Descente");
            this.CyclistView_LabelEND.Text = Language.GetLabelFromkey("CyclistView_Endurance");
            this.CyclistView_LabelMO.Text = Language.GetLabelFromkey("CyclistView_Montagne");
            this.CyclistView_LabelPAV.Text = Language.GetLabelFromkey("CyclistView_Paves");
            this.CyclistView_LabelPL.Text = Language.GetLabelFromkey("CyclistView_Plaine");
            this.CyclistView_LabelREC.Text = Language.GetLabelFromkey("CyclistView_Recuperation");
            this.CyclistView_LabelRES.Text = Language.GetLabelFromkey("CyclistView_Resistance");
            this.CyclistView_LabelSPR.Text = Language.GetLabelFromkey("CyclistView_Sprint");
            this.CyclistView_LabelTT.Text = Language.GetLabelFromkey("CyclistView_CLM");
            this.CyclistView_LabelVAL.Text = Language.GetLabelFromkey("CyclistView_Vallon");

            // Captions for the twelve limit checkboxes handled by the CheckedChanged methods
            // above.
            this.RiderEdit_LabelLimitACC.Text = Language.GetLabelFromkey("CyclistView_ACClimit");
            this.RiderEdit_LabelLimitBAR.Text = Language.GetLabelFromkey("CyclistView_BARlimit");
            this.RiderEdit_LabelLimitCLM.Text = Language.GetLabelFromkey("CyclistView_TTlimit");
            this.RiderEdit_LabelLimitDES.Text = Language.GetLabelFromkey("CyclistView_DESlimit");
            this.RiderEdit_LabelLimitEND.Text = Language.GetLabelFromkey("CyclistView_ENDlimit");
            this.RiderEdit_LabelLimitMON.Text = Language.GetLabelFromkey("CyclistView_MOlimit");
            this.RiderEdit_LabelLimitPAV.Text = Language.GetLabelFromkey("CyclistView_PAVlimit");
            this.RiderEdit_LabelLimitPLA.Text = Language.GetLabelFromkey("CyclistView_PLlimit");
            this.RiderEdit_LabelLimitREC.Text = Language.GetLabelFromkey("CyclistView_REClimit");
            this.RiderEdit_LabelLimitRES.Text = Language.GetLabelFromkey("CyclistView_RESlimit");
            this.RiderEdit_LabelLimitSPR.Text = Language.GetLabelFromkey("CyclistView_SPRlimit");
            this.RiderEdit_LabelLimitVAL.Text = Language.GetLabelFromkey("CyclistView_VALlimit");

            // Team Tab
            this.CreateNewTeam.Text = Language.GetLabelFromkey("AddNewTeamButton");
            this.CreateTeamValidate.Text = Language.GetLabelFromkey("ValidateButton");
            this.CreateTeamDelete.Text = Language.GetLabelFromkey("DeleteButton");

            this.SearchLabelTeam.Text = Language.GetLabelFromkey("CyclistView_Search");
            this.TeamView_Info.Text = Language.GetLabelFromkey("CyclistView_MainInfo");
            this.TeamView_Option.Text = Language.GetLabelFromkey("CyclistView_OptionInfo");
            this.TeamView_Equipment.Text = Language.GetLabelFromkey("TeamView_Equipment");

            this.TeamView_Nom_label.Text = Language.GetLabelFromkey("TeamView_Name");
            this.TeamView_ShortNom_label.Text = Language.GetLabelFromkey("TeamView_ShortName");
            this.TeamView_Abb_label.Text = Language.GetLabelFromkey("TeamView_AbbrName");
            this.TeamView_Pays_label.Text = Language.GetLabelFromkey("CyclistView_Country");
            this.TeamView_PaysOff_label.Text = Language.GetLabelFromkey("TeamView_OfficialCountry");
            this.TeamView_Mail_label.Text = Language.GetLabelFromkey("TeamView_Mail");
            this.TeamView_ManG_label.Text = Language.GetLabelFromkey("TeamView_Manager");

            this.TeamView_Nationalism.Text = Language.GetLabelFromkey("TeamView_nationalism");
            this.TeamView_OtherCountry.Text = Language.GetLabelFromkey("TeamView_OtherCountry");
            this.TeamView_OtherCOuntryNationalism.Text = Language.GetLabelFromkey("TeamView_othernationalism");
            
            this.TeamEdit_ProTour.Text = Language.GetLabelFromkey("TeamView_ProTour");

            this.TeamView_Orientations.Text = Language.GetLabelFromkey("TeamView_Orientations");
            this.TeamView_Calendars.Text = Language.GetLabelFromkey("TeamView_Calendars");

            // Track 
            this.SearchLabelTrack.Text = Language.GetLabelFromkey("CyclistView_Search");

            // The track rider view reuses the road rider keys for its add button and its name,
            // country and stat labels.
            this.AddNewTrackRider.Text = Language.GetLabelFromkey("AddNewRiderButton");
            
            this.CreateTrackRiderValidate.Text = Language.GetLabelFromkey("ValidateButton");
            this.CreateTrackRiderDelete.Text = Language.GetLabelFromkey("DeleteButton");

            this.TrackView_Info.Text = Language.GetLabelFromkey("CyclistView_MainInfo");

            this.TrackView_LabelFirstName.Text = Language.GetLabelFromkey("CyclistView_FirstName");
            this.TrackView_LabelLastName.Text = Language.GetLabelFromkey("CyclistView_LastName");
            this.TrackView_LabelCountry.Text = Language.GetLabelFromkey("CyclistView_Country");
            this.TrackView_LabelAge.Text = Language.GetLabelFromkey("CyclistView_Age");


            this.TrackView_LabelACC.Text = Language.GetLabelFromkey("CyclistView_Acceleration");
            this.TrackView_LabelRES.Text = Language.GetLabelFromkey("CyclistView_Resistance");
            this.TrackView_LabelSTA.Text = Language.GetLabelFromkey("CyclistView_Endurance");

            // Race
            this.SearchLabelRace.Text = Language.GetLabelFromkey("CyclistView_Search");

            // Race and stage buttons have their own keys, while validate and delete stay shared.
            this.AddNewRace.Text = Language.GetLabelFromkey("AddNewRaceButton");
            this.AddNewStage.Text = Language.GetLabelFromkey("AddNewStageButton");

            this.CreateRaceValidate.Text = Language.GetLabelFromkey("ValidateButton");
            this.CreateRaceDelete.Text = Language.GetLabelFromkey("DeleteButton");

            this.RaceView_Info.Text = Language.GetLabelFromkey("RaceView_MainInfo");
            this.RaceView_RaceName.Text = Language.GetLabelFromkey("RaceView_RaceName");
            this.RaceView_Country.Text = Language.GetLabelFromkey("CyclistView_Country");
            this.RaceView_UCIClass.Text = Language.GetLabelFromkey("RaceView_UCIClass");
            this.RaceView_ClassifXML.Text = Language.GetLabelFromkey("RaceView_ClassifXML");
            this.RaceView_ForceProtour.Text = Language.GetLabelFromkey("RaceView_ForceProtour");

            this.RaceView_MinMaxCyclists.Text = Language.GetLabelFromkey("RaceView_MinMaxCyclists");
            this.RaceView_Mail.Text = Language.GetLabelFromkey("RaceView_Mail");
            this.RaceView_TypeTour.Text = Language.GetLabelFromkey("RaceView_TypeTour");

            this.RaceView_StageList.Text = Language.GetLabelFromkey("RaceView_StageList");

            this.CreateStageValidate.Text = Language.GetLabelFromkey("ValidateButton");
            this.CreateStageDelete.Text = Language.GetLabelFromkey("DeleteButton");

            this.StageViewInfo.Text = Language.GetLabelFromkey("StageView_MainInfo");
            this.StageView_StageName.Text = Language.GetLabelFromkey("StageView_StageName");
            this.StageView_Date.Text = Language.GetLabelFromkey("StageView_Date");
            this.StageView_StageType.Text = Language.GetLabelFromkey("StageView_StageType");
            this.StageView_Relief.Text = Language.GetLabelFromkey("StageView_Relief");
            this.StageView_XML.Text = Language.GetLabelFromkey("StageView_XML");
            this.StageView_Rain.Text = Language.GetLabelFromkey("StageView_Rain");
            this.StageView_Wind.Text = Language.GetLabelFromkey("StageView_Wind");
            this.StageView_WindDir.Text = Language.GetLabelFromkey("StageView_WindDir");
            this.StageView_Distance.Text = Language.GetLabelFromkey("StageView_Distance");

            this.StageView_TimeGap.Text = Language.GetLabelFromkey("StageView_TimeGap");
            this.StageView_MountainCoeff.Text = Language.GetLabelFromkey("StageView_MountainCoeff");
            this.StageView_UpHillSprint.Text = Language.GetLabelFromkey("StageView_UpHillSprint");

            this.StageView_Cobble.Text = Language.GetLabelFromkey("StageView_Cobble");
            this.StageView_HighTemperature.Text = Language.GetLabelFromkey("StageView_HighTemperature");

            // Items are replaced by index rather than added, so each list must already hold at
            // least three entries from the designer. The positions Road, TT and TTT, and Flat,
            // Hilly and Mountain below, stay fixed, so code that reads the selected index keeps
            // its meaning after translation.
            this.StageEdit_ListStageType.Items[0] = Language.GetLabelFromkey("StageView_Road");
            this.StageEdit_ListStageType.Items[1] = Language.GetLabelFromkey("StageView_TT");
            this.StageEdit_ListStageType.Items[2] = Language.GetLabelFromkey("StageView_TTT");

            // Relief entries are replaced in place, in the same way as the stage types.
            this.StageEdit_ListRelief.Items[0] = Language.GetLabelFromkey("StageView_Flat");
            this.StageEdit_ListRelief.Items[1] = Language.GetLabelFromkey("StageView_Hilly");
            this.StageEdit_ListRelief.Items[2] = Language.GetLabelFromkey("StageView_Mountain");
        }

        /// <summary>
        /// Rebuilds the language submenu from Language.GetListLanguages. Clearing it first means a
        /// repeat call replaces the entries instead of adding duplicates.
        /// </summary>
        private void InitLanguages()
        {
  
            this.MenuBar_Language.DropDownItems.Clear();

            // Each entry is a '§'-separated string with at least three fields. An entry with fewer
            // than three fields makes the indexing below throw IndexOutOfRangeException.
            string[] languagelist = Language.GetListLanguages();

            foreach (string str_language in languagelist)
            {
                // Field 0 becomes the menu item's Name, field 1 its visible text, and field 2 a
                // code that selects the flag file. Example: "key§Label§code" yields the path
                // Path.str_PCM_CountryFlag + "code.tga".
                string[] split_str_language = str_language.Split('§');

                // get from countrycode
                string str_flag = Path.str_PCM_CountryFlag + split_str_language[2] + ".tga";

                // get the flag
                Bitmap flag = TGAReader.Get_Bitmap_From_File(str_flag);

                // add the item with the flag, name of the language and action to perform
                ToolStripMenuItem itemlang = new ToolStripMenuItem(split_str_language[1], flag, null, split_str_language[0]);

                // Add in the main menu
                this.MenuBar_Language.DropDownItems.Add(itemlang); 
            }
        }
        #endregion

        #region Credits
        /// <summary>
        /// Builds a fixed multi-line text and shows it in a message box with only an OK button;
        /// nothing is read or changed.
        /// </summary>
        private void MenuBar_Credits_Click(object sender, EventArgs e)
        {
            string str_credits = 
                "PCM 2009 Database Editor\n" +
                "By Example Studio \n\n" +
                "Code : Dev One\n\n" +
                "Translation German : Translator A\n" +
                "Translation Dutch : Translator B\n" +
                "Translation Spanish : Translator C\n" +
                "Translation Danish : Translator D\n" +
                "Translation Norvegian : Translator E\n" +
                "Translation Italian : Translator F\n" +
                "Translation Portuguese : Translator G\n" +
                "Translation Polish : Translator H\n" +
                "Beta tests : Pcm beta test team \n\n" +
                "Extra data is from Example Studio's Pro Cycling Manager 2009 \n";

            // MessageBox.Show with only a string gives the box an empty caption.
            MessageBox.Show(str_credits);         
        }
        #endregion

    
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Follows the standard dispose pattern: the designer's components container is
            // released only on an explicit Dispose (disposing true), never from a finalizer, and
            // only if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form is always told to dispose, whatever the flag, so the window handle and
            // child controls are released.
            base.Dispose(disposing);
        }

    }
}
