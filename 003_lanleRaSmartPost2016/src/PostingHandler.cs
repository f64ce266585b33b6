/*
 * Polls for due posting routines and takes their GP batches through posting, report mailing and
 * cleanup, reporting progress through events to a BackgroundWorker host. StartNew picks active
 * routines that are past their next run time or have an immediate trigger. For each selected
 * company it queries for batches, keeps the idle and approved ones, and stores each as a Batch
 * record after removing old AA report files. IsRoutineBusy acts as both gate and state machine: it
 * returns true while any Batch record exists, and each call moves the first one a step from
 * Posting to Posted, to Email with a MailThread, then from Complete to deleted. StartNew waits on
 * it between steps, so batches go through one at a time; ForceClose ends those waits, and a
 * pending cancellation sets Cancel.
 */
using lanleRa.SmartPost2016.Reports;
using Microsoft.Dexterity.Shell;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using System.Diagnostics;
using lanleRa.SmartPost2016.GpAddIn;

namespace lanleRa.SmartPost2016
{
    public class PostingHandler
    {
        #region Delegates

        public delegate void RunStartingEventHandler(object sender, StartRunEventArgs e);

        public delegate void RunProgressedEventHandler(object sender, RunProgressEventArgs e);

        public delegate void RunEndedEventHandler(object sender, EndRunEventArgs e);

        public delegate void RunErrorEventHandler(object sender, RunErrorEventArgs e);

        public delegate void RunInformationEventHandler(object sender, RunInformationEventArgs e);
        #endregion

        #region Fields

        /// <summary>
        /// Supplied by StartBackground and read at each cancellation check in StartNew, so StartNew
        /// must not reach such a check before StartBackground has run.
        /// </summary>
        private BackgroundWorker _worker;
        private DoWorkEventArgs _doWorkEvents;
        private IList<string> _completedCompanies = new List<string>();
        /// <summary>
        /// Set the first time a batch overruns its routine's MaxPostTime and never cleared in this
        /// class, so one handler instance sends at most one run-time warning.
        /// </summary>
        private bool _warningEmailSent = false;

        #endregion

        #region Events

        public virtual event RunStartingEventHandler RunStarted;
        public virtual event RunProgressedEventHandler RunProgressed;
        public virtual event RunEndedEventHandler RunEnded;
        public virtual event RunErrorEventHandler Errored;
        public virtual event RunInformationEventHandler RunInformation;

        #endregion

        #region Properties

        /// <summary>
        /// Read only inside StartNew's busy-wait loops. Setting it makes StartNew return at its
        /// next wait instead of waiting for the current batch to finish.
        /// </summary>
        public bool ForceClose { get; set; }
        #endregion

        #region Public Method

        /// <summary>
        /// The ref parameters are only passed through and never reassigned. The handler itself is
        /// returned once the whole pass has finished.
        /// </summary>
        public virtual PostingHandler Run(ref BackgroundWorker worker, ref DoWorkEventArgs e)
        {
            StartBackground(ref worker, ref e);
            return this;
        }

        /// <summary>
        /// Keeps the worker and its event arguments for the cancellation checks, then runs one
        /// polling pass on the calling thread.
        /// </summary>
        public virtual void StartBackground(ref BackgroundWorker worker, ref DoWorkEventArgs e)
        {
            _doWorkEvents = e;
            _worker = worker;
            StartNew();
        }

        /// <summary>
        /// Returns at once while any Batch record remains, and that call to IsRoutineBusy also
        /// advances that batch one step.
        /// </summary>
        public virtual void StartNew()
        {
            if (IsRoutineBusy())
                return;

            // Deferred query: routines are loaded and filtered only at ToList below. A routine
            // qualifies when its schedule is active and either its next run time has passed or its
            // trigger is an ImmediateTrigger, whatever that time is.
            var routines = from routine in EntityBase.GetList<PostingRoutine>()
                           where routine.ScheduleMaster.Active &&
                                 (routine.ScheduleMaster.NextRunDateTime < DateTime.Now ||
                                 routine.ScheduleMaster.Trigger.GetType() == typeof(TaskScheduler.ImmediateTrigger))
                           select routine;
            // The first RunStarted event carries no routine id and no table.
            OnRunStarted(new StartRunEventArgs(string.Format("Searching for routines that are ready to post"), "", "", true, 0, 0, null));
            Thread.Sleep(500);
            IList<PostingRoutine> activeRoutines = routines.ToList();
            if (activeRoutines.Count == 0)
            {
                Thread.Sleep(500);
            }
            else
            {
                // Before each routine, and before each selected company inside it, the loop waits
                // until no Batch record is left, so the previous company's batches have been
                // posted, mailed and deleted.
                foreach (PostingRoutine activeRoutine in activeRoutines)
                {
                    while (IsRoutineBusy())
                    {
                        if (ForceClose)
                            return;
                        Thread.Sleep(2000);
                    }
                    // Cancellation is checked only between these steps. Setting Cancel before
                    // returning lets the worker finish as cancelled.
                    if (_worker.CancellationPending)
                    {
                        _doWorkEvents.Cancel = true;
                        return;
                    }
                    OnRunStarted(new StartRunEventArgs("Posting Routine found", activeRoutine.Id, "", true, 0, 0, null));
                    Thread.Sleep(500);
                    foreach (GpCompany selectedCompany in activeRoutine.Companies.Where(x => x.Selected))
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
                        OnRunStarted(new StartRunEventArgs("Posting Routine found", activeRoutine.Id, string.Format("Searching for batches in company {0} to post.", selectedCompany.CompanyName), true, 0, 0, null));
                        // Collects the kept batches for display; it is passed only with the
                        // "Batches found" event below.
                        DataTable outputTable = BuildBatchTable();
                        DataSet batches = new DataSet();
                        DataTable postingTable;
                        try
                        {
                            // Runs the routine's batch selection SQL for this company's
                            // InterCompanyId.
                            postingTable = GPQueryHelper.ExecuteSqlDataTable(activeRoutine.GetBatchSelectionQuery(), selectedCompany.InterCompanyId);
                        }
                        catch (InvalidOperationException ex) 
                        {
                            string body = "";
                            body = "The SQL Connection to Dynamics GP was lost, attempting to reconnect.";
                            body += "\n \n" + ex.Message;
                            if (ex.InnerException != null)
                                body += "\n" + ex.InnerException.Message;
                            body += "\n \n" + ex.StackTrace;
                            Setup.CreateEventLogEntry(body, EventLogEntryType.Error);
                            // A lost connection stops the search over this routine's remaining
                            // companies. The code after the company loop still moves the schedule
                            // on and saves the routine.
                            break;
                        }
                        catch (Exception exp)
                        {
                            // Any other query failure is treated as a permissions problem. The
                            // company is recorded, the admin is told, and the remaining companies
                            // are still searched.
                            GPQueryHelper.PostingErrorCompanies.Add(selectedCompany.InterCompanyId);
                            try
                            {
                                Setup.MailAdmin(string.Format("Error processing batches in company : {0}", selectedCompany.CompanyName),
                                                string.Format("User : {0} does not have sufficient privileges to access tables in company : {1}", GPQueryHelper.GpUserId, selectedCompany.CompanyName));
                            }
                            catch (Exception e)
                            {
                                // Admin not entered yet
                                string body = "";
                                body = string.Format("User : {0} does not have sufficient privileges to access tables in company : {1}", GPQueryHelper.GpUserId, selectedCompany.CompanyName);
                                body += "\n \n" + exp.Message;
                                if (exp.InnerException != null)
                                    body += "\n" + exp.InnerException.Message;
                                body += "\n \n" + exp.StackTrace;
                                Setup.CreateEventLogEntry(body, EventLogEntryType.Error);
                            }
                            continue;
                        }
                        // Named after the routine id, so the copy placed in the DataSet carries
                        // that name.
                        postingTable.TableName = activeRoutine.Id;
                        if (postingTable.Rows.Count > 0)
                        {
                            IList<DataRow> removeRows = new List<DataRow>();
                            foreach (DataRow row in postingTable.Rows)
                            {
                                string batchSource = row["BCHSOURC"].ToString().Trim();
                                string batchNumber = row["BACHNUMB"].ToString().Trim();
                                // A batch is kept only when GPQueryHelper reports it neither busy
                                // nor unapproved. Kept rows also go into outputTable with an empty
                                // status column.
                                if (GPQueryHelper.IsBatchBusy(batchNumber, batchSource, selectedCompany.InterCompanyId) ||
                                    !GPQueryHelper.IsBatchApproved(batchNumber, batchSource, selectedCompany.InterCompanyId))
                                {
                                    removeRows.Add(row);
                                }
                                else
                                {
                                    outputTable.Rows.Add(new object[]
                                                                {
                                                                    row["BACHNUMB"],
                                                                    row["BCHSOURC"],
                                                                    selectedCompany.InterCompanyId,
                                                                    activeRoutine.Id,
                                                                    ""
                                                                });
                                }

                            }
                            // Removal happens after the scan, because changing postingTable.Rows
                            // while the foreach enumerates it would throw.
                            foreach (var row in removeRows)
                            {
                                postingTable.Rows.Remove(row);
                            }
                            if (postingTable.Rows.Count > 0)
                            {
                                // batches is created anew for each company, so it holds at most
                                // this one table; an empty DataSet means there is nothing here to
                                // post.
                                batches.Tables.Add(postingTable.Copy());
                            }
                        }
                        // After the pause, the outer loop moves on to the next selected company
                        // rather than searching this one again.
                        if (batches.Tables.Count == 0)
                        {
                            // none found, wait and look again
                            Thread.Sleep(2000);
                            OnRunStarted(new StartRunEventArgs(string.Format("Searching for routines that are ready to post"), "", "", true, 0, 0, null));
                            continue;
                        }

                        OnRunStarted(new StartRunEventArgs(string.Format("Posting Routine found"), activeRoutine.Id, string.Format("Batches found in company {0}.", selectedCompany.CompanyName), true, 0, 0, outputTable));
                        foreach (DataTable table in batches.Tables)
                        {
                            // Like the other wait loops, this one stops when ForceClose is set.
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
                            foreach (DataRow row in table.Rows)
                            {
                                // The batch saved for the previous row keeps IsRoutineBusy true
                                // until it has been mailed and deleted, so each row waits here for
                                // that first.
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
                                // Stored as NewBatch with the current time. StartTime is what the
                                // MaxPostTime warning in IsRoutineBusy measures from.
                                Batch batch = new Batch
                                   {
                                       Id = row["BACHNUMB"].ToString().Trim(),
                                       BatchSource = row["BCHSOURC"].ToString().Trim(),
                                       Company = selectedCompany.InterCompanyId,
                                       Status = Batch.BatchStatus.NewBatch,
                                       PostingRoutine = activeRoutine,
                                       StartTime = DateTime.Now
                                   };
                                batch.Save();

                                // Clears leftover AA and GL report files, so MailThread's wait for
                                // them only succeeds on files written after this point.
                                DeleteAaReport(batch);
                            }
                        }
                        Thread.Sleep(1000);
                    }
                    // Immediate triggers keep their run time and stay due on every pass while
                    // active. Other triggers get a new next run time, and a run-once trigger is
                    // also switched off.
                    if (activeRoutine.ScheduleMaster.Trigger.GetType() != typeof(TaskScheduler.ImmediateTrigger))
                        activeRoutine.ScheduleMaster.SetNextRunDateTime();
                    if (activeRoutine.ScheduleMaster.Trigger.GetType() == typeof(TaskScheduler.RunOnceTrigger))
                    {
                        activeRoutine.ScheduleMaster.Active = false;
                    }
                    activeRoutine.Save();
                    Thread.Sleep(3000);
                }
            }
        }

        /// <summary>
        /// Returns false only when no Batch record exists. Each call looks at the first stored
        /// batch and moves it one step. Posting becomes Posted once GPQueryHelper no longer reports
        /// it active, Posted becomes Email and starts MailThread, Email waits for MailThread to set
        /// Complete, and Complete has its reports and record deleted. Any other status, such as
        /// NewBatch, only waits and may send the run-time warning.
        /// </summary>
        private bool IsRoutineBusy()
        {
            IList<Batch> batches = EntityBase.GetList<Batch>();
            if (batches.Count > 0)
            {
                Batch batch = batches[0];
                if (batch.Status == Batch.BatchStatus.Posting)
                {
                    OnRunProgressed(new RunProgressEventArgs("Posting Batch: " + batch.Id, batch.Id, batch.BatchSource, batch.PostingRoutine.Id, batch, true));
                    // Email is set only for the progress event that follows. Posted is the status
                    // saved, so the next call is the one that sends the mail.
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
                    
                else if (batch.Status == Batch.BatchStatus.Posted)
                {
                    OnRunProgressed(new RunProgressEventArgs("Emailing Batch Reports: " + batches[0].Id, batch.Id, batch.BatchSource, batch.PostingRoutine.Id, batch, true));
                    // Saved as Email before the thread starts, so later calls fall into the
                    // waiting branch rather than starting a second mailing.
                    batch.Status = Batch.BatchStatus.Email;
                    batch.Save();
                    Mail(batch);
                    Thread.Sleep(1000);
                    return true;
                }
                    
                else if (batch.Status == Batch.BatchStatus.Email)
                {
                    OnRunProgressed(new RunProgressEventArgs("Emailing Batch Reports: " + batches[0].Id, batch.Id, batch.BatchSource, batch.PostingRoutine.Id, batch, true));
                    Thread.Sleep(1000);
                    return true;
                }
                else if (batch.Status == Batch.BatchStatus.Complete)
                {
                    // Returns true after deleting, so the caller waits one more pass, which then
                    // sees the next record or none.
                    DeleteReports(batch);
                    batch.Delete();
                    return true;
                }
                else if (batch.Status != Batch.BatchStatus.Posted)
                {
                    // A MaxPostTime of 0 turns the warning off. For example, a batch started at
                    // 10:00 under a routine with MaxPostTime 30 triggers the warning on the first
                    // check after 10:30.
                    if (batch.PostingRoutine.MaxPostTime != 0 && !_warningEmailSent)
                    {
                        if (batch.StartTime.AddMinutes(batch.PostingRoutine.MaxPostTime) < DateTime.Now)
                        {
                            _warningEmailSent = true;
                            MailMessage message = new MailMessage();
                            try
                            {
                                // With no recipients, nothing is sent, but _warningEmailSent is
                                // already true, so no later warning follows.
                                if (!string.IsNullOrEmpty(batch.PostingRoutine.EmailAddress))
                                {
                                    string[] toAddress = batch.PostingRoutine.EmailAddress.Split(';');
                                    foreach (string address in toAddress)
                                    {
                                        if (!string.IsNullOrEmpty(address))
                                            message.To.Add(new MailAddress(address));
                                    }
                                    message.From = new MailAddress(Setup.Instance.ServiceEmail);
                                    message.Subject = string.Format("Warning: Batch {0} in company {1}.", batch.Id, batch.Company);
                                    message.Body = string.Format("Batch {0} in company {1} has been running for longer than the estimated run time.",
                                                                    batch.Id, batch.Company);
                                    message.Body += Environment.NewLine;
                                    Setup.AdminMailClient.Send(message);
                                }
                            }
                            catch (Exception e)
                            {
                                Setup.CreateEventLogEntry(string.Format("Could not send the run time warning for batch : {0} in company : {1}", batch.Id, batch.Company) +
                                    Environment.NewLine + e.Message, EventLogEntryType.Error);
                            }
                            finally
                            {
                                message.Dispose();
                            }
                        }
                    }
                    // Other statuses are reported as posting whether or not a warning went out.
                    OnRunProgressed(new RunProgressEventArgs("Posting Batch: " + batches[0].Id, batch.Id, batch.BatchSource, batch.PostingRoutine.Id, batch, true));
                    Thread.Sleep(1000);
                    return true;
                }
                return true;
            }
            return false;
        }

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

        #region Event Raising

        /// <summary>
        /// Each raiser passes this handler as sender. The protected handlers above forward incoming
        /// arguments to these raisers, so subscribers see this handler as the sender.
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

        #region Save

        /// <summary>
        /// Starts MailThread.Process on a new thread and returns without joining it. Progress is
        /// followed only through the batch's saved status, which IsRoutineBusy polls.
        /// </summary>
        private static void Mail(Batch batch)
        {
            MailThread mailing = new MailThread(batch);
            Thread t = new Thread(mailing.Process);
            t.Start();
        }

        /// <summary>
        /// Report files are removed here only when the DeleteReports setting is true.
        /// </summary>
        private static void DeleteReports(Batch batch)
        {
            try
            {
                if (Setup.Instance.DeleteReports)
                {
                    foreach (Report report in batch.PostingRoutine.PostingSetupBase.Reports)
                    {
                        if (report.Enabled)
                        {
                            string path = Setup.Instance.ReportPath + "\\" ;
                            // Rebuilds the names MailThread used, with NextRunNumber - 1 because
                            // MailThread increments the number when it finishes. For example, a
                            // batch mailed as run 7 is cleaned up while NextRunNumber reads 8.
                            string fileName = string.Format(report.ReportValue, path, RoutineHelper.ReplaceInvalidCharacters(batch.Id), 
                                batch.PostingRoutine.NextRunNumber - 1, GPQueryHelper.CurrentCompanyIntId);
                            //Replace extension to support all output types
                            fileName = fileName.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);

                            // Remove all tags
                            fileName = fileName.Replace("TTFFT  12:", string.Empty);
                            // Both tag strings are stripped by literal replacement, wherever they
                            // occur in the name.
                            fileName = fileName.Replace("TFFFT  12:", string.Empty);

                            // A missing file is no error for File.Delete. Any other failure
                            // abandons the remaining reports and is logged, and DeleteAaReport
                            // still runs afterwards.
                            File.Delete(fileName);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Setup.CreateEventLogEntry(string.Format("Could not delete reports for batch : {0}", batch.Id) +
                    Environment.NewLine + exp.Message, EventLogEntryType.Error);
            }
            DeleteAaReport(batch);
        }

        private static void DeleteAaReport(Batch batch)
        {
            try
            {
                // Each deletion has its own try, so a failure on the AA report does not stop the
                // GL journal file from being removed. Errors are dropped without logging.
                string aaReportName = Setup.Instance.ReportPath + "\\" + batch.PostingRoutine.PostingSetupBase.GetAaReportName();
                aaReportName = aaReportName.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
                File.Delete(aaReportName);
            }
            catch (Exception e)
            {
                // Exception may happen for various reasons
            }
            try
            {
                string aaGlReportName = Setup.Instance.ReportPath + "\\GLJournalEntry.htm";
                aaGlReportName = aaGlReportName.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
                File.Delete(aaGlReportName);
            }
            catch (Exception e)
            {
                // Exception may happen for various reasons
            }
        }
        #endregion

        #region BuildBatchTable

        /// <summary>
        /// Columns match, in order, the five values StartNew adds for each kept batch: number,
        /// source, company id, routine id and a blank status.
        /// </summary>
        private static DataTable BuildBatchTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Batch Number");
            table.Columns.Add("Batch Source");
            table.Columns.Add("Company");
            table.Columns.Add("Posting Routine");
            table.Columns.Add("Status");
            return table;
        }

        #endregion
    }
}
