/*
 * Drives the posting cycle on a BackgroundWorker thread: StartNew finds active routines that are
 * due or have an immediate trigger, queries each selected company for matching batches, drops
 * batches that are busy or not approved, and saves the rest as new Batch records. Between steps it
 * polls IsRoutineBusy, which looks only at the first stored batch and moves it through Posting,
 * Posted, Email and Complete, starting a mail thread and deleting report files along the way.
 * While a batch exists the loops sleep and poll again, leaving early only when ForceClose is set
 * or the worker asks to cancel. Progress reaches subscribers through the RunStarted and
 * RunProgressed events. After each routine its next run time is written onto the stored copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using lanleRa.SmartPost2016.GpAddIn;
using Application = System.Windows.Forms.Application;
using System.IO;


namespace lanleRa.SmartPost2016
{
  /// <summary>
  /// One instance holds one worker, its DoWorkEventArgs and a once-only warning flag, so it serves
  /// one background run.
  /// </summary>
  public class PostingHandler
  {
    #region Delegates

    /// <summary>
    /// Each of the five delegate types pairs the sender with its own EventArgs type; the events
    /// below keep them in private fields.
    /// </summary>
    public delegate void RunEndedEventHandler(object sender, EndRunEventArgs e);

    public delegate void RunErrorEventHandler(object sender, RunErrorEventArgs e);

    public delegate void RunInformationEventHandler(object sender, RunInformationEventArgs e);

    public delegate void RunProgressedEventHandler(object sender, RunProgressEventArgs e);

    public delegate void RunStartingEventHandler(object sender, StartRunEventArgs e);

    #endregion Delegates

    IList<String> _completedCompanies = new List<String>();

    #region Interface Implementations

    #endregion Interface Implementations

    #region Events

    /// <summary>
    /// Backing list of RunProgressed handlers; IsRoutineBusy raises it on most status polls.
    /// </summary>
    private RunProgressedEventHandler _runProgressed;

    /// <summary>
    /// Add and remove build a new handler list and publish it with Interlocked.CompareExchange,
    /// retrying when another thread replaced the field between the read and the exchange, so
    /// concurrent subscriptions are not lost and no lock is taken. The four events below use the
    /// same loop.
    /// </summary>
    public virtual event RunProgressedEventHandler RunProgressed
    {
      add
      {
        RunProgressedEventHandler handler2;
        var runProgressed = _runProgressed;
        do
        {
          handler2 = runProgressed;
          var handler3 = (RunProgressedEventHandler)Delegate.Combine(handler2, value);
          // CompareExchange returns the value it found; if that is not the snapshot that was
          // combined, the loop starts over with the newer list.
          runProgressed = Interlocked.CompareExchange(ref _runProgressed, handler3, handler2);
        } while ((object)runProgressed != (object)handler2);
      }
      remove
      {
        RunProgressedEventHandler handler2;
        var runProgressed = _runProgressed;
        do
        {
          handler2 = runProgressed;
          var handler3 = (RunProgressedEventHandler)Delegate.Remove(handler2, value);
          runProgressed = Interlocked.CompareExchange(ref _runProgressed, handler3, handler2);
        } while ((object)runProgressed != (object)handler2);
      }
    }

    /// <summary>
    /// Backing list for RunStarted; StartNew raises it at each search step and passes the claimed
    /// batch table once batches are found.
    /// </summary>
    private RunStartingEventHandler _runStarted;

    public virtual event RunStartingEventHandler RunStarted
    {
      add
      {
        RunStartingEventHandler handler2;
        var runStarted = _runStarted;
        do
        {
          handler2 = runStarted;
          var handler3 = (RunStartingEventHandler)Delegate.Combine(handler2, value);
          runStarted = Interlocked.CompareExchange(ref _runStarted, handler3, handler2);
        } while ((object)runStarted != (object)handler2);
      }
      remove
      {
        RunStartingEventHandler handler2;
        var runStarted = _runStarted;
        do
        {
          handler2 = runStarted;
          var handler3 = (RunStartingEventHandler)Delegate.Remove(handler2, value);
          runStarted = Interlocked.CompareExchange(ref _runStarted, handler3, handler2);
        } while ((object)runStarted != (object)handler2);
      }
    }

    /// <summary>
    /// Raised only through ActiveRunEnded and OnRunEnd; the polling loop never fires it.
    /// </summary>
    private RunEndedEventHandler _RunEnded;

    public virtual event RunEndedEventHandler RunEnded
    {
      add
      {
        RunEndedEventHandler handler2;
        var runEnded = _RunEnded;
        do
        {
          handler2 = runEnded;
          var handler3 = (RunEndedEventHandler)Delegate.Combine(handler2, value);
          runEnded = Interlocked.CompareExchange(ref _RunEnded, handler3, handler2);
        } while ((object)runEnded != (object)handler2);
      }
      remove
      {
        RunEndedEventHandler handler2;
        var runEnded = _RunEnded;
        do
        {
          handler2 = runEnded;
          var handler3 = (RunEndedEventHandler)Delegate.Remove(handler2, value);
          runEnded = Interlocked.CompareExchange(ref _RunEnded, handler3, handler2);
        } while ((object)runEnded != (object)handler2);
      }
    }

    /// <summary>
    /// Raised only through RunErrored and OnRunErrored; failures inside StartNew go to the event
    /// log instead.
    /// </summary>
    private RunErrorEventHandler _RunErrored;

    public virtual event RunErrorEventHandler Errored
    {
      add
      {
        RunErrorEventHandler handler2;
        var runErrored = _RunErrored;
        do
        {
          handler2 = runErrored;
          var handler3 = (RunErrorEventHandler)Delegate.Combine(handler2, value);
          runErrored = Interlocked.CompareExchange(ref _RunErrored, handler3, handler2);
        } while ((object)runErrored != (object)handler2);
      }
      remove
      {
        RunErrorEventHandler handler2;
        var runErrored = _RunErrored;
        do
        {
          handler2 = runErrored;
          var handler3 = (RunErrorEventHandler)Delegate.Remove(handler2, value);
          runErrored = Interlocked.CompareExchange(ref _RunErrored, handler3, handler2);
        } while ((object)runErrored != (object)handler2);
      }
    }

    private RunInformationEventHandler _RunInformation;

    public virtual event RunInformationEventHandler RunInformation
    {
      add
      {
        RunInformationEventHandler handler2;
        var runInformation = _RunInformation;
        do
        {
          handler2 = runInformation;
          var handler3 = (RunInformationEventHandler)Delegate.Combine(handler2, value);
          runInformation = Interlocked.CompareExchange(ref _RunInformation, handler3, handler2);
        } while ((object)runInformation != (object)handler2);
      }
      remove
      {
        RunInformationEventHandler handler2;
        var runInformation = _RunInformation;
        do
        {
          handler2 = runInformation;
          var handler3 = (RunInformationEventHandler)Delegate.Remove(handler2, value);
          runInformation = Interlocked.CompareExchange(ref _RunInformation, handler3, handler2);
        } while ((object)runInformation != (object)handler2);
      }
    }

    #endregion

    #region Fields Declaration

    /// <summary>
    /// Set by StartBackground; StartNew reads CancellationPending from it between steps.
    /// </summary>
    private BackgroundWorker _worker;
    /// <summary>
    /// Kept so a cancellation seen deep inside the loops can set Cancel on the worker's own event
    /// args before returning.
    /// </summary>
    private DoWorkEventArgs _doWorkEvents;
    /// <summary>
    /// Set when the first overrun warning is attempted and never cleared in this class, so one
    /// handler instance sends at most one warning.
    /// </summary>
    private bool _warningEmailSent;


    #endregion Fields Declaration

    #region Properties Implementations

    #endregion Properties Implementations

    #region Interface Member Implementations

    #endregion Interface Member Implementations

    #region Public Implementation

    /// <summary>
    /// Checked only inside the busy-wait loops; setting it makes StartNew return at the next poll
    /// without marking the run cancelled.
    /// </summary>
    public bool ForceClose { get; set; }

    /// <summary>
    /// Entry point for a DoWork handler; returns this so the caller can keep the handler. The ref
    /// arguments are only read and stored.
    /// </summary>
    public virtual PostingHandler Run(ref BackgroundWorker worker, ref DoWorkEventArgs e)
    {
      StartBackground(ref worker, ref e);
      
      return this;
    }
    
    public virtual void StartBackground(ref BackgroundWorker worker, ref DoWorkEventArgs e)
    {
      _doWorkEvents = e;      
      _worker = worker;
      StartNew();
    }

    /// <summary>
    /// Makes one pass over due routines and returns; callers repeat the call to keep polling. If a
    /// batch is still in the pipeline it returns at once, before raising any event.
    /// </summary>
    public virtual void StartNew()
    {
      if (IsRoutineBusy())
      {
        return;
      }
      OnRunStarted(new StartRunEventArgs(string.Format("Searching for routines that are ready to post"), "", "", true, 0, 0, null));
      Thread.Sleep(500);


      // The list is taken once per pass, so routines that become due later wait for the next call.
      // The exact GetType comparison matches ImmediateTrigger itself but not a subclass, and an
      // immediate routine matches whatever its NextRunDateTime holds.
      var routines = (from x in EntityBase.GetList<PostingRoutine>()
        where
          x.ScheduleMaster.Active &&
          (x.ScheduleMaster.NextRunDateTime < DateTime.Now ||
           x.ScheduleMaster.Trigger.GetType() == typeof (lanleRa.SmartPost2016.TaskScheduler.ImmediateTrigger))
        select x).ToList();

      if (routines.Count == 0)
      {
        Thread.Sleep(500);
      }

      foreach (var routine in routines)
      {
        // Waits until no Batch record is left before starting a routine; each poll may itself move
        // the stored batch on a step.
        while (IsRoutineBusy())
        {
          //pause for 2 seconds before checking again
          // This allows the grid to give updates on the 
          // routines scheduled times until one is active
          if (ForceClose)
          {
            return;
          }
          Thread.Sleep(2000);
        }

        // Cancellation is checked only after a wait ends, so a request made during a long wait
        // takes effect once the pipeline is empty or ForceClose is set.
        if (_worker.CancellationPending)
        {
          _doWorkEvents.Cancel = true;
          return;
        }
          
        var postingRoutine = routine;

        OnRunStarted(new StartRunEventArgs("Posting Routine found", postingRoutine.Id, "", true, 0, 0, null));

        Thread.Sleep(500);

        // Only companies flagged Selected are searched.
        foreach (var company in from x in postingRoutine.Companies where x.Selected select x)
        {
          while (IsRoutineBusy())
          {
            //pause for 2 seconds before checking again
            // This allows the grid to give updates on the 
            // routines scheduled times until one is active
            if (ForceClose)
            {
              return;
            }
            Thread.Sleep(2000);
          }

          if (_worker.CancellationPending)
          {
            _doWorkEvents.Cancel = true;
            return;
          }

          OnRunStarted(new StartRunEventArgs("Posting Routine found", postingRoutine.Id,
            string.Format("Searching for batches in company {0} to post.", company.CompanyName),
            true, 0, 0, null));

          // batchTable collects the claimed batches of this company for display; ds holds at most
          // one table, since it is created anew for each company.
          var batchTable = BuildBatchTable();
          var ds = new DataSet();
          DataTable postingTable;

          try
          {
            postingTable = GPQueryHelper.ExecuteSqlDataTable(postingRoutine.GetBatchSelectionQuery(),
              company.InterCompanyId);
          }
          catch (InvalidOperationException ioEx)
          {
            var msg = "";
            msg = "The SQL Connection to Dynamics GP was lost, attempting to reconnect.";
            msg += "\n \n" + ioEx.Message;
            if (ioEx.InnerException != null)
              msg += "\n" + ioEx.InnerException.Message;
            msg += "\n \n" + ioEx.StackTrace;
            Setup.CreateEventLogEntry(msg, EventLogEntryType.Error);
            // break leaves the company loop, so the routine's remaining companies are skipped this
            // pass, but its next run time is still updated below.
            break;
          }
          catch (Exception sqlEx)
          {
            // Any other SQL failure is treated as a permissions problem; the company is recorded
            // in PostingErrorCompanies and the admin is mailed, falling back to the event log if
            // mail fails. The routine's other companies are still searched.
            GPQueryHelper.PostingErrorCompanies.Add(company.InterCompanyId);
            
            // email admin that credentials are wrong
            try
            {
              Setup.MailAdmin(string.Format("Error processing batches in company : {0}", company.CompanyName),
                string.Format("User : {0} does not have sufficient privileges to access tables in company : {1}",
                  GPQueryHelper.GpUserId, company.CompanyName));
            }
            catch (Exception mailEx)
            {
              var msg = "";
              msg = string.Format("User : {0} does not have sufficient privileges to access tables in company : {1}",
                GPQueryHelper.GpUserId, company.CompanyName);
              msg += "\n \n" + sqlEx.Message;
              if (sqlEx.InnerException != null)
                msg += "\n" + sqlEx.InnerException.Message;
              msg += "\n \n" + sqlEx.StackTrace;
              Setup.CreateEventLogEntry(msg, EventLogEntryType.Error);
            }
            continue;
          }

          postingTable.TableName = postingRoutine.Id;

          if (postingTable.Rows.Count > 0)
          {
            var rowsToRemove = new List<DataRow>();
            // Rows are gathered first and removed after the loop, because removing from
            // DataTable.Rows while enumerating it throws. Busy or unapproved batches are dropped;
            // every other row is added to batchTable with an empty Status.
            foreach (DataRow workRow in postingTable.Rows)
            {
              var source = workRow["BCHSOURC"].ToString().Trim();
              var bachnumb = workRow["BACHNUMB"].ToString().Trim();
              if (GPQueryHelper.IsBatchBusy(bachnumb, source, company.InterCompanyId) ||
                  !GPQueryHelper.IsBatchApproved(bachnumb, source, company.InterCompanyId))
              {
                rowsToRemove.Add(workRow);
              }
              else
              {
                //claim batch
                batchTable.Rows.Add(workRow["BACHNUMB"], workRow["BCHSOURC"], company.InterCompanyId, postingRoutine.Id, "");
              }
            }

            foreach (var row in rowsToRemove)
            {
              postingTable.Rows.Remove(row);
            } 

            if (postingTable.Rows.Count > 0)
            {
              // The copy holds only the kept rows, e.g. five rows with two busy leave three in the
              // copy and three in batchTable.
              var tbl = postingTable.Copy();

              ds.Tables.Add(tbl);
            }
          }

          // No batches for this company: wait, then restore the idle status text before the next
          // company.
          if (ds.Tables.Count == 0)
          {
            Thread.Sleep(2000);
            OnRunStarted(new StartRunEventArgs("Searching for routines that are ready to post", "", "", true, 0, 0, null));
          }
          else
          {
            // Only this event carries batchTable, so subscribers can show the batches about to be
            // queued.
            OnRunStarted(new StartRunEventArgs(string.Format("Posting Routine found"), postingRoutine.Id, string.Format("Batches found in company {0}.", company.CompanyName),
              true, 0, 0, batchTable));

            foreach (DataTable table in ds.Tables)
            {
              while (IsRoutineBusy())
              {
                //pause for 1 seconds before checking again
                // This allows the grid to give updates on the 
                // routines scheduled times until one is active
                if (ForceClose)
                {
                  return;
                }
                Thread.Sleep(1000);
              }


              if (_worker.CancellationPending)
              {
                _doWorkEvents.Cancel = true;
                return;
              }


              //loop over batches in the table
              foreach (DataRow dataRow in table.Rows)
              {
                // IsRoutineBusy is true whenever any Batch record exists, so after one batch is
                // saved the next row waits until that batch reaches Complete and is deleted;
                // batches are queued one at a time.
                while (IsRoutineBusy())
                {
                  if (ForceClose)
                  {
                    return;
                  }
                  Thread.Sleep(1000);
                }

                if (_worker.CancellationPending)
                {
                  _doWorkEvents.Cancel = true;
                  return;
                }
                //save batch
                // Saving the batch saves its routine too, so it takes the routine as it is stored
                // now: what the window saved and the run number that the mail thread moved on stay.
                // A routine deleted meanwhile queues nothing and stays deleted.
                var storedRoutine = EntityBase.Get<PostingRoutine>(postingRoutine.Id);
                // return ends the whole pass, skipping the remaining batches, companies and
                // routines as well as the schedule update below.
                if (storedRoutine == null) return;
                // Starts as NewBatch; IsRoutineBusy measures MaxPostTime from this StartTime.
                var batch = new Batch
                              {
                                Id = dataRow["BACHNUMB"].ToString().Trim(),
                                BatchSource = dataRow["BCHSOURC"].ToString().Trim(),
                                Company = company.InterCompanyId,
                                Status = Batch.BatchStatus.NewBatch,
                                PostingRoutine = storedRoutine,
                                StartTime = DateTime.Now
                              };
                batch.Save();

                // Deletes the AA and journal report files before this batch's own reports are
                // produced.
                DeleteAaReport(batch);
              }
            }
            Thread.Sleep(1000);
          }
        }

        // Immediate triggers keep no next run time and would match again every cycle while active,
        // so their pass changes nothing and saves nothing. Otherwise the pass's own changes go onto
        // the routine as it is stored now, which holds what the window saved meanwhile and the run
        // number that the mail thread moved on; a routine deleted meanwhile stays deleted.
        var savedRoutine = postingRoutine.ScheduleMaster.Trigger.GetType() == typeof(lanleRa.SmartPost2016.TaskScheduler.ImmediateTrigger)
          ? null : EntityBase.Get<PostingRoutine>(postingRoutine.Id);
        if (savedRoutine != null)
        {
          // The next time is computed on the in-memory routine and only that value is copied
          // across, so the stored copy keeps every other field as stored.
          postingRoutine.ScheduleMaster.SetNextRunDateTime();
          savedRoutine.ScheduleMaster.NextRunDateTime = postingRoutine.ScheduleMaster.NextRunDateTime;

          // A run-once routine is deactivated after its single pass so the routine query no longer
          // picks it up.
          if (postingRoutine.ScheduleMaster.Trigger.GetType() == typeof(lanleRa.SmartPost2016.TaskScheduler.RunOnceTrigger))
          {
            savedRoutine.ScheduleMaster.Active = false;
          }

          savedRoutine.Save();
        }

        Thread.Sleep(3000);  //wait 3 seconds before checking for next active batch.  This allows all Schedules to be updated

      }
    }

    /// <summary>
    /// Tells whether a batch occupies the pipeline and moves it on one step. Only the first stored
    /// batch is examined; any stored batch makes the result true, so false means no Batch records
    /// exist. Every branch except Complete sleeps one second.
    /// </summary>
    private bool IsRoutineBusy()
    {
      var batches = EntityBase.GetList<Batch>();
      if (batches.Count > 0)
      {
        var batch = batches[0];
        // Posting: asks GP whether the batch is still active; once it is not, the batch is saved
        // as Posted and the next poll takes the Posted branch. The brief Email status only shapes
        // the progress event.
        if (batch.Status == Batch.BatchStatus.Posting)
        {
          //has it completed
          OnRunProgressed(new RunProgressEventArgs("Posting Batch: " + batch.Id, batch.Id, batch.BatchSource,
            batch.PostingRoutine.Id, batch, true));

          if (!GPQueryHelper.IsBatchActive(batch.Id, batch.BatchSource, batch.Company))
          {
            batch.Status = Batch.BatchStatus.Email;
            OnRunProgressed(new RunProgressEventArgs("Emailing Batch Reports: " + batch.Id, batch.Id, batch.BatchSource,
              batch.PostingRoutine.Id, batch, true));

            batch.Status = Batch.BatchStatus.Posted;
            batch.Save();
          }
          
          Thread.Sleep(1000);
          return true;
        }
        if (batch.Status == Batch.BatchStatus.Posted)
        {
          //has it completed
          OnRunProgressed(new RunProgressEventArgs("Emailing Batch Reports: " + batches[0].Id, batch.Id, batch.BatchSource,
               batch.PostingRoutine.Id, batch, true));

          // Saved as Email before the mail thread starts, so later polls take the Email branch and
          // wait instead of mailing again.
          batch.Status = Batch.BatchStatus.Email;
          batch.Save();  //to ensure email task grabs it

          Mail(batch);

          Thread.Sleep(1000);
          return true;
        }
        // Email: this branch only reports and waits; nothing here changes the status.
        if (batch.Status == Batch.BatchStatus.Email)
        {
          //has it completed
          OnRunProgressed(new RunProgressEventArgs("Emailing Batch Reports: " + batches[0].Id, batch.Id, batch.BatchSource,
               batch.PostingRoutine.Id, batch, true));
          Thread.Sleep(1000);
          return true;
        }
        // Complete: report files are removed and the record deleted, which empties the pipeline;
        // no sleep here.
        if (batch.Status == Batch.BatchStatus.Complete)
        {
          //has it completed
          DeleteReports(batch);
          batch.Delete();
          return true;
        }


        // Any other status, such as NewBatch, counts as in progress. With a non-zero MaxPostTime
        // the warning fires once StartTime plus that many minutes has passed: a 10:00 start with
        // MaxPostTime 30 warns on the first poll after 10:30.
        if (batch.Status != Batch.BatchStatus.Posted)
        {
          if (batch.PostingRoutine.MaxPostTime != 0 && !_warningEmailSent)
          {
            if (batch.StartTime.AddMinutes(batch.PostingRoutine.MaxPostTime) < DateTime.Now)
            {

              // The flag is set before sending, so a failed send is not retried.
              _warningEmailSent = true;
              var message = new MailMessage();

              try
              {
                // An empty address list sends nothing; the list is split on ';' and empty pieces
                // are skipped, so a trailing ';' adds no recipient.
                if (!String.IsNullOrEmpty(batch.PostingRoutine.EmailAddress))
                {
                  var emailAddresses = batch.PostingRoutine.EmailAddress.Split(';');
                  foreach (var s in emailAddresses)
                  {
                    if (!string.IsNullOrEmpty(s))
                      message.To.Add(new MailAddress(s));
                  }

                  message.From = new MailAddress(Setup.Instance.ServiceEmail);
                  message.Subject = string.Format("Warning: Batch {0} in company {1}.", batch.Id, batch.Company);
                  message.Body = string.Format(
                    "Batch {0} in company {1} has been running for longer than the estimated run time.",
                    batch.Id, batch.Company);
                  message.Body += Environment.NewLine;

                  Setup.AdminMailClient.Send(message);
                }
              }
              catch (Exception ex)
              {
                // Send failures, a malformed address included, are written to the event log only.
                Setup.CreateEventLogEntry("Could not send the warning for batch : " + batch.Id + Environment.NewLine + ex.Message, EventLogEntryType.Error);
              }
              finally
              {
                message.Dispose();
              }
            }
          }
          OnRunProgressed(new RunProgressEventArgs("Posting Batch: " + batches[0].Id, batch.Id, batch.BatchSource,
               batch.PostingRoutine.Id, batch, true));
          Thread.Sleep(1000);
          return true;
        }
        return true;
      }
      return false;
    }

    #endregion Public Implementation

    #region Protected Implementation

    /// <summary>
    /// These four forwarders re-raise another object's events from this handler, with this handler
    /// as sender.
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

    #endregion Protected Implementation

    #region Fire Event Members

    /// <summary>
    /// Invokes the subscriber list directly with this as sender; StartNew raises this first, so a
    /// handler must be attached before a run starts.
    /// </summary>
    protected virtual void OnRunStarted(StartRunEventArgs e)
    {
      _runStarted(this, e);
    }

    protected virtual void OnRunProgressed(RunProgressEventArgs e)
    {
      _runProgressed(this, e);
    }

    protected virtual void OnRunErrored(RunErrorEventArgs e)
    {
      _RunErrored(this, e);
    }

    protected virtual void OnRunEnd(EndRunEventArgs e)
    {
      _RunEnded(this, e);
    }

    #endregion Fire Event Members

    #region Static Members
    /// <summary>
    /// Runs MailThread.Process on a new thread and returns without waiting; the caller has already
    /// saved the batch as Email.
    /// </summary>
    static void Mail(Batch batch)
    {
      var mt = new MailThread(batch);
      var thread = new Thread(mt.Process);
      thread.Start();
    }

    /// <summary>
    /// Removes the files of each enabled report of the batch's routine, then always deletes the AA
    /// and journal files through DeleteAaReport.
    /// </summary>
    static void DeleteReports(Batch batch)
    {
      try
      {
        // Files are deleted only when the DeleteReports setting is true.
        if (Setup.Instance.DeleteReports)
        {
          foreach (Report report in batch.PostingRoutine.PostingSetupBase.Reports)
          {
            if (report.Enabled)
            {
              var directory = Setup.Instance.ReportPath + "\\";
              // ReportValue is a format string: {0} report folder, {1} batch id with invalid
              // characters replaced, {2} the run number just used (NextRunNumber - 1), {3} the
              // intercompany id.
              var deleteFile = string.Format(report.ReportValue, directory,
                                             RoutineHelper.ReplaceInvalidCharacters(batch.Id),
                                             batch.PostingRoutine.NextRunNumber - 1, GPQueryHelper.InterCompanyId);
              // Swaps .htm for the configured output type, e.g. with type pdf a name ending
              // Batch.htm becomes Batch.pdf, and strips two fixed text fragments from the path.
              deleteFile = deleteFile.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
              deleteFile = deleteFile.Replace("TTFFT  12:", string.Empty);
              deleteFile = deleteFile.Replace("TFFFT  12:", string.Empty);
              File.Delete(deleteFile);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // One try covers the whole loop, so the first failing delete skips the remaining reports;
        // the error is logged and DeleteAaReport still runs.
        Setup.CreateEventLogEntry("Could not delete reports for batch : " + batch.Id + Environment.NewLine + ex.Message, EventLogEntryType.Error);
      }
      DeleteAaReport(batch);
    }

    /// <summary>
    /// Deletes the AA report file and GLJournalEntry, each with .htm replaced by the output type;
    /// each delete has its own try and failures are ignored, so one failure does not stop the
    /// other.
    /// </summary>
    static void DeleteAaReport(Batch batch)
    {
      try
      {
        var filename = Setup.Instance.ReportPath + "\\" + batch.PostingRoutine.PostingSetupBase.GetAaReportName();
        filename = filename.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
        System.IO.File.Delete(filename);
      }
      catch (Exception ex)
      {
      }
      // GLJournalEntry.htm
      try
      {
        var filename = Setup.Instance.ReportPath + "\\GLJournalEntry.htm";
        filename = filename.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
        System.IO.File.Delete(filename);
      }
      catch (Exception ex)
      {
      }
    }



    /// <summary>
    /// Column order matches Rows.Add in StartNew: batch number, source, company, routine id,
    /// status.
    /// </summary>
    static DataTable BuildBatchTable()
    {
      var table = new DataTable()
                    {
                      Columns = { "Batch Number", "Batch Source", "Company", "Posting Routine", "Status" }
                    };
      return table;
    }

    #endregion
  }
}
