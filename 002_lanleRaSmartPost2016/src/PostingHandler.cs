/*
 * Finds posting routines that are due, queues their GP batches one at a time as stored Batch
 * records, and drives each record through its posting, email and cleanup states. StartBackground
 * stores the BackgroundWorker and its DoWork arguments, then StartNew makes one pass. For each due
 * routine and each selected company, that pass runs the routine's batch query, keeps the batches
 * GP reports as approved and not busy, and saves each one as a NewBatch record. Before every step
 * it calls IsRoutineBusy, which looks only at the first stored Batch, advances its status and
 * returns true while any record exists. ForceClose and worker cancellation both end the pass
 * early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Data;
using System.ComponentModel;
using System.Net.Mail;
using System.IO;


namespace lanleRa.SmartPost2016
{
    public class PostingHandler
    {
        #region eventHandlers

        /// <summary>
        /// The raisers below invoke these events directly, so a handler must be attached to each
        /// event that gets raised before StartNew runs.
        /// </summary>
        public virtual event RunProgressedEventHandler RunProgressed;
        public virtual event RunStartingEventHandler RunStarted;
        public virtual event RunEndedEventHandler RunEnded;
        public virtual event RunErrorEventHandler Errored;
        public virtual event RunInformationEventHandler RunInformation;

        #endregion

        
        #region Properties

        private BackgroundWorker _worker;
        private DoWorkEventArgs _doWorkEvents;
        private IList<string> _completedCompanies = new List<string>();

        /// <summary>
        /// When set, the busy-wait loops return.
        /// </summary>
        public bool ForceClose { get; set; }
        #endregion

        /// <summary>
        /// Returns the handler itself. The ref parameters are only stored; they are not reassigned.
        /// </summary>
        public virtual PostingHandler Run(ref BackgroundWorker worker, ref DoWorkEventArgs e)
        {
            StartBackground(ref worker, ref e);
            return this;
        }

        /// <summary>
        /// StartNew reads both fields when it checks for cancellation, so they are set before it
        /// runs.
        /// </summary>
        public virtual void StartBackground(ref BackgroundWorker worker, ref DoWorkEventArgs e)
        {
            _doWorkEvents = e;
            _worker = worker;
            StartNew();
        }

        /// <summary>
        /// Once set, this flag stays set for the lifetime of the handler, so at most one run-time
        /// warning is sent across all batches.
        /// </summary>
        private bool _warningEmailSent = false;

        /// <summary>
        /// Makes one pass over the due routines. Within the pass, a new batch is queued only after
        /// IsRoutineBusy reports that no Batch record is left.
        /// </summary>
        public virtual void StartNew()
        {
            // A Batch record left from an earlier pass makes this pass end at once, after
            // IsRoutineBusy has advanced that record by one step.
            if (IsRoutineBusy())
                return;

            OnRunStarted(new StartRunEventArgs(string.Format("Searching for routines that are ready to post"), "", "", true, 0, 0, null));
            Thread.Sleep(500);

            // A routine is due when it is active and either its next run time has passed or it has
            // an immediate trigger. For example, a NextRunDateTime of 08:00 checked at 08:05
            // selects it.
            var routines = EntityBase.GetList<PostingRoutine>()
                                .Where(x => x.ScheduleMaster.Active &&
                                            (x.ScheduleMaster.NextRunDateTime < DateTime.Now || x.ScheduleMaster.Trigger.GetType() == typeof(TaskScheduler.ImmediateTrigger))).ToList();

            // With nothing due, the pass ends after a half-second pause.
            if (routines.Count == 0)
            {
                Thread.Sleep(500);
                return;
            }

            foreach (var routine in routines)
            {
                // ForceClose returns from inside this wait. The routine save at the end of the
                // loop is then skipped, so its schedule is left unchanged.
                while (IsRoutineBusy())
                {
                    if (ForceClose)
                        return;
                    Thread.Sleep(2000);
                }
                    

                // Setting Cancel on the DoWork arguments makes the BackgroundWorker report the run
                // as cancelled.
                if (_worker.CancellationPending)
                {
                    _doWorkEvents.Cancel = true;
                    return;
                }

                OnRunStarted(new StartRunEventArgs("Posting Routine found", routine.Id, "", true, 0, 0, null));
                Thread.Sleep(500);

                // Only companies marked Selected are searched for batches.
                foreach (var company in routine.Companies.Where(x => x.Selected == true))
                {
                    while (IsRoutineBusy())
                    {
                        if (ForceClose)
                            return;
                        Thread.Sleep(2000);
                    }

                    if (_worker.CancellationPending)
                    {
                        _doWorkEvents.Cancel = true;
                        return;
                    }

                    // An unregistered add-in posts only for the company whose InterCompanyId
                    // matches _LessonCompanyInterID. Other companies are skipped without a
                    // message.
                    if (GpAddIn.GpAddIn.Instance._isRegistered ||
                        company.InterCompanyId == GpAddIn.GpAddIn.Instance._LessonCompanyInterID)
                    {
                        OnRunStarted(new StartRunEventArgs("Posting Routine found", routine.Id, string.Format("Searching for batches in company {0} to post.", company.CompanyName), true, 0, 0, null));


                        var selectedBatches = BuildBatchTable();
                        var batchesSet = new DataSet();
                        DataTable batchesTable;
                        try
                        {
                            // The routine supplies the selection query. Each row it returns must
                            // have BACHNUMB and BCHSOURC columns, which are read below.
                            batchesTable = GPQueryHelper.ExecuteSqlDataTable(routine.GetBatchSelectionQuery(), company.InterCompanyId);
                        }
                        catch (InvalidOperationException oe)
                        {
                            var errorMessage = "The SQL Connection to Dynamics GP was lost, attempting to reconnect.";
                            errorMessage += "\n \n" + oe.Message;
                            if (oe.InnerException != null)
                                errorMessage += "\n" + oe.InnerException.Message;
                            errorMessage += "\n \n" + oe.StackTrace;
                            Setup.CreateEventLogEntry(errorMessage, System.Diagnostics.EventLogEntryType.Error);
                            // The break leaves the company loop for this routine only. The
                            // schedule below is still advanced and saved, so the remaining
                            // companies are searched the next time this routine is selected.
                            break;
                        }
                        catch (Exception ex)
                        {
                            // Any other query failure marks the company as failing. The admin is
                            // told it is a privilege problem, and if that mail fails, the details
                            // go to the event log instead. The remaining companies are still
                            // searched.
                            GPQueryHelper.PostingErrorCompanies.Add(company.InterCompanyId);
                            try
                            {
                                Setup.MailAdmin(
                                                string.Format("Error processing batches in company : {0}", company.CompanyName),
                                                string.Format("User : {0} does not have sufficient privileges to access tables in company : {1}",
                                                                GPQueryHelper.GpUserId, company.CompanyName));
                            }
                            catch (Exception)
                            {
                                var errorMessage = string.Format("User : {0} does not have sufficient privileges to access tables in company : {1}",
                                                                GPQueryHelper.GpUserId, company.CompanyName);
                                errorMessage += "\n \n" + ex.Message;
                                if (ex.InnerException != null)
                                    errorMessage += "\n" + ex.InnerException.Message;
                                errorMessage += "\n \n" + ex.StackTrace;
                                Setup.CreateEventLogEntry(errorMessage, System.Diagnostics.EventLogEntryType.Error);
                            }
                            continue;
                        }
                        // The table is named after the routine id.
                        batchesTable.TableName = routine.Id;
                        if (batchesTable.Rows.Count > 0)
                        {
                            // Rows to drop are collected first and removed after the loop, because
                            // removing from Rows while enumerating it throws.
                            IList<DataRow> routineRowsToDelete = new List<DataRow>();
                            foreach (DataRow batchRow in batchesTable.Rows)
                            {
                                var batchSource = batchRow["BCHSOURC"].ToString().Trim();
                                var batchId = batchRow["BACHNUMB"].ToString().Trim();
                                // A batch is kept only when GP reports it as not busy and as
                                // approved.
                                if (GPQueryHelper.IsBatchBusy(batchId, batchSource, company.InterCompanyId) ||
                                    !GPQueryHelper.IsBatchApproved(batchId, batchSource, company.InterCompanyId))
                                {
                                    routineRowsToDelete.Add(batchRow);
                                }
                                else
                                {
                                    // The kept batches are also copied into the display table, in
                                    // BuildBatchTable column order with an empty Status, and
                                    // passed out through RunStarted.
                                    selectedBatches.Rows.Add(batchRow["BACHNUMB"], batchRow["BCHSOURC"], company.InterCompanyId, routine.Id, "");
                                }
                            }
                            foreach (DataRow row in routineRowsToDelete)
                            {
                                batchesTable.Rows.Remove(row);
                            }
                            if (batchesTable.Rows.Count > 0)
                            {
                                var data = batchesTable.Copy();
                                batchesSet.Tables.Add(data);
                            }
                        }
                        // batchesSet is created anew for each company, so it holds either this
                        // company's filtered table or nothing.
                        if (batchesSet.Tables.Count == 0)
                        {
                            Thread.Sleep(2000);
                            OnRunStarted(new StartRunEventArgs("Searching for routines that are ready to post", "", "", true, 0, 0, null));
                        }
                        else
                        {
                            OnRunStarted(new StartRunEventArgs(string.Format("Posting Routine found"), routine.Id,
                                    string.Format("Batches found in company {0}.", company.CompanyName), true, 0, 0, selectedBatches));

                            foreach (DataTable table in batchesSet.Tables)
                            {
                                while (IsRoutineBusy())
                                {
                                    if (ForceClose)
                                        return;
                                    Thread.Sleep(1000);
                                }

                                if (_worker.CancellationPending)
                                {
                                    _doWorkEvents.Cancel = true;
                                    return;
                                }
                                // Rows are queued one at a time. After the first record is saved,
                                // IsRoutineBusy returns true on each call until that record
                                // reaches Complete and is deleted, so the next row waits above.
                                foreach (DataRow batchrow in table.Rows)
                                {
                                    while (IsRoutineBusy())
                                    {
                                        if (ForceClose)
                                            return;
                                        Thread.Sleep(1000);
                                    }
                                    if (_worker.CancellationPending)
                                    {
                                        _doWorkEvents.Cancel = true;
                                        return;
                                    }
                                    // The new record starts as NewBatch. In IsRoutineBusy that
                                    // status falls into the catch-all branch, which only reports
                                    // progress and checks the run-time limit until the status
                                    // changes.
                                    var nextBatch = new Batch
                                    {
                                        Id = batchrow["BACHNUMB"].ToString().Trim(),
                                        BatchSource = batchrow["BCHSOURC"].ToString().Trim(),
                                        Company = company.InterCompanyId,
                                        Status = Batch.BatchStatus.NewBatch,
                                        PostingRoutine = routine,
                                        StartTime = DateTime.Now
                                    };
                                    nextBatch.Save();
                                    // Removing the analytical and GL journal files here means
                                    // MailThread's wait, which checks only that a file exists and
                                    // can be opened for writing, succeeds only for files written
                                    // after this point.
                                    DeleteAaReport(nextBatch);
                                }
                            }
                            Thread.Sleep(1000);
                        }

                    }

                }

                // Immediate-trigger routines keep no next run time; the filter above selects them
                // on every pass.
                if (routine.ScheduleMaster.Trigger.GetType() != typeof(TaskScheduler.ImmediateTrigger))
                {
                    routine.ScheduleMaster.SetNextRunDateTime();
                }

                // A run-once routine is deactivated after this pass, so the Active filter drops it
                // from later passes.
                if (routine.ScheduleMaster.Trigger.GetType() == typeof(TaskScheduler.RunOnceTrigger))
                {
                    routine.ScheduleMaster.Active = false;
                }

                // The routine is saved once, after all its companies. An early return for
                // ForceClose or cancellation skips this save, so the routine is selected again
                // next time.
                routine.Save();
                Thread.Sleep(3000);
            }
        }



        /// <summary>
        /// Returns true whenever any Batch record is stored, and moves the first record one step
        /// through its states on each call: Posting, then Posted, then Email, then Complete, then
        /// deleted. Returns false only when no records are left.
        /// </summary>
        private bool IsRoutineBusy()
        {
            // Only the first record in the list is examined; any further records just keep the
            // result true.
            var activeBatches = EntityBase.GetList<Batch>();
            if (activeBatches.Count > 0)
            {
                var batch = activeBatches[0];
                if (batch.Status == Batch.BatchStatus.Posting)
                {
                    OnRunProgressed(new RunProgressEventArgs("Posting Batch: " + batch.Id, batch.Id, batch.BatchSource, batch.PostingRoutine.Id, batch, true));


                    // While GP still shows the batch active, its status stays Posting. Once it is
                    // no longer active, the Email progress event is raised and the record is saved
                    // as Posted; the mail itself starts on the next call.
                    if (!GPQueryHelper.IsBatchActive(batch.Id, batch.BatchSource, batch.Company))
                    {
                        batch.Status = Batch.BatchStatus.Email;
                        OnRunProgressed(new RunProgressEventArgs("Emailing Batch Reports: " + batch.Id, batch.Id, batch.BatchSource, batch.PostingRoutine.Id, batch, true));

                        batch.Status = Batch.BatchStatus.Posted;
                        batch.Save();
                    }
                    Thread.Sleep(1000);

                    return true;
                }
                // The record is saved as Email before the mail thread starts, so later calls take
                // the Email branch and wait rather than starting a second thread.
                if (batch.Status == Batch.BatchStatus.Posted)
                {
                    OnRunProgressed(new RunProgressEventArgs("Emailing Batch Reports: " + activeBatches[0].Id, batch.Id, batch.BatchSource, batch.PostingRoutine.Id, batch, true));
                    batch.Status = Batch.BatchStatus.Email;
                    batch.Save();
                    Mail(batch);
                    Thread.Sleep(1000);
                    return true;
                }

                // The wait lasts until MailThread's finally block saves the batch as Complete.
                if (batch.Status == Batch.BatchStatus.Email) //Email thread is running to this batch.
                {
                    OnRunProgressed(new RunProgressEventArgs("Emailing Batch Reports: " + activeBatches[0].Id, batch.Id, batch.BatchSource, batch.PostingRoutine.Id, batch, true));
                    Thread.Sleep(1000);
                    return true;
                }
                // Complete is set by MailThread's finally block. The reports are removed before
                // the record, and true is still returned; the caller's next call finds an empty
                // list and stops waiting.
                if (batch.Status == Batch.BatchStatus.Complete)
                {
                    DeleteReports(batch);
                    batch.Delete();
                    return true;
                }
                // Every other status, such as NewBatch, ends up in this branch.
                if (batch.Status != Batch.BatchStatus.Posted)
                {
                    // A MaxPostTime of zero turns the warning off. For example, a StartTime of
                    // 09:00 with a MaxPostTime of 30 sends the warning on the first call after
                    // 09:30.
                    if (batch.PostingRoutine.MaxPostTime != 0 && !_warningEmailSent)
                    {
                        if (batch.StartTime.AddMinutes(batch.PostingRoutine.MaxPostTime) < DateTime.Now)
                        {
                            // The flag is set before sending, so a failed send is logged once and
                            // not retried.
                            _warningEmailSent = true;
                            var myMessage = new MailMessage();
                            try
                            {
                                if (!string.IsNullOrEmpty(batch.PostingRoutine.EmailAddress))
                                {
                                    // Addresses are split on semicolons, as in MailThread. With no
                                    // address configured, nothing is sent, but the flag stays set.
                                    foreach (var emailAddress in batch.PostingRoutine.EmailAddress.Split(';'))
                                    {
                                        if (!string.IsNullOrEmpty(emailAddress))
                                            myMessage.To.Add(new MailAddress(emailAddress));
                                    }
                                    myMessage.From = new MailAddress(Setup.Instance.ServiceEmail);
                                    myMessage.Subject = string.Format("Warning: Batch {0} in company {1}.", batch.Id, batch.Company);
                                    myMessage.Body = string.Format("Batch {0} in company {1} has been running for longer than the estimated run time.", batch.Id, batch.Company);
                                    myMessage.Body += Environment.NewLine;
                                    Setup.AdminMailClient.Send(myMessage);
                                }
                            }
                            catch (Exception mailEx)
                            {
                                Setup.CreateEventLogEntry(string.Format("Could not send the run time warning for batch : {0} in company : {1}", batch.Id, batch.Company) + Environment.NewLine + mailEx.Message, System.Diagnostics.EventLogEntryType.Error);
                            }
                            finally
                            {
                                myMessage.Dispose();
                            }
                        }
                    }
                    // This progress event is raised on every call in this branch, whether or not a
                    // warning was sent.
                    OnRunProgressed(new RunProgressEventArgs("Posting Batch: " + activeBatches[0].Id, batch.Id, batch.BatchSource, batch.PostingRoutine.Id, batch, true));
                    Thread.Sleep(1000);
                    return true;
                }

                return true;
            }
            return false;
        }

        #region Events

        /// <summary>
        /// These handlers only forward to the raisers below, which report this handler as the
        /// sender.
        /// </summary>
        protected virtual void run_Started(object sender, StartRunEventArgs e)
        {
            OnRunStarted(e);
        }

        protected virtual void run_Progressed(object sender, RunProgressEventArgs e)
        {
            OnRunProgressed(e);
        }

        protected virtual void RunErrored(object sender, RunErrorEventArgs e)
        {
            OnRunErrored(e);
        }

        protected virtual void ActiveRunEnded(object sender, EndRunEventArgs e)
        {
            OnRunEnd(e);
        }

        #endregion

        #region EventRaisers

        /// <summary>
        /// The event is invoked without a null check, so it needs a subscriber.
        /// </summary>
        protected virtual void OnRunStarted(StartRunEventArgs e)
        {
            RunStarted(this, e);
        }

        protected virtual void OnRunProgressed(RunProgressEventArgs e)
        {
            RunProgressed(this, e);
        }

        protected virtual void OnRunErrored(RunErrorEventArgs e)
        {
            Errored(this, e);
        }

        protected virtual void OnRunEnd(EndRunEventArgs e)
        {
            RunEnded(this, e);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each posted batch gets a new thread running MailThread.Process, so IsRoutineBusy returns
        /// without waiting for the mail. The Email status keeps later calls from starting another
        /// thread.
        /// </summary>
        private static void Mail(Batch batch)
        {            
            var thread = new Thread(new MailThread(batch).Process);
            thread.Start();
        }
        
        private static void DeleteReports(Batch batch)
        {
            try
            {
                // Report files are deleted only when the DeleteReports setting is true.
                if (Setup.Instance.DeleteReports)
                {
                    foreach (var report in batch.PostingRoutine.PostingSetupBase.Reports)
                    {
                        if (report.Enabled)
                        {
                            var path = Setup.Instance.ReportPath + "\\";
                            // The names are formatted with the same placeholders MailThread used,
                            // but with NextRunNumber - 1, because MailThread incremented the
                            // number after naming the files. The two fixed fragments are stripped
                            // from the formatted name before deleting.
                            File.Delete(string.Format(report.ReportValue, path, RoutineHelper.ReplaceInvalidCharacters(batch.Id), batch.PostingRoutine.NextRunNumber - 1, GPQueryHelper.CurrentCompanyIntId)
                                            .Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType)
                                            .Replace("TTFFT  12:", string.Empty)
                                            .Replace("TFFFT  12:", string.Empty));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure on any report ends this loop, so the remaining reports are not
                // deleted. It is logged, and the batch is still deleted by the caller.
                Setup.CreateEventLogEntry(string.Format("Could not delete reports for batch : {0}", batch.Id) + Environment.NewLine + e.Message, System.Diagnostics.EventLogEntryType.Error);
            }

            // This runs even when the DeleteReports setting is off or the loop above failed.
            DeleteAaReport(batch);
        }

        /// <summary>
        /// Each delete has its own try, so a failure on the analytical report does not stop the GL
        /// journal delete. Both sets of errors are ignored.
        /// </summary>
        private static void DeleteAaReport(Batch batch)
        {
            try
            {
                File.Delete((Setup.Instance.ReportPath + "\\" + batch.PostingRoutine.PostingSetupBase.GetAaReportName()).Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType));
            }
            catch (Exception){}

            try
            {
                File.Delete((Setup.Instance.ReportPath + "\\" + "GLJournalEntry.htm").Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType));
            }
            catch (Exception){}
        }

        /// <summary>
        /// The column order matches the values added for each kept batch in StartNew. Columns added
        /// by name alone have the string type.
        /// </summary>
        private static DataTable BuildBatchTable()
        {
            var batchTable = new DataTable();
            batchTable.Columns.Add("Batch Number");
            batchTable.Columns.Add("Batch Source");
            batchTable.Columns.Add("Company");
            batchTable.Columns.Add("Posting Routine");
            batchTable.Columns.Add("Status");
            return batchTable;
        }

        #endregion

        public delegate void RunEndedEventHandler(object sender, EndRunEventArgs e);
        public delegate void RunErrorEventHandler(object sender, RunErrorEventArgs e);
        public delegate void RunInformationEventHandler(object sender, RunInformationEventArgs e);
        public delegate void RunProgressedEventHandler(object sender, RunProgressEventArgs e);
        public delegate void RunStartingEventHandler(object sender, StartRunEventArgs e);

    }
}
