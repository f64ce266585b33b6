/*
 * Edits one posting routine at a time: the user types or looks up a routine id, the form loads
 * that routine into the bound fields and the schedule controls, or starts a new routine with that
 * id, and Save turns the schedule controls into a trigger before saving the routine. The current
 * routine is held in _postingRoutine and bound through postingRoutineSource. Series, batch source,
 * operator and active state are written to it at once by change handlers, while the schedule is
 * read from the controls only when saving. The Add…Trigger methods build a trigger from the
 * controls and the Show…Trigger methods do the reverse, both relying on cmbScheduleTask's index
 * matching TaskScheduleType. _postingRoutine is set only by DisplayExisting or Clear, so a routine
 * must be loaded before the other handlers that write to it run.
 */
#region

using System;
using System.Windows.Forms;
using Microsoft.Dexterity.Applications;
using Microsoft.Dexterity.Bridge;
using Microsoft.Dexterity.Shell;
using System.Data;
using lanleRa.SmartPost2016.TaskScheduler;
using Microsoft.Dexterity.Applications.SopDex;
using System.Collections.Generic;
using System.Collections;

#endregion

namespace lanleRa.SmartPost2016
{
    public partial class FormPostingRoutine : DexUIForm
    {
        /// <summary>
        /// Values are compared with cmbScheduleTask.SelectedIndex, so their order must match the
        /// combo's items. The designer lists five items, Immediate through Once, which are indexes
        /// 0 to 4; the last three values lie beyond that list.
        /// </summary>
        private enum TaskScheduleType
        {
            Immediate = 0,
            Daily,
            Weekly,
            Monthly,
            Once,
            AtSystemStartup,
            AtLogon,
            WhenIdle
        } ;

        /// <summary>
        /// Setup object for the chosen series, created in SetupBatchSources and then replaced by
        /// the one matching the chosen batch source.
        /// </summary>
        private PostingSetupBase _postSetup;
        /// <summary>
        /// Routine being edited, and the object postingRoutineSource is bound to.
        /// </summary>
        private PostingRoutine _postingRoutine;

        /// <summary>
        /// Caller's list of routines, kept in step on save and delete; it stays null when the
        /// parameterless constructor is used.
        /// </summary>
        public IList<PostingRoutine> _postingRoutines;

        public FormPostingRoutine()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used when the caller wants saved and deleted routines reflected in its own list.
        /// </summary>
        public FormPostingRoutine(IList<PostingRoutine> postingRoutines)
        {
            InitializeComponent();
            _postingRoutines = postingRoutines;
        }

        private void FormPostingRoutine_Load(object sender, EventArgs e)
        {
            // Fills the combos and shows the schedule group for Immediate before the form is
            // centred and sized.
            InitializeUi();
            RoutineHelper.CentreWindowsForm(this);

            // Sets the height for the Immediate schedule selected in InitializeUi.
            ResizeWindow();
        }


        private void InitializeUi()
        {
            // The combo holds the enum's names as strings, which
            // cmbSeries_SelectionChangeCommitted parses back with Enum.Parse.
            cmbSeries.DataSource = Enum.GetNames(typeof (PostingRoutine.BatchSeries));

            // Assigning a DataSource selects the first item, so the selection is cleared to leave
            // the series blank until the user picks one.
            cmbSeries.SelectedIndex = -1;

            cmbOperator.DataSource = PostingRoutine.GetOperatorDescriptions();

            cmbOperator.SelectedIndex = -1;

            // Setting SelectedIndex raises SelectedIndexChanged, which runs MonthlyChangeMode, but
            // not SelectionChangeCommitted, so HideShowGroups is called explicitly below.
            cmbScheduleTask.SelectedIndex = (int) TaskScheduleType.Immediate;

            // Gives the "The" monthly mode a weekday and week to start from, so Validate does not
            // find them unset.
            cmbDays.SelectedIndex = 0;
            cmbWeek.SelectedIndex = 0;

            HideShowGroups();
        }


        private void cmbSeries_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Only user selections raise this event; the guard covers a commit with nothing
            // selected.
            if (cmbSeries.SelectedIndex == -1) return;

            var series =
                (PostingRoutine.BatchSeries)
                    Enum.Parse(typeof (PostingRoutine.BatchSeries), cmbSeries.SelectedItem.ToString());

            // Writes to _postingRoutine, so a routine must already have been loaded or cleared.
            _postingRoutine.Series = series;

            //  reset this as we have chosen a new posting series      
            _postingRoutine.PostingSetupBase = null;

            // Reloads the batch source list for the new series and leaves it unselected, so the
            // old batch source cannot stay selected.
            SetupBatchSources(series);
        }

        /// <summary>
        /// Creates the setup object for the series and binds the batch sources it builds to
        /// cmbBatchSource. A series matching none of the four branches leaves dataTable null, so
        /// the combo keeps its previous list and _postSetup is not replaced.
        /// </summary>
        private void SetupBatchSources(PostingRoutine.BatchSeries series)
        {
            DataTable dataTable = null;

            if (series == PostingRoutine.BatchSeries.Sales)
            {
                _postSetup = new SalesPosting();

                dataTable = _postSetup.BuildBatchSourceTable();
            }

            if (series == PostingRoutine.BatchSeries.Financial)
            {
                _postSetup = new FinancialPosting();

                dataTable = _postSetup.BuildBatchSourceTable();
            }

            if (series == PostingRoutine.BatchSeries.Inventory)
            {
                _postSetup = new InventoryPosting();
                dataTable = _postSetup.BuildBatchSourceTable();
            }

            if (series == PostingRoutine.BatchSeries.Purchasing)
            {
                _postSetup = new PurchasePosting();
                dataTable = _postSetup.BuildBatchSourceTable();
            }

            if (dataTable != null)
            {
                // Each row shows its DisplayName column and yields its BatchSource column as
                // SelectedValue, which cmbBatchSource_SelectionChangeCommitted and DisplayExisting
                // both use.
                cmbBatchSource.DataSource = dataTable;

                cmbBatchSource.ValueMember = "BatchSource";
                cmbBatchSource.DisplayMember = "DisplayName";
                // Nothing is preselected; DisplayExisting sets the stored value afterwards when
                // loading a routine.
                cmbBatchSource.SelectedIndex = -1;
            }
        }

        private void cmbBatchSource_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectedValue is read below, so a commit with no row selected is ignored.
            if (cmbBatchSource.SelectedIndex == -1) return;

            // Passes the series setup created in SetupBatchSources together with the chosen
            // BatchSource value, and keeps the result as the new setup.
            _postSetup = PostingSetupBase.GetByBatchSource(_postSetup,
                cmbBatchSource.SelectedValue.ToString());

            // assign to that particular posting routine
            _postingRoutine.PostingSetupBase = _postSetup;
        }

        private void cmbOperator_SelectionChangeCommitted_1(object sender, EventArgs e)
        {
            // SelectedItem is read below, so nothing is done without a selection.
            if (cmbOperator.SelectedIndex == -1) return;

            // The combo shows descriptions, so the stored operator is found from the chosen
            // description text.
            _postingRoutine.Operator =
                PostingRoutine.GetOperatorFromDescription(cmbOperator.SelectedItem.ToString());
        }

        private void txtId_Leave(object sender, EventArgs e)
        {
            // Leaving the id for the lookup, Clear or Delete button skips the empty-id warning, so
            // those buttons can be used while the id is blank.
            if (!btnRoutineLookup.Focused && !btnClear.Focused && !btnDelete.Focused)
                if (!CheckRoutineId())
                {
                    // Focus goes back to the id box so the user has to enter an id before moving
                    // on.
                    txtId.Focus();
                    return;
                }

            // Reached with an empty id only when focus moved to one of those three buttons;
            // nothing is loaded then.
            if (txtId.Text == string.Empty) return;

            // Loads the routine for the typed id, or starts a new one, each time the id box is
            // left with text in it.
            DisplayExisting();
        }

        /// <summary>
        /// Returns false and warns when the id box is empty, otherwise true.
        /// </summary>
        private bool CheckRoutineId()
        {
            if (txtId.Text == string.Empty)
            {
                MessageBox.Show("Please enter a routine id.", "SmartPost");
                return false;
            }

            return true;
        }


        private void btnSave_Click(object sender, EventArgs e)
        {
            // Required fields on the routine are checked before the schedule controls.
            if (!_postingRoutine.Required())
            {
                MessageBox.Show("Please enter all required fields before saving.", "SmartPost");
                return;
            }
            // Validate checks the schedule controls and shows its own warning before this message.
            if(!Validate())
            {
                MessageBox.Show("Please enter all required fields before saving.");
                return;
            }

            try
            {
                // The trigger is built and stored on the routine before Save, so Save writes the
                // schedule the controls show at this moment.
                SaveSchedule();

                _postingRoutine.Save();

                // The routine is added to the caller's list only after Save returns without
                // throwing. One already listed under the same id is replaced, not added again.
                if (_postingRoutines != null)
                {
                    _postingRoutines.Remove(_postingRoutine);
                    _postingRoutines.Add(_postingRoutine);
                }

                // After a successful save the form is reset to a new blank routine, ready for the
                // next id.
                Clear();

                txtId.Focus();
            }
            catch (Exception ex)
            {
                // Any exception thrown while building the schedule or saving is reported with this
                // message, and the form keeps its contents.
                MessageBox.Show("An invalid schedule range has been selected. Please rectify before saving.",
                    "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

        private void DisplayExisting()
        {
            // Looks the routine up by the typed id; null means no routine is stored under that id.
            _postingRoutine = EntityBase.Get<PostingRoutine>(txtId.Text);

            if (_postingRoutine == null)
            {
                // A new routine keeps only the typed id; the schedule controls are not changed for
                // it.
                _postingRoutine = new PostingRoutine {Id = txtId.Text};
            }
            else
            {
                // Series is shown as its enum name, matching the strings InitializeUi bound to the
                // combo.
                cmbSeries.SelectedItem = _postingRoutine.Series.ToString();
                // The batch source list must be rebuilt for the series before a batch source value
                // can be selected in it.
                SetupBatchSources(_postingRoutine.Series);

                // Each branch casts the stored setup to its own type to reach its BatchSource and
                // selects the row whose BatchSource column matches its string form.
                if (_postingRoutine.PostingSetupBase is SalesPosting)
                {
                    var sp = (_postingRoutine.PostingSetupBase as SalesPosting);

                    cmbBatchSource.SelectedValue = sp.BatchSource.ToString();
                }

                if (_postingRoutine.PostingSetupBase is InventoryPosting)
                {
                    var inv = (_postingRoutine.PostingSetupBase as InventoryPosting);

                    cmbBatchSource.SelectedValue = inv.BatchSource.ToString();
                }

                if (_postingRoutine.PostingSetupBase is PurchasePosting)
                {
                    var pp = (_postingRoutine.PostingSetupBase as PurchasePosting);

                    cmbBatchSource.SelectedValue = pp.BatchSource.ToString();
                }

                if (_postingRoutine.PostingSetupBase is FinancialPosting)
                {
                    var fp = (_postingRoutine.PostingSetupBase as FinancialPosting);

                    cmbBatchSource.SelectedValue = fp.BatchSource.ToString();
                }

                // The combo holds descriptions, so the stored operator is turned back into its
                // description text.
                cmbOperator.SelectedItem = PostingRoutine.GetOperatorDescriptionFromEnum(_postingRoutine.Operator);


                // Sets the schedule controls from the stored trigger, then sizes the window for
                // the schedule type shown.
                ShowSchedule();
                ResizeWindow();
            }

            // Binding after the combos are set fills the id, batch number, email and maximum
            // posting time boxes from the routine.
            postingRoutineSource.DataSource = _postingRoutine;
            // The id is locked once a routine is loaded, so edits go to the same routine; Clear
            // enables it again.
            txtId.Enabled = false;
        }

        /// <summary>
        /// Shows the schedule group matching cmbScheduleTask.SelectedIndex and hides the rest, as
        /// well as the repeat group where it does not apply.
        /// </summary>
        private void HideShowGroups()
        {
            // Made visible first so that moving away from Immediate shows the panel again.
            panel1.Visible = true;

            switch (cmbScheduleTask.SelectedIndex)
            {
                case (int) TaskScheduleType.Immediate:
                    // For Immediate the whole panel is hidden, so the groups inside it keep
                    // whatever visibility they had.
                    panel1.Visible = false;
                    break;
                case (int) TaskScheduleType.Daily:
                    groupDaily.Visible = true;
                    groupWeekly.Visible = false;
                    groupMonthly.Visible = false;
                    groupOnce.Visible = false;
                    // groupIdle sits inside groupWeekly at the same size, so it is hidden for the
                    // weekly view to keep it from covering the day boxes.
                    groupIdle.Visible = false;
                    groupBoxRepeat.Visible = true;
                    break;
                case (int) TaskScheduleType.Weekly:
                    groupDaily.Visible = false;
                    groupWeekly.Visible = true;
                    groupMonthly.Visible = false;
                    groupOnce.Visible = false;
                    groupIdle.Visible = false;
                    groupBoxRepeat.Visible = true;
                    break;
                case (int) TaskScheduleType.Monthly:
                    groupDaily.Visible = false;
                    groupWeekly.Visible = false;
                    groupMonthly.Visible = true;
                    groupOnce.Visible = false;
                    groupIdle.Visible = false;

                    // Ensures one of the two monthly modes is chosen, defaulting to a fixed day of
                    // the month.
                    if (!radioButtonThe.Checked)
                        radioButtonDay.Checked = true;

                    groupBoxRepeat.Visible = true;
                    break;
                case (int) TaskScheduleType.Once:
                    groupDaily.Visible = false;
                    groupWeekly.Visible = false;
                    groupMonthly.Visible = false;
                    groupOnce.Visible = true;
                    groupIdle.Visible = false;
                    groupBoxRepeat.Visible = false;
                    break;
                case (int) TaskScheduleType.AtSystemStartup:
                    groupDaily.Visible = false;
                    groupWeekly.Visible = false;
                    groupMonthly.Visible = false;
                    groupOnce.Visible = false;
                    groupIdle.Visible = false;
                    groupBoxRepeat.Visible = false;
                    break;
                case (int) TaskScheduleType.AtLogon:
                    groupDaily.Visible = false;
                    groupWeekly.Visible = false;
                    groupMonthly.Visible = false;
                    groupOnce.Visible = false;
                    groupIdle.Visible = false;
                    groupBoxRepeat.Visible = false;
                    break;
                case (int) TaskScheduleType.WhenIdle:
                    groupDaily.Visible = false;
                    groupWeekly.Visible = false;
                    groupMonthly.Visible = false;
                    groupOnce.Visible = false;
                    groupIdle.Visible = true;
                    groupBoxRepeat.Visible = false;
                    break;
            }
        }


        /// <summary>
        /// Enables the week and weekday combos for the "The" mode and the day number for the "Day"
        /// mode, so only the inputs of the chosen mode can be edited.
        /// </summary>
        private void MonthlyChangeMode()
        {
            cmbDays.Enabled = radioButtonThe.Checked;
            cmbWeek.Enabled = radioButtonThe.Checked;
            numericUpDownMonthlyDays.Enabled = !radioButtonThe.Checked;
        }


        /// <summary>
        /// Builds the trigger for the Immediate schedule type; no control values are used.
        /// </summary>
        private Trigger AddImmediateTrigger()
        {
            var t = new ImmediateTrigger();

            return t;
        }

        /// <summary>
        /// Start time is taken as hour and minute only from the time picker, for example 14:30
        /// gives 14 and 30, with the day interval from numericUpDownDaily.
        /// </summary>
        private Trigger AddDailyTrigger()
        {
            var t = new DailyTrigger((short) dateTimePickerStartTime.Value.Hour, (short) dateTimePickerStartTime.Value.Minute,
                (short) numericUpDownDaily.Value);

            if (chkRepeat.Checked)
            {
                // Duration and interval are set only when repeat is ticked; zero for both means no
                // repeat, which the Show methods test through DurationMinutesData.
                t.DurationMinutes = (int) numericUpDownRepeatDuration.Value;
                t.IntervalMinutes = (int) numericUpDownRepeatMinutes.Value;
            }
            else
            {
                t.DurationMinutes = 0;
                t.IntervalMinutes = 0;
            }

            return t;
        }

        private Trigger AddWeeklyTrigger()
        {
            // Starts with no days set and ORs in one flag per ticked box, so Monday and Friday
            // ticked give Monday | Friday. Validate refuses a weekly schedule with no day ticked.
            var days = (DaysOfTheWeek) 0;

            if (chkMonday.Checked) days |= DaysOfTheWeek.Monday;
            if (chkTuesday.Checked) days |= DaysOfTheWeek.Tuesday;
            if (chkWednesday.Checked) days |= DaysOfTheWeek.Wednesday;
            if (chkThursday.Checked) days |= DaysOfTheWeek.Thursday;
            if (chkFriday.Checked) days |= DaysOfTheWeek.Friday;
            if (chkSaturday.Checked) days |= DaysOfTheWeek.Saturday;
            if (chkSunday.Checked) days |= DaysOfTheWeek.Sunday;

            // Takes the start hour and minute, the day flags and the week interval from
            // numericUpDownWeekly.
            var t = new WeeklyTrigger((short) dateTimePickerStartTime.Value.Hour, (short) dateTimePickerStartTime.Value.Minute,
                days, (short) numericUpDownWeekly.Value);

            if (chkRepeat.Checked)
            {
                t.DurationMinutes = (int) numericUpDownRepeatDuration.Value;
                t.IntervalMinutes = (int) numericUpDownRepeatMinutes.Value;
            }
            else
            {
                t.DurationMinutes = 0;
                t.IntervalMinutes = 0;
            }

            return t;
        }

        private Trigger AddMonthlyTrigger()
        {
            // Collects the ticked months as flags in the same way as the weekdays; Validate
            // requires at least one.
            var months = (MonthsOfTheYear) 0;

            if (chkJanuary.Checked) months |= MonthsOfTheYear.January;
            if (chkFebuary.Checked) months |= MonthsOfTheYear.February;
            if (chkMarch.Checked) months |= MonthsOfTheYear.March;
            if (chkApril.Checked) months |= MonthsOfTheYear.April;
            if (chkMay.Checked) months |= MonthsOfTheYear.May;
            if (chkJune.Checked) months |= MonthsOfTheYear.June;
            if (chkJuly.Checked) months |= MonthsOfTheYear.July;
            if (chkAugust.Checked) months |= MonthsOfTheYear.August;
            if (chkSeptember.Checked) months |= MonthsOfTheYear.September;
            if (chkOctober.Checked) months |= MonthsOfTheYear.October;
            if (chkNovember.Checked) months |= MonthsOfTheYear.November;
            if (chkDecember.Checked) months |= MonthsOfTheYear.December;

            // The "Day" mode builds a trigger for a fixed day number; otherwise a weekday of a
            // given week is used.
            if (radioButtonDay.Checked)
            {
                // A one-element array holding the chosen day from 1 to 31; ShowMonthlyTrigger
                // reads back only this first entry.
                var days = new[] {(int) numericUpDownMonthlyDays.Value};

                var mt = new MonthlyTrigger((short) dateTimePickerStartTime.Value.Hour, (short) dateTimePickerStartTime.Value.Minute,
                    days, months);

                if (chkRepeat.Checked)
                {
                    mt.DurationMinutes = (int) numericUpDownRepeatDuration.Value;
                    mt.IntervalMinutes = (int) numericUpDownRepeatMinutes.Value;
                }
                else
                {
                    mt.DurationMinutes = 0;
                    mt.IntervalMinutes = 0;
                }

                return mt;
            }

            else
            {
                var weeks = (WhichWeek) 0;
                var days = (DaysOfTheWeek) 0;

                // Week index to value: First at index 0 gives 1 and Last at index 4 gives 5;
                // ShowMonthlyDowTrigger subtracts 1 again.
                weeks = (WhichWeek) (cmbWeek.SelectedIndex + 1);

                // cmbDays lists Monday to Sunday, so index 0 maps to Monday and index 6 to Sunday;
                // exactly one day flag is set.
                if (cmbDays.SelectedIndex == 0)
                    days = DaysOfTheWeek.Monday;
                if (cmbDays.SelectedIndex == 1)
                    days = DaysOfTheWeek.Tuesday;
                if (cmbDays.SelectedIndex == 2)
                    days = DaysOfTheWeek.Wednesday;
                if (cmbDays.SelectedIndex == 3)
                    days = DaysOfTheWeek.Thursday;
                if (cmbDays.SelectedIndex == 4)
                    days = DaysOfTheWeek.Friday;
                if (cmbDays.SelectedIndex == 5)
                    days = DaysOfTheWeek.Saturday;
                if (cmbDays.SelectedIndex == 6)
                    days = DaysOfTheWeek.Sunday;

                var mt = new MonthlyDOWTrigger((short) dateTimePickerStartTime.Value.Hour, (short) dateTimePickerStartTime.Value.Minute,
                    days, weeks, months);

                if (chkRepeat.Checked)
                {
                    mt.DurationMinutes = (int) numericUpDownRepeatDuration.Value;
                    mt.IntervalMinutes = (int) numericUpDownRepeatMinutes.Value;
                }
                else
                {
                    mt.DurationMinutes = 0;
                    mt.IntervalMinutes = 0;
                }

                return mt;
            }
        }

        /// <summary>
        /// Builds a single run from two pickers.
        /// </summary>
        private Trigger AddRunOnceTrigger()
        {
            // Date comes from the once picker and time from the start-time picker, so a chosen
            // date with a start time of 09:15 gives that date at 09:15.
            DateTime runOnceDateTime = new DateTime(
                dateTimePickerOnce.Value.Year,
                dateTimePickerOnce.Value.Month,
                dateTimePickerOnce.Value.Day,
                dateTimePickerStartTime.Value.Hour,
                dateTimePickerStartTime.Value.Minute,
                dateTimePickerStartTime.Value.Second);

            var t = new RunOnceTrigger(runOnceDateTime);

            if (chkRepeat.Checked)
            {
                t.DurationMinutes = (int) numericUpDownRepeatDuration.Value;
                t.IntervalMinutes = (int) numericUpDownRepeatMinutes.Value;
            }
            else
            {
                t.DurationMinutes = 0;
                t.IntervalMinutes = 0;
            }

            return t;
        }

        /// <summary>
        /// Selecting the index raises SelectedIndexChanged only; ShowSchedule calls HideShowGroups
        /// afterwards.
        /// </summary>
        private void ShowImmidiateTrigger()
        {
            cmbScheduleTask.SelectedIndex = (int) TaskScheduleType.Immediate;
        }

        private void ShowDailyTrigger(DailyTrigger trigger)
        {
            cmbScheduleTask.SelectedIndex = (int) TaskScheduleType.Daily;
            numericUpDownDaily.Value = trigger.DaysIntervalData;

            // The time picker's minimum date is 1900-01-01, so the stored hour and minute are
            // placed on that date; only the time part is shown.
            var dt = new DateTime(1900, 1, 1, trigger.StartHourData, trigger.StartMinuteData, 0);

            dateTimePickerStartTime.Value = dt;

            // A non-zero duration means repeat was on when saved, since the Add methods store 0
            // for both values when it is off.
            if (trigger.DurationMinutesData != 0)
            {
                chkRepeat.Checked = true;
                numericUpDownRepeatDuration.Value = trigger.DurationMinutesData;
                numericUpDownRepeatMinutes.Value = trigger.IntervalMinutesData;
            }
        }

        private void ShowWeeklyTrigger(WeeklyTrigger trigger)
        {
            cmbScheduleTask.SelectedIndex = (int) TaskScheduleType.Weekly;
            numericUpDownWeekly.Value = trigger.WeeksIntervalData;

            var dt = new DateTime(1900, 1, 1, trigger.StartHourData, trigger.StartMinuteData, 0);

            dateTimePickerStartTime.Value = dt;


            // Each weekday flag in the stored set ticks its box; boxes are only ticked here, and
            // ShowSchedule clears them beforehand.
            if ((trigger.WeekDaysData & DaysOfTheWeek.Monday) == DaysOfTheWeek.Monday)
            {
                chkMonday.Checked = true;
            }

            if ((trigger.WeekDaysData & DaysOfTheWeek.Tuesday) == DaysOfTheWeek.Tuesday)
            {
                chkTuesday.Checked = true;
            }

            if ((trigger.WeekDaysData & DaysOfTheWeek.Wednesday) == DaysOfTheWeek.Wednesday)
            {
                chkWednesday.Checked = true;
            }

            if ((trigger.WeekDaysData & DaysOfTheWeek.Thursday) == DaysOfTheWeek.Thursday)
            {
                chkThursday.Checked = true;
            }

            if ((trigger.WeekDaysData & DaysOfTheWeek.Friday) == DaysOfTheWeek.Friday)
            {
                chkFriday.Checked = true;
            }

            if ((trigger.WeekDaysData & DaysOfTheWeek.Saturday) == DaysOfTheWeek.Saturday)
            {
                chkSaturday.Checked = true;
            }

            if ((trigger.WeekDaysData & DaysOfTheWeek.Sunday) == DaysOfTheWeek.Sunday)
            {
                chkSunday.Checked = true;
            }

            if (trigger.DurationMinutesData != 0)
            {
                chkRepeat.Checked = true;
                numericUpDownRepeatDuration.Value = trigger.DurationMinutesData;
                numericUpDownRepeatMinutes.Value = trigger.IntervalMinutesData;
            }
        }

        private void ShowMonthlyTrigger(MonthlyTrigger mTrigger)
        {
            cmbScheduleTask.SelectedIndex = (int) TaskScheduleType.Monthly;
            // This trigger type comes from the "Day" mode, so that mode is selected to match.
            radioButtonDay.Checked = true;
            // Only the first stored day is shown, matching the single-day array AddMonthlyTrigger
            // writes.
            numericUpDownMonthlyDays.Value = mTrigger.DaysData[0];

            var dt = new DateTime(1900, 1, 1, mTrigger.StartHourData, mTrigger.StartMinuteData, 0);

            dateTimePickerStartTime.Value = dt;


            // Each month flag present ticks its box, reversing the OR in AddMonthlyTrigger.
            if ((mTrigger.MonthsData & MonthsOfTheYear.January) == MonthsOfTheYear.January)
                chkJanuary.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.February) == MonthsOfTheYear.February)
                chkFebuary.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.March) == MonthsOfTheYear.March)
                chkMarch.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.April) == MonthsOfTheYear.April)
                chkApril.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.May) == MonthsOfTheYear.May)
                chkMay.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.June) == MonthsOfTheYear.June)
                chkJune.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.July) == MonthsOfTheYear.July)
                chkJuly.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.August) == MonthsOfTheYear.August)
                chkAugust.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.September) == MonthsOfTheYear.September)
                chkSeptember.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.October) == MonthsOfTheYear.October)
                chkOctober.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.November) == MonthsOfTheYear.November)
                chkNovember.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.December) == MonthsOfTheYear.December)
                chkDecember.Checked = true;


            if (mTrigger.DurationMinutesData != 0)
            {
                chkRepeat.Checked = true;
                numericUpDownRepeatDuration.Value = mTrigger.DurationMinutesData;
                numericUpDownRepeatMinutes.Value = mTrigger.IntervalMinutesData;
            }
        }

        private void ShowMonthlyDowTrigger(MonthlyDOWTrigger mTrigger)
        {
            cmbScheduleTask.SelectedIndex = (int) TaskScheduleType.Monthly;

            // Setting this raises radioButtonThe_CheckedChanged, which enables the week and
            // weekday combos.
            radioButtonThe.Checked = true;

            // Reverses the +1 in AddMonthlyTrigger, so a stored 1 selects First at index 0.
            cmbWeek.SelectedIndex = mTrigger.WhichWeeksData - 1;

            var dt = new DateTime(1900, 1, 1, mTrigger.StartHourData, mTrigger.StartMinuteData, 0);

            dateTimePickerStartTime.Value = dt;

            // Compares whole values because AddMonthlyTrigger stores exactly one weekday; a value
            // matching none of them leaves cmbDays unchanged.
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Monday) cmbDays.SelectedIndex = 0;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Tuesday) cmbDays.SelectedIndex = 1;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Wednesday) cmbDays.SelectedIndex = 2;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Thursday) cmbDays.SelectedIndex = 3;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Friday) cmbDays.SelectedIndex = 4;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Saturday) cmbDays.SelectedIndex = 5;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Sunday) cmbDays.SelectedIndex = 6;

            if ((mTrigger.MonthsData & MonthsOfTheYear.January) == MonthsOfTheYear.January)
                chkJanuary.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.February) == MonthsOfTheYear.February)
                chkFebuary.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.March) == MonthsOfTheYear.March)
                chkMarch.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.April) == MonthsOfTheYear.April)
                chkApril.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.May) == MonthsOfTheYear.May)
                chkMay.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.June) == MonthsOfTheYear.June)
                chkJune.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.July) == MonthsOfTheYear.July)
                chkJuly.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.August) == MonthsOfTheYear.August)
                chkAugust.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.September) == MonthsOfTheYear.September)
                chkSeptember.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.October) == MonthsOfTheYear.October)
                chkOctober.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.November) == MonthsOfTheYear.November)
                chkNovember.Checked = true;

            if ((mTrigger.MonthsData & MonthsOfTheYear.December) == MonthsOfTheYear.December)
                chkDecember.Checked = true;


            if (mTrigger.DurationMinutesData != 0)
            {
                chkRepeat.Checked = true;
                numericUpDownRepeatDuration.Value = mTrigger.DurationMinutesData;
                numericUpDownRepeatMinutes.Value = mTrigger.IntervalMinutesData;
            }
        }

        private void ShowOnceTrigger(RunOnceTrigger oTrigger)
        {
            cmbScheduleTask.SelectedIndex = (int) TaskScheduleType.Once;

            // Only the hour and minute go to the time picker; the date part goes to the once
            // picker below.
            var dt = new DateTime(1900, 1, 1, oTrigger.StartHourData, oTrigger.StartMinuteData, 0);
            dateTimePickerStartTime.Value = dt;
            dateTimePickerOnce.Value = oTrigger.RunDateTimeData;

            if (oTrigger.DurationMinutesData != 0)
            {
                chkRepeat.Checked = true;
                numericUpDownRepeatDuration.Value = oTrigger.DurationMinutesData;
                numericUpDownRepeatMinutes.Value = oTrigger.IntervalMinutesData;
            }
        }

        /// <summary>
        /// Copies the routine's active flag and trigger into the controls, picks the Show method
        /// that matches the trigger's runtime type, then shows the matching group.
        /// </summary>
        private void ShowSchedule()
        {
            try
            {
                // Setting Checked raises chkActive_CheckedChanged_1, which writes the same value
                // back to ScheduleMaster.Active.
                chkActive.Checked = _postingRoutine.ScheduleMaster.Active;

                // The Show methods below only tick boxes, so those of a routine shown earlier are
                // cleared first.
                chkMonday.Checked = chkTuesday.Checked = chkWednesday.Checked = chkThursday.Checked = chkFriday.Checked = chkSaturday.Checked = chkSunday.Checked = false;
                chkJanuary.Checked = chkFebuary.Checked = chkMarch.Checked = chkApril.Checked = chkMay.Checked = chkJune.Checked = false;
                chkJuly.Checked = chkAugust.Checked = chkSeptember.Checked = chkOctober.Checked = chkNovember.Checked = chkDecember.Checked = false;
                chkRepeat.Checked = false;

                // The trigger's type is tested against each kind in turn and the matching Show
                // method runs; a trigger of none of these types leaves the schedule type
                // unchanged.
                if (_postingRoutine.ScheduleMaster.Trigger is ImmediateTrigger)
                {
                    ShowImmidiateTrigger();
                }

                if (_postingRoutine.ScheduleMaster.Trigger is DailyTrigger)
                {
                    ShowDailyTrigger((DailyTrigger) _postingRoutine.ScheduleMaster.Trigger);
                }

                if (_postingRoutine.ScheduleMaster.Trigger is WeeklyTrigger)
                {
                    ShowWeeklyTrigger((WeeklyTrigger) _postingRoutine.ScheduleMaster.Trigger);
                }

                if (_postingRoutine.ScheduleMaster.Trigger is MonthlyTrigger)
                {
                    ShowMonthlyTrigger((MonthlyTrigger) _postingRoutine.ScheduleMaster.Trigger);
                }

                if (_postingRoutine.ScheduleMaster.Trigger is MonthlyDOWTrigger)
                {
                    ShowMonthlyDowTrigger((MonthlyDOWTrigger) _postingRoutine.ScheduleMaster.Trigger);
                }

                if (_postingRoutine.ScheduleMaster.Trigger is RunOnceTrigger)
                {
                    ShowOnceTrigger((RunOnceTrigger) _postingRoutine.ScheduleMaster.Trigger);
                }

                // The Show methods set SelectedIndex from code, which does not raise
                // SelectionChangeCommitted, so the groups are updated here.
                HideShowGroups();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a trigger from the schedule controls, sets the next run time for every type
        /// except Immediate, and stores the trigger on the routine's ScheduleMaster.
        /// </summary>
        private void SaveSchedule()
        {
            Trigger trigger = null;

            // Only indexes 0 to 4 build a trigger; any other index leaves trigger null and the
            // routine's stored trigger unchanged.
            switch (cmbScheduleTask.SelectedIndex)
            {
                case (int)TaskScheduleType.Immediate:
                    trigger = AddImmediateTrigger();
                    break;
                case (int) TaskScheduleType.Daily:
                    trigger = AddDailyTrigger();
                    break;
                case (int) TaskScheduleType.Weekly:
                    trigger = AddWeeklyTrigger();
                    break;
                case (int) TaskScheduleType.Monthly:
                    trigger = AddMonthlyTrigger();
                    break;
                case (int) TaskScheduleType.Once:
                    trigger = AddRunOnceTrigger();
                    break;
            }

            if (trigger != null)
            {
                // An Immediate trigger gets no next run time; NextRunDateTime keeps its previous
                // value.
                if (trigger is ImmediateTrigger)
                {
                    
                }
                else
                {
                    var gndt = new GetNextDateTime(trigger, true);

                    // The next run time is worked out from today's date at the chosen start time,
                    // for example today at 06:00 when the picker shows 06:00.
                    _postingRoutine.ScheduleMaster.NextRunDateTime =
                        gndt.CalculateNextRunTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                            dateTimePickerStartTime.Value.Hour, dateTimePickerStartTime.Value.Minute, 0));
                }

                _postingRoutine.ScheduleMaster.Trigger = trigger;
            }
        }

        /// <summary>
        /// Raised only by a user choice, so the groups and window height follow the new schedule
        /// type.
        /// </summary>
        private void cmbScheduleTask_SelectionChangeCommitted(object sender, EventArgs e)
        {
            HideShowGroups();

            ResizeWindow();
        }

        /// <summary>
        /// Also raised when code sets SelectedIndex, so the monthly input enabling is refreshed on
        /// every change of index.
        /// </summary>
        private void cmbScheduleTask_SelectedIndexChanged(object sender, EventArgs e)
        {
            MonthlyChangeMode();
        }

        /// <summary>
        /// Asks for confirmation, refuses when any SmartPost_Batch row refers to this routine,
        /// otherwise removes it from the caller's list, deletes it and clears the form.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("Are you sure you want to delete this record?", "SmartPost",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            switch (dr)
            {
                case DialogResult.Yes:

                    if (_postingRoutine != null)
                    {
                        var dt = new DataTable();
                        // Apostrophes in the id are doubled so the id stays inside the quoted SQL
                        // literal; a null id is queried as an empty string.
                        dt = GPQueryHelper.ExecuteSqlDataTable(string.Format("Select * from {0}.dbo.SmartPost_Batch where PostingRoutineId = '{1}' ", GPQueryHelper.DynamicsDbName, (_postingRoutine.Id ?? string.Empty).Replace("'", "''")), GPQueryHelper.DynamicsDbName);

                        if (dt != null)
                        {
                            // Any row for this routine stops the delete, and the form keeps the
                            // routine.
                            if (dt.Rows.Count > 0)
                            {
                                MessageBox.Show("This posting routine is currently posting a batch and cannot be deleted at this time.", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Warning);                            
                                return;
                            }
                        }

                        // Removed from the caller's list before the stored routine is deleted.
                        if (_postingRoutines != null)
                            _postingRoutines.Remove(_postingRoutine);

                        _postingRoutine.Delete();
                    }

                    break;
                case DialogResult.No:
                    // After declining, focus goes back to the id box only when it is empty.
                    if (txtId.Text == string.Empty)
                    {
                        txtId.Focus();
                    }
                    return;
            }


            // Reached after a Yes, whether or not a routine was loaded.
            Clear();
        }


        /// <summary>
        /// Two heights: 282 for Immediate, which shows no schedule panel, and 580 for every other
        /// type so the panel below the fields fits.
        /// </summary>
        private void ResizeWindow()
        {
            switch (cmbScheduleTask.SelectedIndex)
            {
                case (int) TaskScheduleType.Immediate:
                    Height = 282;
                    Refresh();
                    break;
                case (int) TaskScheduleType.Weekly:
                case (int) TaskScheduleType.Daily:
                case (int) TaskScheduleType.Monthly:
                case (int) TaskScheduleType.Once:
                case (int) TaskScheduleType.AtSystemStartup:
                case (int) TaskScheduleType.AtLogon:
                case (int) TaskScheduleType.WhenIdle:
                    Height = 580;
                    Refresh();
                    break;
            }
        }


        /// <summary>
        /// Opens a lookup of all routine ids; the chosen id is written into the hidden
        /// txtTempControl, whose TextChanged handler loads it.
        /// </summary>
        private void btnRoutineLookup_Click(object sender, EventArgs e)
        {
            // Column 0 of the chosen row is written into txtTempControl.
            var returnOptions = new List<ReturnToTextBoxOption>
            {
                new ReturnToTextBoxOption(txtTempControl, 0)
            };

            var columnOptions = new List<ColumnOption>
            {
                new ColumnOption("Routine", "Routine", true, 70)
            };

            string sql = "Select PostingRoutineId from SmartPost_PostingRoutine";
            sql += " order by PostingRoutineId";


            // The ids are read in ascending order for the lookup list.
            IList routineList = EntityBase.ReturnSQLResults(sql);

            var options = new DataTableLookupOption(routineList, "Routine Lookup", "Routines", returnOptions,
                columnOptions);

            var lkup = new FormLookup(options);
            
            // Shown modally, so any selection has already been written and loaded before the
            // dialog is disposed.
            lkup.ShowDialog();
            lkup.Dispose();

            // With no id chosen, focus goes back to the id box.
            if (string.IsNullOrEmpty(txtId.Text))
                txtId.Focus();
        }

        /// <summary>
        /// Loads the routine picked in the lookup. Clear empties this box, so picking the same id
        /// again still changes its text and raises this event.
        /// </summary>
        private void txtTempControl_TextChanged(object sender, EventArgs e)
        {
            // Clear setting the text to empty also raises this event; nothing is loaded then.
            if (txtTempControl.Text == string.Empty) return;

            // The id is copied into txtId first because DisplayExisting reads the id from there.
            txtId.Text = txtTempControl.Text;

            DisplayExisting();
        }

        /// <summary>
        /// Resets every input, starts a new blank routine bound to the form, and sizes the window
        /// for Immediate.
        /// </summary>
        private void Clear()
        {
            txtId.Text = string.Empty;
            // Emptied so that a later lookup of any id changes its text and raises TextChanged.
            txtTempControl.Text = string.Empty;
            txtEmail.Text = string.Empty;
            txtBatchNumber.Text = string.Empty;

            cmbSeries.SelectedIndex = -1;

            // The data source is removed first, because Items cannot be cleared while the combo is
            // bound.
            cmbBatchSource.DataSource = null;

            cmbBatchSource.Items.Clear();

            cmbBatchSource.SelectedIndex = -1;

            // Changing the index from code does not raise SelectionChangeCommitted, so
            // HideShowGroups is called next.
            cmbScheduleTask.SelectedIndex = (int) TaskScheduleType.Immediate;

            HideShowGroups();

            cmbOperator.SelectedIndex = -1;

            // Replaces the previous routine; the series, operator and active handlers write to
            // this new object from now on.
            _postingRoutine = new PostingRoutine();

            postingRoutineSource.DataSource = _postingRoutine;

            // The new routine's empty schedule is shown, so no day, month, repeat or active box of
            // the previous routine stays ticked.
            ShowSchedule();

            // Unlocks the id that DisplayExisting disabled, so a new id can be typed.
            txtId.Enabled = true;

            txtId.Focus();

            ResizeWindow();
            txtId.Focus();
        }

        /// <summary>
        /// Blocks symbols, spaces, apostrophes and punctuation other than underscore and hyphen.
        /// For example "AR-DAILY_1" can be typed, while the dot in "A.B" is refused; letters are
        /// upper-cased by the box's CharacterCasing.
        /// </summary>
        private void txtId_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Char.IsSymbol(e.KeyChar) || e.KeyChar == ' ' || e.KeyChar == '\'')
            {
                e.Handled = true;
            }
            else
            if (Char.IsPunctuation(e.KeyChar) && e.KeyChar != '_' && e.KeyChar != '-')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Resets the form to a new blank routine.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            Clear();
        }

        private void FormPostingRoutine_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Registered companies are synced on the routine before the company dialog opens with it.
        /// </summary>
        private void btnCompanies_Click(object sender, EventArgs e)
        {
            _postingRoutine.SyncRegisterCompanies();

            var fc = new FormGpCompanies(_postingRoutine);
            
            fc.ShowDialog();
            fc.Dispose();
        }

       /// <summary>
       /// Checks the schedule controls for the selected type, shows a warning and returns false on
       /// the first problem found, or returns true.
       /// </summary>
       private bool Validate()
        {
            // With repeat on, the interval must be smaller than the duration: 15 every 60 passes,
            // 30 every 30 fails.
            if (numericUpDownRepeatMinutes.Value >= numericUpDownRepeatDuration.Value && chkRepeat.Checked)
            {
                MessageBox.Show("The repeating interval must be smaller than the duration.", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            switch (cmbScheduleTask.SelectedIndex)
            {
                case (int)TaskScheduleType.Daily:

                    break;
                case (int)TaskScheduleType.Weekly:
                    
                    //  Is at least one day selected?
                    if (chkMonday.Checked == false && chkTuesday.Checked == false && chkWednesday.Checked == false &&
                        chkThursday.Checked == false && chkFriday.Checked == false &&
                        chkSaturday.Checked == false && chkSunday.Checked == false)
                    {
                        MessageBox.Show("You must select at least one day.", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    
                    break;
                case (int)TaskScheduleType.Monthly:
                    
                    // is at least one month selected?
                    if (!chkJanuary.Checked && !chkFebuary.Checked && !chkMarch.Checked && !chkApril.Checked &&
                        !chkMay.Checked && !chkJune.Checked && !chkJuly.Checked &&
                        !chkAugust.Checked && !chkSeptember.Checked && !chkOctober.Checked &&
                        !chkNovember.Checked && !chkDecember.Checked)
                    {
                        MessageBox.Show("You must select at least one month", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    // day selected
                    if (radioButtonThe.Checked)
                    {
                        // Both combos must have a selection in the "The" mode; InitializeUi and
                        // ShowMonthlyDowTrigger set them.
                        if (cmbDays.SelectedIndex == -1 || cmbWeek.SelectedIndex == -1)
                        {
                            MessageBox.Show("Please select a day for the monthly schedule.", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }

                    break;

                case (int)TaskScheduleType.Once:
                    
                    // Date in the future
                    var selectedDate = new DateTime(
                                                dateTimePickerOnce.Value.Year,
                                                dateTimePickerOnce.Value.Month,
                                                dateTimePickerOnce.Value.Day,
                                                dateTimePickerStartTime.Value.Hour,
                                                dateTimePickerStartTime.Value.Minute,
                                                dateTimePickerStartTime.Value.Second);

                    // A moment equal to or before now is refused.
                    if (selectedDate <= DateTime.Now)
                    {
                        MessageBox.Show("Please select a future date.", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    break;
                
                case (int)TaskScheduleType.AtSystemStartup:

                    break;
                
                case (int)TaskScheduleType.AtLogon:
                  
                    break;

                case (int)TaskScheduleType.WhenIdle:

                    break;
            }

            return true;
        }

        /// <summary>
        /// Switches between the two monthly input modes when the user changes the radio button.
        /// </summary>
        private void radioButtonThe_CheckedChanged(object sender, EventArgs e)
        {
            MonthlyChangeMode();
        }

        private void chkActive_CheckedChanged_1(object sender, EventArgs e)
        {
            // Written straight to the schedule, so the active flag changes even if the routine is
            // not saved afterwards.
            _postingRoutine.ScheduleMaster.Active = chkActive.Checked;
        }

        private void numericUpDownMaxPostTime_Leave(object sender, EventArgs e)
        {
            // MaxPostTime is read from the control's value when focus leaves it. Reading Value
            // validates the typed text first, so the stored value stays within 0–1440 minutes.
            _postingRoutine.MaxPostTime =
                System.Convert.ToInt32(numericUpDownMaxPostTime.Value);
        }
    }
}
