/*
 * Drives the posting-routine and preview windows through their own private handlers, as a user's
 * clicks would, and checks what they save, show and report. Get and Run reach private controls and
 * handlers by reflection. Click runs a handler on the test thread while a watcher thread answers
 * each window it opens: message boxes get Yes and their text is collected, and any other window
 * goes to a caller's callback such as Pick or the one in Tick. The tests run in the GP collection,
 * and each deletes in a finally block the routines it saved, so a failed run leaves no ids behind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using lanleRa.SmartPost2016;
using lanleRa.SmartPost2016.TaskScheduler;
using Xunit;

namespace SmartPost.Tests
{
    /// <summary>
    /// The add-in's windows as a user uses them: controls are set, then the form's own handlers run
    /// as the clicks run them; the windows they open are answered from another thread.
    /// </summary>
    [Collection("GP")]
    public class FormTests
    {
        /// <summary>
        /// Controls and handlers are private instance members, so every reflection lookup here uses
        /// these flags; a public or static member would not be found, and the null lookup fails
        /// with NullReferenceException.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// A misspelled name makes GetField return null and fail with NullReferenceException; a
        /// wrong T fails the cast.
        /// </summary>
        private static T Get<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, Private).GetValue(form);
        }

        private static void Run(Form form, string handler)
        {
            // The form is passed as sender and EventArgs.Empty as the arguments, as the event
            // would pass them; an exception thrown by the handler arrives wrapped in
            // TargetInvocationException.
            form.GetType().GetMethod(handler, Private).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        /// <summary>
        /// Runs a handler (or an action) and answers each window it opens: a message box with Yes
        /// (the messages are returned), any other window with the given action.
        /// </summary>
        private static List<string> Click(Form form, string handler, Action<Form> dialog = null)
        {
            return Click(() => Run(form, handler), dialog);
        }

        /// <summary>
        /// The action runs on the calling thread, which stays blocked while any modal window it
        /// opens is up, so a second thread has to answer those windows.
        /// </summary>
        private static List<string> Click(Action action, Action<Form> dialog = null)
        {
            var messages = new List<string>();
            // Windows already open before the call, the tested form among them, start in seen and
            // are never answered.
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var stop = new ManualResetEvent(false);
            var watcher = new Thread(() =>
            {
                // Polls every 100 ms, and ends once finally sets stop.
                while (!stop.WaitOne(100))
                {
                    Form[] open;
                    // OpenForms can change while this thread copies it; the
                    // InvalidOperationException is skipped and the next poll retries.
                    try { open = Application.OpenForms.Cast<Form>().ToArray(); }
                    catch (InvalidOperationException) { continue; }
                    // Invoke needs a created handle. seen.Add is false for a window already
                    // answered, so a window that stays open across polls is handled once.
                    foreach (Form window in open.Where(f => f.Visible && f.IsHandleCreated && seen.Add(f)))
                        window.Invoke((Action)(() =>
                        {
                            // Message boxes are told apart by runtime type name; any other window
                            // goes to dialog, so a caller whose handler opens one must pass a
                            // callback.
                            if (window.GetType().Name != "MessageBoxForm") { dialog(window); return; }
                            // messages is only written on the window's thread and only read after
                            // Join, so the returned list is complete.
                            messages.Add((string)window.GetType().GetField("msgbox_text", Private).GetValue(window));
                            // Setting DialogResult closes the modal box and returns Yes to the
                            // code that showed it, so confirmations such as the delete prompt go
                            // ahead.
                            window.DialogResult = DialogResult.Yes;
                        }));
                }
            }) { IsBackground = true };
            watcher.Start();
            try { action(); }
            finally { stop.Set(); watcher.Join(); }
            return messages;
        }

        /// <summary>Chooses the lookup's row that holds the value, then Select.</summary>
        private static Action<Form> Pick(string value)
        {
            return lookup =>
            {
                var grid = Get<DataGridView>(lookup, "dataGridView1");
                // Takes the first row with any cell equal to value; object.Equals on a string
                // never matches a cell that holds another type.
                var row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells.Cast<DataGridViewCell>().Any(c => value.Equals(c.Value)));
                // With no matching row the lookup closes without a choice, so the calling form
                // keeps what it had and the next assertion fails instead of the test hanging.
                if (row == null) { lookup.Close(); return; }
                grid.CurrentCell = row.Cells[0];
                Run(lookup, "btnSelect_Click");
            };
        }

        private static void Choose(Form form, string combo, string text, string handler)
        {
            var box = Get<ComboBox>(form, combo);
            // FindStringExact gives -1 for a missing text, which clears the selection.
            // SelectionChangeCommitted only fires on a user's change, not on setting SelectedIndex
            // in code, so the handler is run by hand.
            box.SelectedIndex = box.FindStringExact(text);
            Run(form, handler);
        }

        /// <summary>Types into a box and leaves it, which writes its binding.</summary>
        private static void Type(Form form, string box, string text)
        {
            var control = Get<Control>(form, box);
            control.Text = text;
            // WriteValue pushes the text to the bound source at once, as leaving the box would; a
            // control without bindings only keeps the text.
            foreach (Binding binding in control.DataBindings) binding.WriteValue();
        }

        private static object[] Shown(Form form, params string[] controls)
        {
            // Each value comes back in the type the assertions compare: a bool, a decimal (hence
            // 30m), a time picker as "HH:mm" (6:30 gives "06:30"), or else the Text.
            return controls.Select(name => Get<Control>(form, name)).Select(c =>
                c is CheckBox ? ((CheckBox)c).Checked : c is NumericUpDown ? ((NumericUpDown)c).Value :
                c is DateTimePicker ? ((DateTimePicker)c).Value.ToString("HH:mm") : (object)c.Text).ToArray();
        }

        private static void NewRoutine(Form form, string id, string series, string source, string op, string batchNumber)
        {
            // The id is committed first through its Leave handler, which must raise no message,
            // then each combo is chosen and its commit handler run, and last the batch number is
            // written through its binding.
            Get<TextBox>(form, "txtId").Text = id;
            Assert.Empty(Click(form, "txtId_Leave"));
            Choose(form, "cmbSeries", series, "cmbSeries_SelectionChangeCommitted");
            Choose(form, "cmbBatchSource", source, "cmbBatchSource_SelectionChangeCommitted");
            Choose(form, "cmbOperator", op, "cmbOperator_SelectionChangeCommitted_1");
            Type(form, "txtBatchNumber", batchNumber);
        }

        /// <summary>Opens the companies window, ticks or unticks its row, OK; returns the row as shown.</summary>
        private static object Tick(Form form, bool tick)
        {
            object shown = null;
            Assert.Empty(Click(form, "btnCompanies_Click", companies =>
            {
                var rows = Get<DataGridView>(companies, "dataGridView1").Rows;
                // The row is read before it is changed, so the result is the company name and tick
                // as the window opened, e.g. "<name> True".
                shown = rows[0].Cells[1].Value + " " + rows[0].Cells[0].Value;
                rows[0].Cells[0].Value = tick;
                Run(companies, "btnOk_Click");
            }));
            return shown;
        }

        [Fact]
        public void RoutinesAreSavedFoundThroughTheLookupAndDeleted()
        {
            // The try sits inside the using, so the finally deletes the saved routines before the
            // form is disposed, even when an assertion fails.
            using (var form = new FormPostingRoutine())
            try
            {
                form.Show();
                NewRoutine(form, "FORM-DAILY", "Financial", "General Entry", "Begins With", "GL");
                Type(form, "txtEmail", "ops@example.test");
                Get<NumericUpDown>(form, "numericUpDownMaxPostTime").Value = 30;
                Run(form, "numericUpDownMaxPostTime_Leave");
                // Emptied and left, the box keeps its value.
                Get<NumericUpDown>(form, "numericUpDownMaxPostTime").Text = "";
                Run(form, "numericUpDownMaxPostTime_Leave");
                Choose(form, "cmbScheduleTask", "Daily", "cmbScheduleTask_SelectionChangeCommitted");
                // Only the time of day counts; it is saved as start hour 6 and minute 30, checked
                // below.
                Get<DateTimePicker>(form, "dateTimePickerStartTime").Value = new DateTime(1900, 1, 1, 6, 30, 0);
                // Every 2 days, repeating every 15 minutes over 60; these are checked below as
                // DaysIntervalData 2, IntervalMinutesData 15 and DurationMinutesData 60.
                Get<NumericUpDown>(form, "numericUpDownDaily").Value = 2;
                Get<CheckBox>(form, "chkRepeat").Checked = true;
                Get<NumericUpDown>(form, "numericUpDownRepeatMinutes").Value = 15;
                Get<NumericUpDown>(form, "numericUpDownRepeatDuration").Value = 60;
                // The single company row opens already ticked.
                Assert.Equal("Lesson Company True", Tick(form, true));
                Assert.Empty(Click(form, "btnSave_Click"));

                // Saving cleared the Daily routine's Repeat tick; the lesson company is unticked, then ticked again.
                NewRoutine(form, "FORM-WEEKLY", "Purchasing", "Receivings Trx Entry", "Equals", "RCVG00002");
                Choose(form, "cmbScheduleTask", "Weekly", "cmbScheduleTask_SelectionChangeCommitted");
                Assert.False(Get<CheckBox>(form, "chkRepeat").Checked);
                // Saved as WeekDaysData Monday | Friday.
                Get<CheckBox>(form, "chkMonday").Checked = Get<CheckBox>(form, "chkFriday").Checked = true;
                // Reopening after the untick shows False, so the companies window shows the form's
                // unsaved choice; ticking again makes the saved Selected true.
                Tick(form, false);
                Assert.Equal("Lesson Company False", Tick(form, true));
                Assert.Empty(Click(form, "btnSave_Click"));

                var daily = EntityBase.Get<PostingRoutine>("FORM-DAILY");
                var dailyTrigger = Assert.IsType<DailyTrigger>(daily.ScheduleMaster.Trigger);
                // Fields are compared as one array so a failure shows all of them. Active is false
                // because chkActive was never ticked.
                Assert.Equal(new object[] { "GL", PostingRoutine.Operators.BeginsWith, "ops@example.test", 30, false, true, (short)6, (short)30, (short)2, 60, 15 },
                    new object[] { daily.BatchNumber, daily.Operator, daily.EmailAddress, daily.MaxPostTime, daily.Active, daily.Companies.Single().Selected,
                        dailyTrigger.StartHourData, dailyTrigger.StartMinuteData, dailyTrigger.DaysIntervalData, dailyTrigger.DurationMinutesData, dailyTrigger.IntervalMinutesData });
                Assert.Equal(FinancialPosting.FinancialBatchSources.GeneralEntry, Assert.IsType<FinancialPosting>(daily.PostingSetupBase).BatchSource);
                var weekly = EntityBase.Get<PostingRoutine>("FORM-WEEKLY");
                var weeklyTrigger = Assert.IsType<WeeklyTrigger>(weekly.ScheduleMaster.Trigger);
                // DurationMinutesData 0 follows from the Repeat tick being off for this routine.
                Assert.Equal(new object[] { "RCVG00002", PostingRoutine.Operators.Equals, true, DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, 0 },
                    new object[] { weekly.BatchNumber, weekly.Operator, weekly.Companies.Single().Selected, weeklyTrigger.WeekDaysData, weeklyTrigger.DurationMinutesData });
                Assert.Equal(PurchasePosting.PurchaseBatchSources.ReceivingsTrxEntry, Assert.IsType<PurchasePosting>(weekly.PostingSetupBase).BatchSource);

                Assert.Empty(Click(form, "btnRoutineLookup_Click", Pick("FORM-DAILY")));
                // Loaded back through the lookup, the numbers come back as decimals (30m, 2m, 15m,
                // 60m) and the start time as "06:30".
                Assert.Equal(new object[] { "FORM-DAILY", "Financial", "General Entry", "Begins With", "GL", "ops@example.test", 30m, "Daily", "06:30", 2m, true, 15m, 60m, false },
                    Shown(form, "txtId", "cmbSeries", "cmbBatchSource", "cmbOperator", "txtBatchNumber", "txtEmail", "numericUpDownMaxPostTime", "cmbScheduleTask",
                        "dateTimePickerStartTime", "numericUpDownDaily", "chkRepeat", "numericUpDownRepeatMinutes", "numericUpDownRepeatDuration", "chkActive"));
                // Shown over the Daily routine, the Weekly one keeps none of its ticks.
                Assert.Empty(Click(form, "btnRoutineLookup_Click", Pick("FORM-WEEKLY")));
                // chkTuesday was never ticked, and chkRepeat stays off for this routine.
                Assert.Equal(new object[] { "FORM-WEEKLY", "Purchasing", "Receivings Trx Entry", "Equals", "RCVG00002", "Weekly", true, false, true, false },
                    Shown(form, "txtId", "cmbSeries", "cmbBatchSource", "cmbOperator", "txtBatchNumber", "cmbScheduleTask", "chkMonday", "chkTuesday", "chkFriday", "chkRepeat"));

                // A batch in Email status tied to the weekly routine makes the form refuse the
                // delete: the confirmation is answered Yes, then the refusal follows.
                var batch = new Batch { Id = "FORM00001", BatchSource = "Rcvg Trx Entry", Company = "TWO", PostingRoutine = weekly, Status = Batch.BatchStatus.Email, StartTime = DateTime.Now };
                batch.Save();
                try
                {
                    Assert.Equal(new[] { "Are you sure you want to delete this record?", "This posting routine is currently posting a batch and cannot be deleted at this time." },
                        Click(form, "btnDelete_Click"));
                }
                finally
                {
                    // Removed in the finally so the second delete below, and later tests, no
                    // longer see a posting batch.
                    batch.Delete();
                }
                Assert.NotNull(EntityBase.Get<PostingRoutine>("FORM-WEEKLY"));
                // Without the batch only the confirmation appears; the routine is gone and the id
                // box is emptied and enabled again.
                Assert.Single(Click(form, "btnDelete_Click"));
                Assert.Null(EntityBase.Get<PostingRoutine>("FORM-WEEKLY"));
                Assert.Equal(new object[] { "", true }, new object[] { Get<TextBox>(form, "txtId").Text, Get<TextBox>(form, "txtId").Enabled });

                Assert.Empty(Click(form, "btnRoutineLookup_Click", Pick("FORM-DAILY")));
                Get<CheckBox>(form, "chkActive").Checked = true;
                Run(form, "btnClear_Click");
                // Clear resets a loaded routine: id empty and editable, batch number and email
                // empty, schedule back to Immediate, and the Active tick removed.
                Assert.Equal(new object[] { "", true, "", "", "Immediate", false }, new object[] { Get<TextBox>(form, "txtId").Text, Get<TextBox>(form, "txtId").Enabled }
                    .Concat(Shown(form, "txtBatchNumber", "txtEmail", "cmbScheduleTask", "chkActive")));
            }
            finally
            {
                foreach (string id in new[] { "FORM-DAILY", "FORM-WEEKLY" })
                    EntityBase.Get<PostingRoutine>(id)?.Delete();
            }
        }

        [Fact]
        public void ChecksAnswerWithTheirMessages()
        {
            using (var form = new FormPostingRoutine())
            {
                form.Show();
                // Leaving an empty id box prompts for one.
                Assert.Equal(new[] { "Please enter a routine id." }, Click(form, "txtId_Leave"));
                // Focus moving to the lookup button leaves the id box without the prompt.
                Assert.Empty(Click(() => form.ActiveControl = Get<Button>(form, "btnRoutineLookup")));
                Assert.Empty(Click(form, "txtId_Leave"));
                NewRoutine(form, "FORM-CHECKS", "Financial", "General Entry", "Equals", "GLDAILY");
                // Each save that fails a schedule check shows that check's message followed by
                // this general one.
                const string required = "Please enter all required fields before saving.";
                Choose(form, "cmbScheduleTask", "Once", "cmbScheduleTask_SelectionChangeCommitted");
                // Yesterday, so the Once date is in the past.
                Get<DateTimePicker>(form, "dateTimePickerOnce").Value = DateTime.Today.AddDays(-1);
                Assert.Equal(new[] { "Please select a future date.", required }, Click(form, "btnSave_Click"));
                Choose(form, "cmbScheduleTask", "Weekly", "cmbScheduleTask_SelectionChangeCommitted");
                // Weekly with no day ticked.
                Assert.Equal(new[] { "You must select at least one day.", required }, Click(form, "btnSave_Click"));
                Get<CheckBox>(form, "chkMonday").Checked = Get<CheckBox>(form, "chkRepeat").Checked = true;
                // An interval equal to the duration (60 and 60) is refused: it must be strictly
                // smaller.
                Get<NumericUpDown>(form, "numericUpDownRepeatMinutes").Value = Get<NumericUpDown>(form, "numericUpDownRepeatDuration").Value = 60;
                Assert.Equal(new[] { "The repeating interval must be smaller than the duration.", required }, Click(form, "btnSave_Click"));
                Type(form, "txtBatchNumber", "");
                // With the batch number empty the test expects only the general message, although
                // the interval still equals the duration.
                Assert.Equal(new[] { required }, Click(form, "btnSave_Click"));
                // None of the failed saves stored the routine.
                Assert.Null(EntityBase.Get<PostingRoutine>("FORM-CHECKS"));
            }
        }

        [Fact]
        public void OnceRoutineIsDueOnItsChosenDateAndListedOnce()
        {
            var listed = new List<PostingRoutine>();
            // The form is given this list and the test checks it after the saves.
            using (var form = new FormPostingRoutine(listed))
            try
            {
                form.Show();
                NewRoutine(form, "FORM-ONCE", "Financial", "General Entry", "Equals", "GLDAILY");
                Choose(form, "cmbScheduleTask", "Once", "cmbScheduleTask_SelectionChangeCommitted");
                Get<DateTimePicker>(form, "dateTimePickerOnce").Value = DateTime.Today.AddDays(7);
                Get<DateTimePicker>(form, "dateTimePickerStartTime").Value = new DateTime(1900, 1, 1, 6, 30, 0);
                Assert.Empty(Click(form, "btnSave_Click"));
                // Seven days ahead plus 6.5 hours: the chosen date combined with the 6:30 start
                // time.
                Assert.Equal(DateTime.Today.AddDays(7).AddHours(6.5), EntityBase.Get<PostingRoutine>("FORM-ONCE").ScheduleMaster.NextRunDateTime);
                // Loaded and saved again, it stays listed once.
                Get<TextBox>(form, "txtId").Text = "FORM-ONCE";
                Assert.Empty(Click(form, "txtId_Leave"));
                Assert.Empty(Click(form, "btnSave_Click"));
                // Assert.Single fails if the second save added the routine again.
                Assert.Equal("FORM-ONCE", Assert.Single(listed).Id);
            }
            finally
            {
                EntityBase.Get<PostingRoutine>("FORM-ONCE")?.Delete();
            }
        }

        private static PostingRoutine Routine(string id, PostingSetupBase setup, PostingRoutine.Operators op, string batchNumber)
        {
            // Built in code without the form; the caller saves it. The trigger is set before
            // SyncRegisterCompanies runs.
            var routine = new PostingRoutine { Id = id, PostingSetupBase = setup, Operator = op, BatchNumber = batchNumber };
            routine.ScheduleMaster.Trigger = new ImmediateTrigger();
            routine.SyncRegisterCompanies();
            return routine;
        }

        private static string[] Rows(Form form)
        {
            // Keeps only the rows of this test's PREVIEW- routines so other data in the database
            // is ignored, and sorts them so the order is stable.
            return ((DataTable)Get<DataGridView>(form, "dataGridView1").DataSource).Rows.Cast<DataRow>().Where(r => r["Routine"].ToString().StartsWith("PREVIEW-"))
                .Select(r => r["BatchNumber"] + " " + r["Routine"] + " " + r["Company"]).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void PreviewListsTheMatchedBatchesNarrowedByRoutineAndCompany()
        {
            // Single throws unless exactly one purchase setup has this batch source.
            var receivings = Routine("PREVIEW-RCVG", EntityBase.GetList<PurchasePosting>().Single(p => p.BatchSource == PurchasePosting.PurchaseBatchSources.ReceivingsTrxEntry),
                PostingRoutine.Operators.BeginsWith, "RCVG");
            var inventory = Routine("PREVIEW-IV", EntityBase.GetList<InventoryPosting>().Single(p => p.BatchSource == InventoryPosting.InventoryBatchSources.TransactionEntry),
                PostingRoutine.Operators.Equals, "IVTRX00001");
            // A company the session cannot reach, so Display reports it as missing.
            inventory.Companies.Add(new GpCompany { CompanyId = 9, InterCompanyId = "NOPE", CompanyName = "Missing Company", PostingRoutine = inventory });
            receivings.Save();
            inventory.Save();
            string missing = "The current user does not have access to the following companies. All batches from these companies will not be displayed. "
                + Environment.NewLine + "Missing Company";
            try
            {
                using (var form = new FormPreview())
                {
                    form.Show();
                    // Display with all routines shows the access warning once and lists both RCVG
                    // batches (Begins With) and the one IV batch (Equals).
                    Assert.Equal(new[] { missing }, Click(form, "btnDisplay_Click"));
                    Assert.Equal(new[] { "IVTRX00001 PREVIEW-IV Lesson Company", "RCVG00001 PREVIEW-RCVG Lesson Company", "RCVG00002 PREVIEW-RCVG Lesson Company" }, Rows(form));

                    Get<RadioButton>(form, "rbtnRoutineSelect").Checked = true;
                    Assert.Empty(Click(form, "btnRoutineLookup_Click", Pick("PREVIEW-RCVG")));
                    Assert.Empty(Click(form, "btnDisplay_Click"));
                    // Narrowed to the receivings routine, the inventory batch drops out.
                    Assert.Equal(new[] { "RCVG00001 PREVIEW-RCVG Lesson Company", "RCVG00002 PREVIEW-RCVG Lesson Company" }, Rows(form));

                    Get<RadioButton>(form, "rbtnRoutineAll").Checked = true;
                    Get<RadioButton>(form, "rbtnCompanySelect").Checked = true;
                    Assert.Empty(Click(form, "btnCompanyLookup_Click", Pick("TWO")));
                    // Picking a company by its id fills the box with the company's name.
                    Assert.Equal("Lesson Company", Get<TextBox>(form, "txtCompany").Text);
                    Assert.Empty(Click(form, "btnDisplay_Click"));
                    Assert.Equal(3, Rows(form).Length);
                    // The other company holds none of these batches, so nothing is listed.
                    Assert.Empty(Click(form, "btnCompanyLookup_Click", Pick("ONE")));
                    Assert.Empty(Click(form, "btnDisplay_Click"));
                    Assert.Empty(Rows(form));
                }
            }
            finally
            {
                receivings.Delete();
                inventory.Delete();
            }
        }
    }
}
