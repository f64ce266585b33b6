using System;
using System.ComponentModel;
using System.Configuration;
using System.Data.Odbc;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Dexterity.Bridge;
using Microsoft.Dexterity.Applications;
using Dynamics = Microsoft.Dexterity.Applications.Dynamics;

namespace lanleRa.SmartPost2016.GpAddIn
{
    /// <summary>
    /// The add-in class that GP creates and initialises. It joins the add-in to the GP session:
    /// the ODBC connection, the add-in's own database, the menu that opens its windows and the
    /// background posting cycle, whose queued batches it posts on GP's UI thread.
    /// </summary>
    public class GpAddIn : IDexterityAddIn
    {
        /// <summary>
        /// The numbers that SP_Commands' menu commands pass to SP_Open_DotNetForm, in the order
        /// the form holds its commands.
        /// </summary>
        public enum DotNetForm : short
        {
            Setup = 1,
            PostingMaintenance = 2,
            Main = 3,
            Preview = 4
        }

        private static GpAddIn _instance;
        private SynchronizationContext _uiContext;
        private BackgroundWorker _worker;
        private PostingHandler _postingHandler;

        /// <summary>
        /// File type of the posting reports: TXT, TAB, CSV, XML, PDF, or htm (HTML) when unset.
        /// </summary>
        public string _reportOutputType = ConfigurationManager.AppSettings["ReportOutputType"] ?? "htm";

        public bool _useSSLForEmail = string.Equals(ConfigurationManager.AppSettings["UseSSLForEmail"], "true", StringComparison.OrdinalIgnoreCase);

        public GpAddIn()
        {
            _instance = this;
        }

        /// <summary>
        /// The add-in that GP created.
        /// </summary>
        public static GpAddIn Instance
        {
            get { return _instance; }
        }

        public void Initialize()
        {
            _uiContext = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();

            GPQueryHelper.GpUserId = Dynamics.Globals.UserId.Value;
            GPQueryHelper.CompanyId = Dynamics.Globals.CompanyId.Value;
            GPQueryHelper.CurrentCompany = Dynamics.Globals.CompanyId.Value;
            GPQueryHelper.CompanyName = Dynamics.Globals.CompanyName.Value;
            GPQueryHelper.InterCompanyId = Dynamics.Globals.IntercompanyId.Value;
            GPQueryHelper.CurrentCompanyIntId = Dynamics.Globals.IntercompanyId.Value;
            GPQueryHelper.DynamicsDbName = Dynamics.Globals.SystemDatabaseName.Value;
            GPQueryHelper.LoginDate = DateTime.Today;
            GPQueryHelper.LoginTime = DateTime.Now;
            GPQueryHelper.PostingErrorCompanies = new System.Collections.Generic.List<string>();
            ResetConnection();

            Setup.CreateSession(string.Format("Server={0};Database={1};User ID={2};Password={3};Encrypt=false",
                Dynamics.Globals.SqlServerName.Value, Dynamics.Globals.SystemDatabaseName.Value,
                Dynamics.Globals.UserId.Value, Dynamics.Globals.SqlPassword.Value));
            Install.InstallPostingSetups();

            SmartPost.Forms.SpOpenDotNetForm.Procedures.OpenDotNetForm.InvokeAfterOriginal += OpenDotNetForm;
            Application.ApplicationExit += (sender, e) => Close();
            StartPostingCycle();
        }

        /// <summary>
        /// Opens a new ODBC connection for the GP session's data source and login and hands it to
        /// GPQueryHelper.
        /// </summary>
        public void ResetConnection()
        {
            OdbcConnection connection = new OdbcConnection(string.Format("DSN={0};UID={1};PWD={2}",
                Dynamics.Globals.SqlDataSourceName.Value, Dynamics.Globals.UserId.Value, Dynamics.Globals.SqlPassword.Value));
            connection.Open();
            DataHelper dataHelper = new DataHelper(connection) { Execute = "USE " + GPQueryHelper.InterCompanyId };
            dataHelper.ExecuteNonQuery();
            GPQueryHelper.Connection = dataHelper;
        }

        private void OpenDotNetForm(object sender, Microsoft.Dexterity.Applications.SmartPostDictionary.SpOpenDotNetFormForm.OpenDotNetFormProcedure.InvokeEventArgs e)
        {
            if (e.inParam1 == (short)DotNetForm.PostingMaintenance)
                new FormPostingRoutine().Show();
            else if (e.inParam1 == (short)DotNetForm.Preview)
                new FormPreview().Show();
        }

        #region Posting cycle

        private void StartPostingCycle()
        {
            _postingHandler = new PostingHandler();
            _postingHandler.RunStarted += (sender, e) => { };
            _postingHandler.RunProgressed += PostingHandler_RunProgressed;
            _postingHandler.Errored += (sender, e) => { };
            _postingHandler.RunEnded += (sender, e) => { };
            _postingHandler.RunInformation += (sender, e) => { };
            _worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker.DoWork += Worker_DoWork;
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs posting passes until GP closes. A pass that fails is logged and the next one
        /// starts after a pause.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            while (!worker.CancellationPending && !_postingHandler.ForceClose)
            {
                try
                {
                    _postingHandler.Run(ref worker, ref e);
                }
                catch (Exception ex)
                {
                    Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
                }
                Thread.Sleep(2000);
            }
            e.Cancel = true;
        }

        /// <summary>
        /// The posting cycle reports the first queued batch on every check; a new one is posted
        /// through GP on GP's UI thread.
        /// </summary>
        private void PostingHandler_RunProgressed(object sender, RunProgressEventArgs e)
        {
            if (e.Batch != null && e.Batch.Status == Batch.BatchStatus.NewBatch)
                _uiContext.Send(state => PostBatch((Batch)state), e.Batch);
        }

        /// <summary>
        /// Posts a queued batch and leaves it Posting for the cycle to follow. A failure is mailed
        /// to the admin and the batch is set Complete so that the queue goes on. A batch of another
        /// company than the session's is posted in its own company, with an activity record there,
        /// and GP is brought back to the session's company after.
        /// </summary>
        public void PostBatch(Batch batch)
        {
            bool otherCompany = batch.Company != GPQueryHelper.CurrentCompanyIntId, activityCreated = false;
            try
            {
                batch.Status = Batch.BatchStatus.MarkedToPost;
                batch.Save();
                if (otherCompany)
                {
                    activityCreated = GPQueryHelper.CreateActivityRecord(batch.Company);
                    GPQueryHelper.ChangeGpCompany(batch.Company);
                }
                BatchPost.Post(batch.BatchSource, batch.Id, batch.PostingRoutine);
                batch.Status = Batch.BatchStatus.Posting;
                batch.Save();
            }
            catch (Exception ex)
            {
                batch.Status = Batch.BatchStatus.Complete;
                batch.Save();
                try
                {
                    Setup.MailAdmin(string.Format("Error posting batch {0} in company {1}", batch.Id, batch.Company), ex.Message);
                }
                catch (Exception mailEx)
                {
                    Setup.CreateEventLogEntry(ex.Message + Environment.NewLine + mailEx.Message, EventLogEntryType.Error);
                }
            }
            finally
            {
                if (otherCompany)
                {
                    GPQueryHelper.ChangeGpCompany(GPQueryHelper.CurrentCompanyIntId);
                    if (activityCreated) GPQueryHelper.RemoveActivityRecord(batch.Company);
                }
            }
        }

        /// <summary>
        /// Stops the posting cycle; a batch already handed to GP still finishes.
        /// </summary>
        public void Close()
        {
            if (_postingHandler != null) _postingHandler.ForceClose = true;
            if (_worker != null) _worker.CancelAsync();
        }

        #endregion
    }
}
