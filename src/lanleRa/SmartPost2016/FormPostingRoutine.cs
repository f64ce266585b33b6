/*
 * Edits one posting routine at a time. The user types or looks up a routine id, and the form loads
 * the stored routine or starts a new one with that id. The series, batch source, operator, Active
 * box and schedule controls are copied into the routine by hand. Text fields and the maximum
 * posting time are bound through postingRoutineSource. On save, SaveSchedule turns the chosen
 * schedule type and its controls into a trigger and a next run time, and ShowSchedule does the
 * reverse when a routine is loaded. Many handlers read _postingRoutine, so DisplayExisting or
 * Clear must have set it first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using lanleRa.SmartPost2016.TaskScheduler;
using Microsoft.Dexterity.Shell;

namespace lanleRa.SmartPost2016
{
    public partial class FormPostingRoutine : DexUIForm
    {
        /// <summary>
        /// Series-specific setup. SetupBatchSources replaces it with a new Sales, Financial,
        /// Inventory or Purchase setup whose table fills the batch source combo. Choosing a batch
        /// source replaces it again with the result of GetByBatchSource, which is also given to the
        /// routine.
        /// </summary>
        private PostingSetupBase _postSetup;
        /// <summary>
        /// The routine being edited and the data source of postingRoutineSource. DisplayExisting
        /// swaps in a stored or new routine and Clear a blank one; until one of them runs it is
        /// null, so the handlers that read it depend on that order.
        /// </summary>
        private PostingRoutine _postingRoutine;
        /// <summary>
        /// Optional list shared with the caller. It is null with the parameterless constructor,
        /// which is why save and delete test it before adding or removing.
        /// </summary>
        public IList<PostingRoutine> _postingRoutines;

        #region Constructors
        /// <summary>
        /// Leaves _postingRoutines null, so saves and deletes touch only the stored routine.
        /// </summary>
        public FormPostingRoutine()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the caller's list by reference, so the adds and removes made on save and delete
        /// are seen by the caller.
        /// </summary>
        public FormPostingRoutine(IList<PostingRoutine> postingRoutines)
        {
            InitializeComponent();
            _postingRoutines = postingRoutines;
        }

        #endregion
        private void FormPostingRoutine_Load(object sender, EventArgs e)
        {
            // InitializeUi must run first because ResizeWindow reads the schedule index it
            // selects; with Immediate the window gets the short height.
            InitializeUi();

            RoutineHelper.CentreWindowsForm(this);
            ResizeWindow();
        }

        private void InitializeUi()
        {
            // Items are the enum's names. This lets the series handler parse SelectedItem back
            // with Enum.Parse, and lets DisplayExisting select by Series.ToString().
            cmbSeries.DataSource = Enum.GetNames(typeof(PostingRoutine.BatchSeries));
            // No series shows as chosen until the user picks one or a routine is loaded.
            cmbSeries.SelectedIndex = -1;

            // Operators appear by description. The commit handler maps a description back to the
            // operator value, and DisplayExisting maps the other way.
            cmbOperator.DataSource = PostingRoutine.GetOperatorDescriptions();
            cmbOperator.SelectedIndex = -1;

            // Setting the index in code raises SelectedIndexChanged, which runs MonthlyChangeMode,
            // but not SelectionChangeCommitted. The groups are therefore hidden and shown by the
            // direct call below.
            cmbScheduleTask.SelectedIndex = (int)TaskScheduleType.Immediate;
            // Preselects Monday and First for the monthly 'The' option; Validate rejects that
            // option when either combo has no selection.
            cmbDays.SelectedIndex = 0;
            cmbWeek.SelectedIndex = 0;
            HideShowGroups();
        }

        private void cmbSeries_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only for user choices; the guard skips the case of no
            // selected item.
            if (cmbSeries.SelectedIndex == -1) return;

            // The item text is an enum name, so Parse turns it back into the series value.
            PostingRoutine.BatchSeries series = (PostingRoutine.BatchSeries)Enum.Parse(typeof(PostingRoutine.BatchSeries), cmbSeries.SelectedItem.ToString());
            _postingRoutine.Series = series;

            // The previous batch source setup belongs to the old series. It is dropped until a
            // batch source of the new series is chosen.
            _postingRoutine.PostingSetupBase = null;

            // Refills the batch source combo for the new series, with nothing selected.
            SetupBatchSources(series);
        }

        /// <summary>
        /// Builds a new setup object for the series and binds its batch source table to
        /// cmbBatchSource, with the BatchSource column as value and DisplayName as text. A series
        /// outside the four handled leaves the table null, so the combo and _postSetup stay as they
        /// were.
        /// </summary>
        private void SetupBatchSources(PostingRoutine.BatchSeries series)
        {
            DataTable batchSourceTable = null;

            if (series == PostingRoutine.BatchSeries.Sales)
            {
                _postSetup = new SalesPosting();
                batchSourceTable = _postSetup.BuildBatchSourceTable();
            }
            if (series == PostingRoutine.BatchSeries.Financial)
            {
                _postSetup = new FinancialPosting();
                batchSourceTable = _postSetup.BuildBatchSourceTable();
            }

            if (series == PostingRoutine.BatchSeries.Inventory)
            {
                _postSetup = new InventoryPosting();
                batchSourceTable = _postSetup.BuildBatchSourceTable();
            }

            if (series == PostingRoutine.BatchSeries.Purchasing)
            {
                _postSetup = new PurchasePosting();
                batchSourceTable = _postSetup.BuildBatchSourceTable();
            }

            if (batchSourceTable != null)
            {
                cmbBatchSource.DataSource = batchSourceTable;
                cmbBatchSource.ValueMember = "BatchSource";
                cmbBatchSource.DisplayMember = "DisplayName";
                // Binding a table selects its first row, so the selection is reset to nothing. The
                // user must then commit a choice, which is what sets the routine's setup.
                cmbBatchSource.SelectedIndex = -1;
            }
        }

        private void cmbBatchSource_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cmbBatchSource.SelectedIndex == -1) return;
            
            // The selected value is the BatchSource column of the chosen row. GetByBatchSource
            // gets it along with the setup built for the current series, and the result becomes
            // both the form's and the routine's setup.
            _postSetup = PostingSetupBase.GetByBatchSource(_postSetup, cmbBatchSource.SelectedValue.ToString());
            _postingRoutine.PostingSetupBase = _postSetup;
        }

        private void cmbOperator_SelectionChangeCommitted_1(object sender, EventArgs e)
        {
            if (cmbOperator.SelectedIndex == -1) return;

            // Maps the chosen description back to the operator value stored on the routine.
            _postingRoutine.Operator = PostingRoutine.GetOperatorFromDescription(cmbOperator.SelectedItem.ToString());
        }

        /// <summary>
        /// Runs when focus leaves the id box. Moving to Lookup, Clear or Delete skips the empty-id
        /// check, so those buttons still work with an empty box. Any other move with an empty id
        /// shows a message and pulls focus back. A non-empty id loads the stored routine or starts
        /// a new one.
        /// </summary>
        private void txtId_Leave(object sender, EventArgs e)
        {
            // The inner if is the body of this one, so the empty-id message appears only when
            // focus goes somewhere other than the three buttons.
            if (ActiveControl != btnRoutineLookup && ActiveControl != btnClear && ActiveControl != btnDelete)
            if (!CheckRoutineId())
            {
                txtId.Focus();
                return;
            }

            // Reached with an empty id only when focus went to one of the three buttons; nothing
            // is loaded then.
            if (txtId.Text == string.Empty) return;


            DisplayExisting();
        }

        /// <summary>
        /// Returns false and tells the user when the id box is empty; any other text passes.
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

        /// <summary>
        /// Checks the routine's required fields, then the schedule controls. It then builds the
        /// trigger, saves, records the routine in the shared list and clears the form for the next
        /// entry.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (!_postingRoutine.Required())
            {
                MessageBox.Show("Please enter all required fields before saving.", "SmartPost");
                return;
            }

            // This is the form's own private Validate below, which checks the schedule controls.
            if (!Validate())
            {
                MessageBox.Show("Please enter all required fields before saving.");
                return;
               
            }

            // Any exception from building the schedule, saving or clearing lands in the catch
            // below. The catch shows the schedule-range message and returns before the refocus, so
            // the entries can be changed and saved again.
            try
            {
                SaveSchedule();
                _postingRoutine.Save();
                // The list passed to the constructor is kept in step with what was saved; a routine
                // already listed is not added again.
                if (_postingRoutines != null && !_postingRoutines.Contains(this._postingRoutine))
                    _postingRoutines.Add(this._postingRoutine);
                Clear();
            }
            catch (Exception)
            {
                MessageBox.Show("An invalid schedule range has been selected. Please rectify before saving.", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            txtId.Focus();
            
            
        }

        /// <summary>
        /// Loads the routine named in txtId, or starts a new one with that id when none is stored,
        /// and fills the unbound controls from it. The binding switches to the routine last, so the
        /// bound text fields and maximum posting time show its values. The id box is then disabled
        /// so the key cannot change while editing; Clear enables it again.
        /// </summary>
        private void DisplayExisting()
        {
            _postingRoutine = EntityBase.Get<PostingRoutine>(txtId.Text);

            if (_postingRoutine == null)
            {
                // New routine: only the id is set, and the series, batch source, operator and
                // schedule controls keep what they show.
                _postingRoutine = new PostingRoutine { Id = txtId.Text};
            }
            else
            {
                // Selecting in code does not raise SelectionChangeCommitted. The routine's setup
                // is therefore not cleared, and the batch source list is built by the direct call
                // below.
                cmbSeries.SelectedItem = _postingRoutine.Series.ToString();
                SetupBatchSources(_postingRoutine.Series);
                // The combo's values are the BatchSource column, so each setup type's BatchSource
                // is turned to text to find its row. A type not tested here leaves the combo with
                // no selection.
                if (_postingRoutine.PostingSetupBase is SalesPosting)
                {
                    SalesPosting sa = _postingRoutine.PostingSetupBase as SalesPosting;
                    cmbBatchSource.SelectedValue = sa.BatchSource.ToString();
                }
                if (_postingRoutine.PostingSetupBase is InventoryPosting)
                {
                    InventoryPosting sa = _postingRoutine.PostingSetupBase as InventoryPosting;
                    cmbBatchSource.SelectedValue = sa.BatchSource.ToString();
                }
                if (_postingRoutine.PostingSetupBase is PurchasePosting)
                {
                    PurchasePosting sa = _postingRoutine.PostingSetupBase as PurchasePosting;
                    cmbBatchSource.SelectedValue = sa.BatchSource.ToString();
                }
                if (_postingRoutine.PostingSetupBase is FinancialPosting)
                {
                    FinancialPosting sa = _postingRoutine.PostingSetupBase as FinancialPosting;
                    cmbBatchSource.SelectedValue = sa.BatchSource.ToString();
                }
                cmbOperator.SelectedItem = PostingRoutine.GetOperatorDescriptionFromEnum(_postingRoutine.Operator);

                // ShowSchedule sets the schedule combo in code, which does not resize the window,
                // so ResizeWindow follows.
                ShowSchedule();
                ResizeWindow();

            }
            postingRoutineSource.DataSource = _postingRoutine;

            txtId.Enabled = false;

        }

        /// <summary>
        /// Shows the schedule group that matches the schedule combo and hides the others inside
        /// panel1. Immediate hides the whole panel instead, leaving the groups' visibility as it
        /// was. panel1 is made visible first so that every other choice shows it.
        /// </summary>
        private void HideShowGroups()
        {
            panel1.Visible = true;
            switch (cmbScheduleTask.SelectedIndex)
            {
                case (int)TaskScheduleType.Immediate: panel1.Visible = false;
                        break;
                case (int)TaskScheduleType.Daily:   groupDaily.Visible = true;
                                                    groupWeekly.Visible = false;
                                                    groupMonthly.Visible = false;
                                                    groupOnce.Visible = false;
                                                    // groupIdle lies inside groupWeekly at its top-left
                                                    // corner with the same size. It is hidden whenever
                                                    // the weekly group shows, or it would lie over the
                                                    // weekly controls.
                                                    groupIdle.Visible = false;
                                                    groupBoxRepeat.Visible = true;
                                                    break;
                case (int)TaskScheduleType.Weekly:  groupDaily.Visible = false;
                                                    groupWeekly.Visible = true;
                                                    groupMonthly.Visible = false;
                                                    groupOnce.Visible = false;
                                                    groupIdle.Visible = false;
                                                    groupBoxRepeat.Visible = true;
                                                    break;
                case (int)TaskScheduleType.Monthly: groupDaily.Visible = false;
                                                    groupWeekly.Visible = false;
                                                    groupMonthly.Visible = true;
                                                    groupOnce.Visible = false;
                                                    groupIdle.Visible = false;
                                                    // Keeps an existing 'The' choice and otherwise falls
                                                    // back to 'Day', so one monthly mode is selected.
                                                    if (!this.radioButtonThe.Checked)
                                                        radioButtonDay.Checked = true;
                                                    groupBoxRepeat.Visible = true; 
                                                    break;
                case (int)TaskScheduleType.Once:    groupDaily.Visible = false;
                                                    groupWeekly.Visible = false;
                                                    groupMonthly.Visible = false;
                                                    groupOnce.Visible = true;
                                                    groupIdle.Visible = false;
                                                    // The repeat group is shown for daily, weekly and
                                                    // monthly schedules only.
                                                    groupBoxRepeat.Visible = false;
                                                    break;
                case (int)TaskScheduleType.AtSystemStartup:
                                                    groupDaily.Visible = false;
                                                    groupWeekly.Visible = false;
                                                    groupMonthly.Visible = false;
                                                    groupOnce.Visible = false;
                                                    groupIdle.Visible = false;
                                                    groupBoxRepeat.Visible = false;
                                                    break;
                case (int)TaskScheduleType.AtLogon: groupDaily.Visible = false;
                                                    groupWeekly.Visible = false;
                                                    groupMonthly.Visible = false;
                                                    groupOnce.Visible = false;
                                                    groupIdle.Visible = false;
                                                    groupBoxRepeat.Visible = false;
                                                    break;
                case (int)TaskScheduleType.WhenIdle:groupDaily.Visible = false;
                                                    groupWeekly.Visible = false;
                                                    groupMonthly.Visible = false;
                                                    groupOnce.Visible = false;
                                                    groupIdle.Visible = true;
                                                    groupBoxRepeat.Visible = false;
                                                    break;
            }
        }

        /// <summary>
        /// In 'The' mode the week and day combos are enabled and the day number is not; 'Day' mode
        /// is the reverse. It runs on the 'The' button's CheckedChanged, which fires on both check
        /// and uncheck, and whenever the schedule index changes.
        /// </summary>
        private void MonthlyChangeMode()
        {
            cmbDays.Enabled = radioButtonThe.Checked;
            cmbWeek.Enabled = radioButtonThe.Checked;
            numericUpDownMonthlyDays.Enabled = !radioButtonThe.Checked;
        }

        /// <summary>
        /// An immediate trigger carries no time data, and SaveSchedule sets no next run time for
        /// it.
        /// </summary>
        private Trigger AddImmediateTrigger()
        {
            ImmediateTrigger iTrigger = new ImmediateTrigger();
            return iTrigger;
        }

        /// <summary>
        /// Start hour and minute come from the time picker, and the day interval from
        /// numericUpDownDaily, whose range of 1 to 9999 fits a short.
        /// </summary>
        private Trigger AddDailyTrigger()
        {
            DailyTrigger dTrigger = new DailyTrigger((short)dateTimePickerStartTime.Value.Hour,
                                                     (short)dateTimePickerStartTime.Value.Minute,
                                                     (short)numericUpDownDaily.Value);

            // A zero duration and interval mean no repeat, and the Show methods read a non-zero
            // duration as a ticked repeat box. For example, every 15 minutes for 120 minutes
            // stores 120 and 15.
            if (chkRepeat.Checked)
            {
                dTrigger.DurationMinutes = (int)numericUpDownRepeatDuration.Value;
                dTrigger.IntervalMinutes = (int)numericUpDownRepeatMinutes.Value;
            }
            else
            {
                dTrigger.DurationMinutes = 0;
                dTrigger.IntervalMinutes = 0;
            }

            return dTrigger;
        }

        private Trigger AddWeeklyTrigger()
        {
            // Ticked day boxes are combined as flags, so Monday and Friday give Monday | Friday.
            // Validate has already refused a weekly schedule with no day ticked.
            DaysOfTheWeek days = 0;
            if (chkMonday.Checked)
                days |= DaysOfTheWeek.Monday;
            if (chkTuesday.Checked)
                days |= DaysOfTheWeek.Tuesday;
            if (chkWednesday.Checked)
                days |= DaysOfTheWeek.Wednesday;
            if (chkThursday.Checked)
                days |= DaysOfTheWeek.Thursday;
            if (chkFriday.Checked)
                days |= DaysOfTheWeek.Friday;
            if (chkSaturday.Checked)
                days |= DaysOfTheWeek.Saturday;
            if (chkSunday.Checked)
                days |= DaysOfTheWeek.Sunday;



            // The week interval comes from numericUpDownWeekly, 1 to 9999.
            WeeklyTrigger wTrigger = new WeeklyTrigger((short)dateTimePickerStartTime.Value.Hour,
                                                       (short)dateTimePickerStartTime.Value.Minute,
                                                       days,
                                                       (short)numericUpDownWeekly.Value);
            if (chkRepeat.Checked)
            {
                wTrigger.DurationMinutes = (int)numericUpDownRepeatDuration.Value;
                wTrigger.IntervalMinutes = (int)numericUpDownRepeatMinutes.Value;
            }
            else
            {
                wTrigger.DurationMinutes = 0;
                wTrigger.IntervalMinutes = 0;
            }
            return wTrigger;
        }

        /// <summary>
        /// Builds a month flag set from the twelve month boxes. It then makes a day-of-month
        /// trigger in 'Day' mode or a day-of-week trigger in 'The' mode; both carry the same start
        /// time, months and repeat settings.
        /// </summary>
        private Trigger AddMonthlyTrigger()
        {

            MonthsOfTheYear months = 0;
            if (chkJanuary.Checked)
                months |= MonthsOfTheYear.January;
            if (chkFebuary.Checked)
                months |= MonthsOfTheYear.February;
            if (chkMarch.Checked)
                months |= MonthsOfTheYear.March;
            if (chkApril.Checked)
                months |= MonthsOfTheYear.April;
            if (chkMay.Checked)
                months |= MonthsOfTheYear.May;
            if (chkJune.Checked)
                months |= MonthsOfTheYear.June;
            if (chkJuly.Checked)
                months |= MonthsOfTheYear.July;
            if (chkAugust.Checked)
                months |= MonthsOfTheYear.August;
            if (chkSeptember.Checked)
                months |= MonthsOfTheYear.September;
            if (chkOctober.Checked)
                months |= MonthsOfTheYear.October;
            if (chkNovember.Checked)
                months |= MonthsOfTheYear.November;
            if (chkDecember.Checked)
                months |= MonthsOfTheYear.December;

            if (radioButtonDay.Checked)
            {
                // A single day number, 1 to 31 by the control's range, is passed as a one-item
                // array; ShowMonthlyTrigger reads back only the first item.
                int[] days = new int[1];
                days[0] = (int)numericUpDownMonthlyDays.Value;

                MonthlyTrigger mTrigger = new MonthlyTrigger((short) dateTimePickerStartTime.Value.Hour,
                                                             (short) dateTimePickerStartTime.Value.Minute, days,
                                                             months);

                if (chkRepeat.Checked)
                {
                    mTrigger.DurationMinutes = (int) numericUpDownRepeatDuration.Value;
                    mTrigger.IntervalMinutes = (int) numericUpDownRepeatMinutes.Value;
                }
                else
                {
                    mTrigger.DurationMinutes = 0;
                    mTrigger.IntervalMinutes = 0;
                }
                return mTrigger;
            }
            else
            {
                
                DaysOfTheWeek days = 0;
                WhichWeek which = 0;

                // Combo positions start at zero and run First, Second, Third, Fourth, Last, so the
                // value is one more. First gives 1 and Last gives 5; ShowMonthlyDowTrigger
                // subtracts one again.
                which = (WhichWeek) (cmbWeek.SelectedIndex + 1);

                // cmbDays lists Monday to Sunday in that order, so position 0 maps to Monday and 6
                // to Sunday. With no selection the day value stays zero.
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


                MonthlyDOWTrigger mTrigger = new MonthlyDOWTrigger((short) dateTimePickerStartTime.Value.Hour,
                                                                   (short) dateTimePickerStartTime.Value.Minute, days,
                                                                   which, months );
                if (chkRepeat.Checked)
                {
                    mTrigger.DurationMinutes = (int)numericUpDownRepeatDuration.Value;
                    mTrigger.IntervalMinutes = (int)numericUpDownRepeatMinutes.Value;
                }
                else
                {
                    mTrigger.DurationMinutes = 0;
                    mTrigger.IntervalMinutes = 0;
                }
                return mTrigger;
            }
        }

        /// <summary>
        /// Takes the date from dateTimePickerOnce and the hour, minute and second from the start
        /// time picker, since each picker supplies only one part.
        /// </summary>
        private Trigger AddRunOnceTrigger()
        {
            DateTime runDateTime = new DateTime(dateTimePickerOnce.Value.Year, dateTimePickerOnce.Value.Month,
                                                dateTimePickerOnce.Value.Day, dateTimePickerStartTime.Value.Hour, dateTimePickerStartTime.Value.Minute, dateTimePickerStartTime.Value.Second);
            RunOnceTrigger oTrigger = new RunOnceTrigger(runDateTime);
            if (chkRepeat.Checked)
            {
                oTrigger.DurationMinutes = (int)numericUpDownRepeatDuration.Value;
                oTrigger.IntervalMinutes = (int)numericUpDownRepeatMinutes.Value;
            }
            else
            {
                oTrigger.DurationMinutes = 0;
                oTrigger.IntervalMinutes = 0;
            }
            return oTrigger;
        }

        /// <summary>
        /// Only selects the Immediate entry; this trigger has nothing else to show.
        /// </summary>
        private void ShowImmidiateTrigger()
        {
            cmbScheduleTask.SelectedIndex = (int)TaskScheduleType.Immediate;
        }

        /// <summary>
        /// Selects Daily and copies the day interval, start time and repeat settings into the
        /// controls. It only ever ticks the repeat box, so ShowSchedule clears ticks beforehand. A
        /// stored value outside a control's range throws, and ShowSchedule's catch takes it.
        /// </summary>
        private void ShowDailyTrigger(DailyTrigger trigger)
        {
            cmbScheduleTask.SelectedIndex = (int)TaskScheduleType.Daily;
            numericUpDownDaily.Value = trigger.DaysIntervalData;
            // The start picker shows only the time, so the date is a fixed day equal to the
            // picker's MinDate, which keeps the value inside its range.
            DateTime startTime = new DateTime(1900,1,1,trigger.StartHourData, trigger.StartMinuteData, 0);
            dateTimePickerStartTime.Value = startTime;
            if (trigger.DurationMinutesData != 0)
            {
                chkRepeat.Checked = true;
                numericUpDownRepeatDuration.Value = trigger.DurationMinutesData;
                numericUpDownRepeatMinutes.Value = trigger.IntervalMinutesData;
            }
        }

        /// <summary>
        /// Selects Weekly and copies the week interval and start time. It then ticks each day whose
        /// flag is set in the stored day set, so Monday | Friday ticks those two boxes.
        /// </summary>
        private void ShowWeeklyTrigger(WeeklyTrigger trigger)
        {
            cmbScheduleTask.SelectedIndex = (int)TaskScheduleType.Weekly;
            numericUpDownWeekly.Value = trigger.WeeksIntervalData;
            DateTime startTime = new DateTime(1900, 1, 1, trigger.StartHourData, trigger.StartMinuteData, 0);
            dateTimePickerStartTime.Value = startTime;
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

        /// <summary>
        /// Selects Monthly in 'Day' mode and shows the first stored day number, the start time, the
        /// ticked months and any repeat.
        /// </summary>
        private void ShowMonthlyTrigger(MonthlyTrigger mTrigger)
        {
            cmbScheduleTask.SelectedIndex = (int)TaskScheduleType.Monthly;
            // Checking 'Day' unchecks 'The', whose CheckedChanged then enables the day number and
            // disables the week and day combos.
            radioButtonDay.Checked = true;
            numericUpDownMonthlyDays.Value = mTrigger.DaysData[0];
            DateTime startTime = new DateTime(1900, 1, 1, mTrigger.StartHourData, mTrigger.StartMinuteData, 0);
            dateTimePickerStartTime.Value = startTime;

            if ((mTrigger.MonthsData & MonthsOfTheYear.January) == MonthsOfTheYear.January) chkJanuary.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.February) == MonthsOfTheYear.February) chkFebuary.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.March) == MonthsOfTheYear.March) chkMarch.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.April) == MonthsOfTheYear.April) chkApril.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.May) == MonthsOfTheYear.May) chkMay.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.June) == MonthsOfTheYear.June) chkJune.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.July) == MonthsOfTheYear.July) chkJuly.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.August) == MonthsOfTheYear.August) chkAugust.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.September) == MonthsOfTheYear.September) chkSeptember.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.October) == MonthsOfTheYear.October) chkOctober.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.November) == MonthsOfTheYear.November) chkNovember.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.December) == MonthsOfTheYear.December) chkDecember.Checked = true;

            if (mTrigger.DurationMinutesData != 0)
            {
                chkRepeat.Checked = true;
                numericUpDownRepeatDuration.Value = mTrigger.DurationMinutesData;
                numericUpDownRepeatMinutes.Value = mTrigger.IntervalMinutesData;
            }
        }

        /// <summary>
        /// Selects Monthly in 'The' mode. The stored week number minus one is the combo position,
        /// so 1 shows First.
        /// </summary>
        private void ShowMonthlyDowTrigger(MonthlyDOWTrigger mTrigger)
        {
            cmbScheduleTask.SelectedIndex = (int)TaskScheduleType.Monthly;
            radioButtonThe.Checked = true;
            cmbWeek.SelectedIndex = mTrigger.WhichWeeksData - 1;
            DateTime startTime = new DateTime(1900, 1, 1, mTrigger.StartHourData, mTrigger.StartMinuteData, 0);
            dateTimePickerStartTime.Value = startTime;
            // Day matches use equality, so only a single-day value selects an entry; any other
            // value leaves cmbDays at its previous position.
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Monday) cmbDays.SelectedIndex = 0;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Tuesday) cmbDays.SelectedIndex = 1;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Wednesday) cmbDays.SelectedIndex = 2;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Thursday) cmbDays.SelectedIndex = 3;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Friday) cmbDays.SelectedIndex = 4;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Saturday) cmbDays.SelectedIndex = 5;
            if (mTrigger.WeekDaysData == DaysOfTheWeek.Sunday) cmbDays.SelectedIndex = 6;

            if ((mTrigger.MonthsData & MonthsOfTheYear.January) == MonthsOfTheYear.January) chkJanuary.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.February) == MonthsOfTheYear.February) chkFebuary.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.March) == MonthsOfTheYear.March) chkMarch.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.April) == MonthsOfTheYear.April) chkApril.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.May) == MonthsOfTheYear.May) chkMay.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.June) == MonthsOfTheYear.June) chkJune.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.July) == MonthsOfTheYear.July) chkJuly.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.August) == MonthsOfTheYear.August) chkAugust.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.September) == MonthsOfTheYear.September) chkSeptember.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.October) == MonthsOfTheYear.October) chkOctober.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.November) == MonthsOfTheYear.November) chkNovember.Checked = true;
            if ((mTrigger.MonthsData & MonthsOfTheYear.December) == MonthsOfTheYear.December) chkDecember.Checked = true;

            if (mTrigger.DurationMinutesData != 0)
            {
                chkRepeat.Checked = true;
                numericUpDownRepeatDuration.Value = mTrigger.DurationMinutesData;
                numericUpDownRepeatMinutes.Value = mTrigger.IntervalMinutesData;
            }
        }

        /// <summary>
        /// Selects Once and splits the run time across the two pickers: hour and minute go to the
        /// start picker, and the full value goes to the date picker.
        /// </summary>
        private void ShowOnceTrigger(RunOnceTrigger oTrigger)
        {
            cmbScheduleTask.SelectedIndex = (int)TaskScheduleType.Once;
            DateTime startTime = new DateTime(1900, 1, 1, oTrigger.StartHourData, oTrigger.StartMinuteData, 0);
            dateTimePickerStartTime.Value = startTime;
            dateTimePickerOnce.Value = oTrigger.RunDateTimeData;
            if (oTrigger.DurationMinutesData != 0)
            {
                chkRepeat.Checked = true;
                numericUpDownRepeatDuration.Value = oTrigger.DurationMinutesData;
                numericUpDownRepeatMinutes.Value = oTrigger.IntervalMinutesData;
            }
        }

        /// <summary>
        /// Copies the Active flag and the stored trigger of _postingRoutine into the controls, then
        /// shows the matching groups. Any exception, such as a missing schedule or a stored value
        /// outside a control's range, stops it silently part way, and the group visibility is then
        /// not updated.
        /// </summary>
        private void ShowSchedule()
        {
            try
            {

                // handle active
                chkActive.Checked = _postingRoutine.ScheduleMaster.Active;

                // The Show methods only tick boxes, so the ticks of the routine shown before go first.
                foreach (GroupBox group in new[] { groupWeekly, groupMonthly, groupBoxRepeat })
                    foreach (Control control in group.Controls)
                        if (control is CheckBox) ((CheckBox)control).Checked = false;
                // Trigger types are tested one by one, and each Show method sets the schedule
                // combo to its type's index.
                if (_postingRoutine.ScheduleMaster.Trigger is ImmediateTrigger)
                {
                    ShowImmidiateTrigger();
                }
                if (_postingRoutine.ScheduleMaster.Trigger is DailyTrigger)
                {
                    ShowDailyTrigger((DailyTrigger)_postingRoutine.ScheduleMaster.Trigger);
                }
                if (_postingRoutine.ScheduleMaster.Trigger is WeeklyTrigger)
                {
                    ShowWeeklyTrigger((WeeklyTrigger)_postingRoutine.ScheduleMaster.Trigger);
                }
                if (_postingRoutine.ScheduleMaster.Trigger is MonthlyTrigger)
                {
                    ShowMonthlyTrigger((MonthlyTrigger)_postingRoutine.ScheduleMaster.Trigger);
                }
                if (_postingRoutine.ScheduleMaster.Trigger is MonthlyDOWTrigger)
                {
                    ShowMonthlyDowTrigger((MonthlyDOWTrigger)_postingRoutine.ScheduleMaster.Trigger);
                }
                if (_postingRoutine.ScheduleMaster.Trigger is RunOnceTrigger)
                {
                    ShowOnceTrigger((RunOnceTrigger)_postingRoutine.ScheduleMaster.Trigger);
                }
                // Needed because the Show methods change the combo in code, which does not raise
                // the commit event that normally updates the groups.
                HideShowGroups();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns the selected schedule type into a trigger and stores it on the routine's schedule,
        /// together with its next run time. An index outside the five listed, such as -1, builds no
        /// trigger and leaves the stored schedule unchanged.
        /// </summary>
        private void SaveSchedule()
        {
            Trigger trigger = null;

            switch (cmbScheduleTask.SelectedIndex)
            {
                case (int)TaskScheduleType.Immediate:
                    trigger = AddImmediateTrigger();
                    break;
                case (int)TaskScheduleType.Daily:
                    trigger = AddDailyTrigger();
                    break;
                case (int)TaskScheduleType.Weekly:
                    trigger = AddWeeklyTrigger();
                    break;
                case (int)TaskScheduleType.Monthly:
                    trigger = AddMonthlyTrigger();
                    break;
                case (int)TaskScheduleType.Once:
                    trigger = AddRunOnceTrigger();
                    break;
            }

            if (trigger != null)
            {
                if (trigger is ImmediateTrigger)
                {
                }
                else
                {
                    // Seed is today at the chosen start hour and minute with seconds at zero. A
                    // start time of 14:30 gives today at 14:30:00, and GetNextDateTime works
                    // forward from that. A run-once trigger runs at its own date and time.
                    GetNextDateTime nextDateTime = new GetNextDateTime(trigger, true);
                    _postingRoutine.ScheduleMaster.NextRunDateTime =
                        nextDateTime.CalculateNextRunTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, dateTimePickerStartTime.Value.Hour, dateTimePickerStartTime.Value.Minute, 0),
                            trigger is RunOnceTrigger ? ((RunOnceTrigger)trigger).RunDateTimeData : DateTime.Now);
                }
                _postingRoutine.ScheduleMaster.Trigger = trigger;

            }

        }

        /// <summary>
        /// Fires only when the user picks a type, so the groups and the window height follow the
        /// choice here; code that sets the index calls these itself.
        /// </summary>
        private void cmbScheduleTask_SelectionChangeCommitted(object sender, EventArgs e)
        {
            HideShowGroups();
            ResizeWindow();

        }

        /// <summary>
        /// Fires on both user and code changes of the type, and keeps the monthly day controls
        /// enabled to match the mode.
        /// </summary>
        private void cmbScheduleTask_SelectedIndexChanged(object sender, EventArgs e)
        {
            MonthlyChangeMode();
        }

        /// <summary>
        /// Asks for confirmation, then refuses the delete while rows for this routine exist in the
        /// batch table. Otherwise it removes the routine from the shared list, deletes it and
        /// clears the form. Answering No returns without clearing and refocuses an empty id box.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            switch (MessageBox.Show("Are you sure you want to delete this record?", "SmartPost", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    // With no routine loaded there is nothing to delete, and the form is just
                    // cleared.
                    if (_postingRoutine != null)
                    {
                        DataTable dTable = new DataTable();
                        // The id is placed in the query text. Single quotes are doubled so the id
                        // stays inside the quoted literal, and a null id is treated as empty.
                        dTable = GPQueryHelper.ExecuteSqlDataTable(String.Format("Select * from {0}.dbo.SmartPost_Batch where PostingRoutineId = '{1}' ", GPQueryHelper.DynamicsDbName, (_postingRoutine.Id ?? string.Empty).Replace("'", "''")), GPQueryHelper.DynamicsDbName);
                        if (dTable != null)
                        {
                            // Any row for this routine blocks the delete.
                            if (dTable.Rows.Count > 0)
                            {
                                MessageBox.Show("This posting routine is currently posting a batch and cannot be deleted at this time.", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }

                        if (_postingRoutines != null) 
                            _postingRoutines.Remove(_postingRoutine);

                        _postingRoutine.Delete();
                    }
                    break;
                case DialogResult.No:
                    if (txtId.Text == string.Empty)
                    {
                        txtId.Focus();
                    }
                    return;
            }
            Clear();


        }

        /// <summary>
        /// Sets the form height from the schedule type. It is 282 for Immediate, where panel1 is
        /// hidden, and 580 for the other types so the schedule panel fits. No selection matches no
        /// case and leaves the height as it is.
        /// </summary>
        private void ResizeWindow()
        {
            switch (cmbScheduleTask.SelectedIndex)
            {
                case (int)TaskScheduleType.Immediate: this.Height = 282;
                    this.Refresh();
                    break;
                case (int)TaskScheduleType.Daily:
                case (int)TaskScheduleType.Weekly:
                case (int)TaskScheduleType.Monthly:
                case (int)TaskScheduleType.Once:
                case (int)TaskScheduleType.AtSystemStartup:
                case (int)TaskScheduleType.AtLogon:
                case (int)TaskScheduleType.WhenIdle:
                    this.Height = 580;
                    this.Refresh();
                    break;

            }
        }

        /// <summary>
        /// Lists all routine ids in sorted order in a modal lookup, which writes the chosen value
        /// into the hidden txtTempControl; that box's TextChanged handler then loads it. The lookup
        /// is disposed by hand, since a form shown with ShowDialog is not disposed when it closes.
        /// </summary>
        private void btnRoutineLookup_Click(object sender, EventArgs e)
        {
            List<ReturnToTextBoxOption> returnToTextboxOptions = 
                new List<ReturnToTextBoxOption> 
                    {
                        new ReturnToTextBoxOption(txtTempControl, 0)
                    }; 

            List<ColumnOption> columnOptions = 
                new List<ColumnOption>
                    {
                        new ColumnOption("Routine", "Routine", true, 70)
                    };
            
            string sql = "Select PostingRoutineId from SmartPost_PostingRoutine";
            
            sql += " order by PostingRoutineId";
            
            IList results = EntityBase.ReturnSQLResults(sql);

            DataTableLookupOption option = new DataTableLookupOption(results, "Routine Lookup", "Routines",
             returnToTextboxOptions, columnOptions);

            FormLookup lookup = new FormLookup(option);
            lookup.ShowDialog();
            lookup.Dispose();
            // If nothing was chosen, the id box gets focus back for typing.
            if (string.IsNullOrEmpty(txtId.Text))
                txtId.Focus();

        }

        /// <summary>
        /// Bridge from the lookup: copies the value into txtId and loads the routine.
        /// </summary>
        private void txtTempControl_TextChanged(object sender, EventArgs e)
        {
            // Clear empties this box, which raises TextChanged; this guard keeps that from loading
            // anything.
            if (txtTempControl.Text == string.Empty) return;

            txtId.Text = txtTempControl.Text;

            DisplayExisting();
        }

        /// <summary>
        /// Resets every entry control and starts a blank routine whose empty schedule is then
        /// shown.
        /// </summary>
        private void Clear()
        {
            txtId.Text = string.Empty;
            txtTempControl.Text = String.Empty;
            txtEmail.Text = String.Empty;
            txtBatchNumber.Text = String.Empty;
            cmbSeries.SelectedIndex = -1;
            // The data source must be removed before Items.Clear, since the items of a bound combo
            // cannot be changed directly.
            cmbBatchSource.DataSource = null;
            cmbBatchSource.Items.Clear();
            cmbBatchSource.SelectedIndex = -1;
            // Set in code, so the groups are updated by the direct call that follows.
            cmbScheduleTask.SelectedIndex = (int)TaskScheduleType.Immediate;
            HideShowGroups();
            cmbOperator.SelectedIndex = -1;
            _postingRoutine = new PostingRoutine();
            // Must follow the new routine, because unchecking raises the Active handler, which
            // writes to the routine's schedule.
            chkActive.Checked = false;
            postingRoutineSource.DataSource = _postingRoutine;
            // The new routine's schedule is shown, so no day, month or repeat tick of the routine
            // shown before stays.
            ShowSchedule();
            txtId.Enabled = true;
            txtId.Focus();
            ResizeWindow();
            txtId.Focus();
        }

        /// <summary>
        /// Filters keys typed into the id. Symbols, spaces, apostrophes and punctuation other than
        /// underscore and hyphen are dropped, so 'AB_1-2' can be typed but a dot or slash cannot.
        /// Letters show upper case through the box's casing setting. Control keys such as Backspace
        /// are neither symbol nor punctuation, so they pass.
        /// </summary>
        private void txtId_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((Char.IsSymbol(e.KeyChar) || (e.KeyChar == ' ') || (e.KeyChar == '\'')))
            {
                e.Handled = true;
                
            }
            else
            {
                if ((Char.IsPunctuation(e.KeyChar)))
                {
                    if ((e.KeyChar != '_') && (e.KeyChar != '-'))
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            Clear();
        }

        private void FormPostingRoutine_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        /// <summary>
        /// Syncs the routine's registered companies before opening the company dialog on that
        /// routine; the dialog is disposed after it closes.
        /// </summary>
        private void btnCompanies_Click(object sender, EventArgs e)
        {
            _postingRoutine.SyncRegisterCompanies();
            FormGpCompanies fg = new FormGpCompanies(_postingRoutine);
            fg.ShowDialog();
            fg.Dispose();
        }

        /// <summary>
        /// Checks the schedule controls before saving and shows a message for the first problem
        /// found. A ticked repeat needs an interval smaller than the duration: every 15 for 60
        /// minutes passes, and every 60 for 60 fails. Weekly needs a day; Monthly needs a month
        /// and, in 'The' mode, a day and week; Once needs a moment after now.
        /// </summary>
        private bool Validate()
        {
            if (numericUpDownRepeatMinutes.Value >= numericUpDownRepeatDuration.Value && chkRepeat.Checked)
            {
                MessageBox.Show("The repeating interval must be smaller than the duration.", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            switch (cmbScheduleTask.SelectedIndex)
            {
                case (int)TaskScheduleType.Daily:
                    break;
                case (int)TaskScheduleType.Weekly:
                    if (!chkMonday.Checked &&
                        !chkTuesday.Checked &&
                        !chkWednesday.Checked &&
                        !chkThursday.Checked &&
                        !chkFriday.Checked &&
                        !chkSaturday.Checked &&
                        !chkSunday.Checked)
                    {
                        MessageBox.Show("You must select at least one day.", "SmartPot", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    break;
                case (int)TaskScheduleType.Monthly:
                    if (!chkJanuary.Checked &&
                        !chkFebuary.Checked &&
                        !chkMarch.Checked &&
                        !chkApril.Checked &&
                        !chkMay.Checked &&
                        !chkJune.Checked &&
                        !chkJuly.Checked &&
                        !chkAugust.Checked &&
                        !chkSeptember.Checked &&
                        !chkOctober.Checked &&
                        !chkNovember.Checked &&
                        !chkDecember.Checked)
                    {
                        MessageBox.Show("You must select at least one month", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    if (radioButtonThe.Checked)
                        if (cmbDays.SelectedIndex == -1 || cmbWeek.SelectedIndex == -1)
                        {
                            MessageBox.Show("Please select a day for the monthly schedule.", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return false;
                        }
                    break;
                case (int)TaskScheduleType.Once:

                    // Combines the date picker's day with the start time picker's time, as
                    // AddRunOnceTrigger does, so the check sees the same moment that will be
                    // saved.
                    DateTime runDateTime = new DateTime(dateTimePickerOnce.Value.Year, dateTimePickerOnce.Value.Month,
                                                  dateTimePickerOnce.Value.Day,
                                                  dateTimePickerStartTime.Value.Hour,
                                                  dateTimePickerStartTime.Value.Minute,
                                                  dateTimePickerStartTime.Value.Second);
                    
                    if (runDateTime <= DateTime.Now)
                    {
                        MessageBox.Show("Please select a future date.", "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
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
        /// Only 'The' is wired. It sits in the same group as 'Day', so it also changes when 'Day'
        /// is checked, and one handler covers both.
        /// </summary>
        private void radioButtonThe_CheckedChanged(object sender, EventArgs e)
        {
            MonthlyChangeMode();
        }

        /// <summary>
        /// Writes straight to the routine's schedule, since the Active box is not bound.
        /// ShowSchedule and Clear set the box in code, which also runs this.
        /// </summary>
        private void chkActive_CheckedChanged_1(object sender, EventArgs e)
        {
            this._postingRoutine.ScheduleMaster.Active = chkActive.Checked;
        }

        private void numericUpDownMaxPostTime_Leave(object sender, EventArgs e)
        {
            // Range is 0 to 1440 minutes. This writes the model directly on leave, alongside the
            // Value binding; Value checks the typed text against the range first.
            this._postingRoutine.MaxPostTime = Convert.ToInt32(numericUpDownMaxPostTime.Value); 
        }

        /// <summary>
        /// Each value must equal the index of the matching item in cmbScheduleTask, because the
        /// form casts these values to compare against SelectedIndex and to set it. The combo lists
        /// five items, Immediate to Once, in this order.
        /// </summary>
        private enum TaskScheduleType
        {
            Immediate = 0,
            Daily = 1,
            Weekly = 2,
            Monthly = 3,
            Once = 4,
            AtSystemStartup = 5,
            AtLogon = 6,
            WhenIdle = 7
        }
    }



}
