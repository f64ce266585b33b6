/*
 * Drives the add-in's posting cycle from start to finish against a running GP session. Most tests
 * save a PostingRoutine or a Batch through EntityBase, then poll with GpFixture.WaitFor until the
 * background cycle has posted, mailed or removed it. They check SY00500 rows and the mail files in
 * the maildir. Several tests replace a GP script's Original delegate to control what GP's posting
 * does, and restore it in finally because GpSession.Host outlives the test. Cleanup deactivates
 * routines and deletes copied batch headers so that later tests start with an empty queue.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Dexterity.Bridge;
using lanleRa.SmartPost2016;
using lanleRa.SmartPost2016.TaskScheduler;
using Xunit;

namespace SmartPost.Tests
{
    /// <summary>
    /// The posting cycle of the add-in started as GP starts it: due routines' batches are queued,
    /// handed to GP's posting on the UI thread, mailed and cleared, on the stand-ins.
    /// </summary>
    [Collection("GP")]
    public class CycleTests
    {
        /// <summary>
        /// Root of the mailbox, read from the environment; Path.Combine in Mails throws if the
        /// variable is unset.
        /// </summary>
        private static readonly string Maildir = Environment.GetEnvironmentVariable("SMARTPOST_MAILDIR");

        private static string[] Mails(string text)
        {
            // Matches the fragment anywhere in a delivered file's text. So "GLDAILY2" finds one
            // batch's mail, while "Reports for batch posted GLDAILY" matches the mails for both
            // GLDAILY and GLDAILY2.
            return Directory.GetFiles(Path.Combine(Maildir, "new")).Where(f => File.ReadAllText(f).Contains(text)).ToArray();
        }

        /// <summary>
        /// Builds an unsaved, active routine that matches batch numbers beginning with batchNumber
        /// and uses the General Entry financial setup. Single throws if there is no such setup or
        /// more than one. Callers that drive batches themselves switch Active off before saving.
        /// </summary>
        private static PostingRoutine Routine(string id, string batchNumber, Trigger trigger)
        {
            var setup = EntityBase.GetList<FinancialPosting>().Single(f => f.BatchSource == FinancialPosting.FinancialBatchSources.GeneralEntry);
            var routine = new PostingRoutine { Id = id, BatchNumber = batchNumber, Operator = PostingRoutine.Operators.BeginsWith, PostingSetupBase = setup, EmailAddress = "ops@example.test" };
            routine.ScheduleMaster.Trigger = trigger;
            // A run time a minute in the past makes the routine due on the scheduler's next check
            // instead of at the trigger's own time.
            routine.ScheduleMaster.NextRunDateTime = DateTime.Now.AddMinutes(-1);
            routine.ScheduleMaster.Active = true;
            return routine;
        }

        [Fact]
        public void ImmediateRoutinePostsAndMailsBothBatchesAndClearsTheQueue()
        {
            // A fresh folder per run, with DeleteReports on, lets the final empty-folder check
            // prove that the generated report files were removed after mailing.
            string reportPath = Path.Combine(Path.GetTempPath(), "smartpost-reports-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(reportPath);
            Setup.Instance.ReportPath = reportPath;
            Setup.Instance.DeleteReports = true;
            Setup.Instance.Save();
            // Enables only the General Posting Journal so each mail carries it; the finally block
            // disables every report, not just this one.
            EntityBase.ExecuteSQLQuery("update SmartPost_Report set Enabled = 1 where ReportName = 'General Posting Journal'");
            // Copies GLDAILY's header in company TWO as GLDAILY2, so the BeginsWith match on
            // "GLDAILY" finds two batches to post.
            GpFixture.Sql("insert SY00500 select BCHSOURC, 'GLDAILY2', SERIES, GLPOSTDT, BCHCOMNT, NUMOFTRX, BCHTOTAL, CNTRLTRX, CNTRLTOT, MKDTOPST, BCHSTTUS, USERID, APPROVL, APPRVLDT, Workflow_Status, POSTTOGL from SY00500 where BACHNUMB = 'GLDAILY'", "TWO");
            var routine = Routine("CYCLE-IMMEDIATE", "GLDAILY", new ImmediateTrigger());
            routine.Save();
            try
            {
                // The copy's mail arriving together with an empty batch queue signals that both
                // batches have finished the cycle.
                Assert.True(GpFixture.WaitFor(() => Mails("GLDAILY2").Length == 1 && EntityBase.GetList<Batch>().Count == 0, 120));
                Assert.Equal(0, GpFixture.Count("select count(*) from SY00500 where BACHNUMB like 'GLDAILY%'", "TWO"));
                var mails = Mails("Reports for batch posted GLDAILY");
                Assert.Equal(2, mails.Length);
                Assert.All(mails, m => Assert.Contains("General Posting Journal", File.ReadAllText(m)));
                // One run of the routine leaves NextRunNumber at 2, even though it posted two
                // batches.
                Assert.Equal(2, EntityBase.Get<PostingRoutine>("CYCLE-IMMEDIATE").NextRunNumber);
                Assert.Empty(Directory.GetFiles(reportPath));
            }
            finally
            {
                // Deactivating and saving keeps the scheduler from running this routine again
                // during later tests.
                routine.ScheduleMaster.Active = false;
                routine.Save();
                Setup.Instance.DeleteReports = false;
                Setup.Instance.Save();
                EntityBase.ExecuteSQLQuery("update SmartPost_Report set Enabled = 0");
                Directory.Delete(reportPath, true);
            }
        }

        [Fact]
        public void AnalyticalReportInTheChosenOutputTypeIsMailed()
        {
            string reportPath = Path.Combine(Path.GetTempPath(), "smartpost-reports-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(reportPath);
            // A ready-made analysis file in the report folder; with IncludeAaReport on and output
            // type html, the mail for GLHTML01 must name it.
            File.WriteAllText(Path.Combine(reportPath, "GLJournalEntry.html"), "<html>analysis</html>");
            Setup.Instance.ReportPath = reportPath;
            Setup.Instance.Save();
            var routine = Routine("CYCLE-HTML", "GLHTML", new ImmediateTrigger());
            // The routine stays inactive so the scheduler does not start it; the test drives only
            // the mailing step, through MailThread.
            routine.ScheduleMaster.Active = false;
            routine.PostingSetupBase.IncludeAaReport = true;
            routine.Save();
            var addIn = lanleRa.SmartPost2016.GpAddIn.GpAddIn.Instance;
            // _reportOutputType is state held by the single add-in instance, so its previous value
            // is kept and put back in finally.
            string outputType = addIn._reportOutputType;
            addIn._reportOutputType = "html";
            // The batch is saved already in Email status, so MailThread.Process acts on it without
            // a posting run.
            var batch = new Batch { Id = "GLHTML01", BatchSource = "GL_Normal", Company = "TWO", PostingRoutine = routine, Status = Batch.BatchStatus.Email, StartTime = DateTime.Now };
            batch.Save();
            try
            {
                new MailThread(batch).Process();
                Assert.Contains("GLJournalEntry.html", File.ReadAllText(Assert.Single(Mails("GLHTML01"))));
            }
            finally
            {
                // The cycle removes the mailed batch on its own. Waiting here keeps the batch out
                // of the next test's queue counts.
                Assert.True(GpFixture.WaitFor(() => EntityBase.GetList<Batch>().Count == 0, 60));
                addIn._reportOutputType = outputType;
                routine.PostingSetupBase.IncludeAaReport = false;
                routine.PostingSetupBase.Save();
                Directory.Delete(reportPath, true);
            }
        }

        [Fact]
        public void PassKeepsWhatTheWindowSavedWhileItRan()
        {
            var routine = Routine("CYCLE-EDITED", "NOSUCHBATCH", new ImmediateTrigger());
            routine.Save();
            var handler = new PostingHandler();
            // The window saves the routine once the pass holds its own copy of it.
            handler.RunStarted += (sender, e) =>
            {
                // Acts only on the start event for this routine whose Message3 is empty and
                // ignores events for any other routine.
                if (e.Message2 != "CYCLE-EDITED" || e.Message3 != "") return;
                var stored = EntityBase.Get<PostingRoutine>("CYCLE-EDITED");
                stored.EmailAddress = "edited@example.test";
                stored.Save();
            };
            // A no-op subscriber, so the pass has a handler when it raises RunProgressed.
            handler.RunProgressed += (sender, e) => { };
            var worker = new BackgroundWorker();
            var args = new DoWorkEventArgs(null);
            try
            {
                // Runs the pass on this thread with the worker and args passed by ref, so the
                // assertion that follows sees the routine as the pass left it.
                handler.StartBackground(ref worker, ref args);
                Assert.Equal("edited@example.test", EntityBase.Get<PostingRoutine>("CYCLE-EDITED").EmailAddress);
            }
            finally
            {
                // Reloads the stored routine so that deactivating it does not write back the
                // test's own copy with the old e-mail address.
                var stored = EntityBase.Get<PostingRoutine>("CYCLE-EDITED");
                stored.ScheduleMaster.Active = false;
                stored.Save();
            }
        }

        [Fact]
        public void StartPostsANewBatchOnGpsThreadAndLeavesItPosting()
        {
            var routine = Routine("CYCLE-START", "GLSTART", new ImmediateTrigger());
            routine.ScheduleMaster.Active = false;
            // No e-mail address, so nothing is mailed for this batch.
            routine.EmailAddress = string.Empty;
            routine.Save();
            GpFixture.Sql("insert SY00500 select BCHSOURC, 'GLSTART', SERIES, GLPOSTDT, BCHCOMNT, NUMOFTRX, BCHTOTAL, CNTRLTRX, CNTRLTOT, MKDTOPST, BCHSTTUS, USERID, APPROVL, APPRVLDT, Workflow_Status, POSTTOGL from SY00500 where BACHNUMB = 'GLDAILY'", "TWO");
            // GP is still posting: its posting procedures leave the batch marked until it is done.
            Script glPost = GpSession.Host.Procedures["PostGlMaster"], batchPost = GpSession.Host.Forms["Batch"].Procedures["PostBatch"];
            // Keeps GP's original procedure bodies so finally can restore them for the other tests
            // in the collection.
            Action<Argument[]> glOriginal = glPost.Original, batchOriginal = batchPost.Original;
            string posted = null;
            // Both posting procedures now only record the caller's thread name. The batch
            // therefore stays marked, and the queued batch stays in Posting.
            glPost.Original = batchPost.Original = a => posted = Thread.CurrentThread.Name;
            try
            {
                // Saving a NewBatch row is enough for the cycle to pick it up; the routine itself
                // is inactive and never runs.
                new Batch { Id = "GLSTART", BatchSource = "GL_Normal", Company = "TWO", PostingRoutine = routine, Status = Batch.BatchStatus.NewBatch, StartTime = DateTime.Now }.Save();
                Assert.True(GpFixture.WaitFor(() => EntityBase.GetList<Batch>().Single().Status == Batch.BatchStatus.Posting, 60));
                // The thread name "GP" shows that the post was sent to GP's UI thread, not run on
                // the cycle's own thread.
                Assert.Equal("GP", posted);
                // MKDTOPST = 1 shows that the batch was marked before GP's posting procedure was
                // called.
                Assert.Equal(1, GpFixture.Count("select count(*) from SY00500 where BACHNUMB = 'GLSTART' and MKDTOPST = 1", "TWO"));
            }
            finally
            {
                glPost.Original = glOriginal;
                batchPost.Original = batchOriginal;
                GpFixture.Sql("delete from SY00500 where BACHNUMB = 'GLSTART'", "TWO");
            }
            // Once the header is deleted, the queued batch must leave the queue. This is checked
            // after restoring GP so a failure does not leave GP's procedures replaced.
            Assert.True(GpFixture.WaitFor(() => EntityBase.GetList<Batch>().Count == 0, 60));
        }

        [Fact]
        public void BatchOfAnotherCompanyIsPostedInItsOwnCompanyAndGpComesBack()
        {
            // The batch lives in company ONE, while the session stays logged into TWO; the cycle
            // must switch companies to post it.
            var routine = Routine("CYCLE-ONE", "ONEGL0002", new ImmediateTrigger());
            routine.ScheduleMaster.Active = false;
            routine.Save();
            GpFixture.Sql("insert SY00500 select BCHSOURC, 'ONEGL0002', SERIES, GLPOSTDT, BCHCOMNT, NUMOFTRX, BCHTOTAL, CNTRLTRX, CNTRLTOT, MKDTOPST, BCHSTTUS, USERID, APPROVL, APPRVLDT, Workflow_Status, POSTTOGL from SY00500 where BACHNUMB = 'ONEGL0001'", "ONE");
            new Batch { Id = "ONEGL0002", BatchSource = "GL_Normal", Company = "ONE", PostingRoutine = routine, Status = Batch.BatchStatus.NewBatch, StartTime = DateTime.Now }.Save();
            Assert.True(GpFixture.WaitFor(() => EntityBase.GetList<Batch>().Count == 0, 60));
            Assert.Equal(0, GpFixture.Count("select count(*) from SY00500 where BACHNUMB = 'ONEGL0002'", "ONE"));
            // After posting in ONE, the session's intercompany ID must read TWO again.
            Assert.Equal("TWO", Microsoft.Dexterity.Applications.Dynamics.Globals.IntercompanyId.Value);
            // No ACTIVITY row may remain in DYNAMICS after the company switch.
            Assert.Equal(0, GpFixture.Count("select count(*) from ACTIVITY", "DYNAMICS"));
            Assert.Empty(Mails("Error posting batch ONEGL0002"));
        }

        [Fact]
        public void OnceRoutineIsSwitchedOffAfterItsRun()
        {
            // NOSUCHBATCH matches nothing, so the run does no posting. Only the run-once trigger's
            // effect on Active is tested.
            var routine = Routine("CYCLE-ONCE", "NOSUCHBATCH", new RunOnceTrigger(DateTime.Now.AddMinutes(-1)));
            routine.Save();
            Assert.True(GpFixture.WaitFor(() => !EntityBase.Get<PostingRoutine>("CYCLE-ONCE").Active, 60));
        }

        [Fact]
        public void CompanyWhoseQueryFailsIsRecordedAndTheAdminMailedAndTheNextOneSearched()
        {
            GpFixture.Sql("insert SY00500 select BCHSOURC, 'GLAFTERBAD', SERIES, GLPOSTDT, BCHCOMNT, NUMOFTRX, BCHTOTAL, CNTRLTRX, CNTRLTOT, MKDTOPST, BCHSTTUS, USERID, APPROVL, APPRVLDT, Workflow_Status, POSTTOGL from SY00500 where BACHNUMB = 'GLDAILY'", "TWO");
            var routine = Routine("CYCLE-BADCOMPANY", "GLAFTERBAD", new RunOnceTrigger(DateTime.Now.AddMinutes(-1)));
            // Fills Companies from the registered companies first, then puts the missing database
            // at index 0 so it is searched before TWO.
            routine.SyncRegisterCompanies();
            routine.Companies.Insert(0, new GpCompany { CompanyId = 9, InterCompanyId = "NOSUCHDB", CompanyName = "Missing Company", Selected = true, PostingRoutine = routine });
            routine.Save();
            // The failing company must be recorded in PostingErrorCompanies and named in exactly
            // one admin mail.
            Assert.True(GpFixture.WaitFor(() => GPQueryHelper.PostingErrorCompanies.Contains("NOSUCHDB") && Mails("Missing Company").Length == 1, 60));
            // The search must still go on to TWO, where GLAFTERBAD is posted and its header
            // removed.
            Assert.True(GpFixture.WaitFor(() => GpFixture.Count("select count(*) from SY00500 where BACHNUMB = 'GLAFTERBAD'", "TWO") == 0 && EntityBase.GetList<Batch>().Count == 0, 60));
        }

        [Fact]
        public void AdminNoticeWithoutAnAdminAddressIsLoggedNotThrown()
        {
            Setup.Instance.AdminEmail = string.Empty;
            try
            {
                Assert.Null(Record.Exception(() => Setup.MailAdmin("Report path does not exist", "Report path 'X' does not exist.")));
            }
            finally
            {
                // Restores the admin address that the other tests expect.
                Setup.Instance.AdminEmail = "admin@example.test";
            }
        }

        /// <summary>
        /// Posts the batch through BatchPost as the start does; the batch must come out unmarked.
        /// </summary>
        private static Exception PostUnmarked(string source, string number, PostingRoutine routine)
        {
            // Captures the exception instead of letting it fail the test, then checks TWO's
            // SY00500. Whether the post succeeded or was refused, the batch must not remain with
            // MKDTOPST = 1.
            var error = Record.Exception(() => BatchPost.Post(source, number, routine));
            Assert.Equal(0, GpFixture.Count(string.Format("select count(*) from SY00500 where BACHNUMB = '{0}' and MKDTOPST = 1", number), "TWO"));
            return error;
        }

        [Fact]
        public void BatchThatCannotBePostedIsUnmarkedAndRefused()
        {
            var routine = Routine("CYCLE-REFUSED", "GLREFUSED", new ImmediateTrigger());
            // Copies GLDAILY with new number {0} and batch status {1}, so GLREFUSED1 has status 1
            // and GLREFUSED2 has status 0.
            string copy = "insert SY00500 select BCHSOURC, '{0}', SERIES, GLPOSTDT, BCHCOMNT, NUMOFTRX, BCHTOTAL, CNTRLTRX, CNTRLTOT, MKDTOPST, {1}, USERID, APPROVL, APPRVLDT, Workflow_Status, POSTTOGL from SY00500 where BACHNUMB = 'GLDAILY'";
            GpFixture.Sql(string.Format(copy, "GLREFUSED1", 1), "TWO");
            GpFixture.Sql(string.Format(copy, "GLREFUSED2", 0), "TWO");
            // An Invoice Entry batch, series 3, for the multi-bin check.
            GpFixture.Sql("insert SY00500 select 'Invoice Entry', 'IVCREFUSED', 3, GLPOSTDT, BCHCOMNT, NUMOFTRX, BCHTOTAL, CNTRLTRX, CNTRLTOT, MKDTOPST, BCHSTTUS, USERID, APPROVL, APPRVLDT, Workflow_Status, POSTTOGL from SY00500 where BACHNUMB = 'GLDAILY'", "TWO");
            Script reval = GpSession.Host.Forms["McRevaluation"].Functions["GlRevalInProcess"], multiBin = GpSession.Host.Forms["IvSetupObj"].Functions["GetMultiBinStatus"];
            Action<Argument[]> revalOriginal = reval.Original, multiBinOriginal = multiBin.Original;
            try
            {
                // Status other than 0; an empty batch is left unposted without an error.
                Assert.Contains("status", PostUnmarked("GL_Normal", "GLREFUSED1", routine).Message);
                Assert.Null(PostUnmarked("GL_Normal", "GLEMPTY", routine));
                // A GL close record, then a revaluation in process.
                GpFixture.Sql("insert SY00800 values ('GL Close', 'GL Close', 'sa', 'Lesson Company', 0, 0)", "DYNAMICS");
                try
                {
                    // GLREFUSED2 has status 0, so only the GL close record can be refusing it
                    // here.
                    Assert.Contains("GL close", PostUnmarked("GL_Normal", "GLREFUSED2", routine).Message);
                }
                finally
                {
                    GpFixture.Sql("delete from SY00800 where BCHSOURC = 'GL Close'", "DYNAMICS");
                }
                // GlRevalInProcess now reports true through its first argument, so the same batch
                // is refused for a revaluation in process.
                reval.Original = a => a[0].Value = true;
                Assert.Contains("revaluation", PostUnmarked("GL_Normal", "GLREFUSED2", routine).Message);
                // GetMultiBinStatus now returns 0 through its first argument, which must refuse
                // the invoice batch.
                multiBin.Original = a => a[0].Value = (short)0;
                Assert.Contains("multi-bin", PostUnmarked("Invoice Entry", "IVCREFUSED", routine).Message);
                // All three refused headers are still in SY00500: a refusal unmarks a batch but
                // does not delete it.
                Assert.Equal(3, GpFixture.Count("select count(*) from SY00500 where BACHNUMB in ('GLREFUSED1', 'GLREFUSED2', 'IVCREFUSED')", "TWO"));
            }
            finally
            {
                reval.Original = revalOriginal;
                multiBin.Original = multiBinOriginal;
                GpFixture.Sql("delete from SY00500 where BACHNUMB in ('GLREFUSED1', 'GLREFUSED2', 'IVCREFUSED')", "TWO");
            }
        }

        [Fact]
        public void PayablesPostingThatReportsAnErrorIsRefused()
        {
            var routine = Routine("CYCLE-PMERROR", "PMTRX00001", new ImmediateTrigger());
            Script pmPost = GpSession.Host.Procedures["PostPmBatch"];
            Action<Argument[]> original = pmPost.Original;
            // PostPmBatch's sixth argument is set to true, which the add-in must treat as a failed
            // post and throw.
            pmPost.Original = a => a[5].Value = true;
            try
            {
                Assert.Contains("could not be posted", Assert.ThrowsAny<Exception>(() => BatchPost.Post("PM_Trxent", "PMTRX00001", routine)).Message);
            }
            finally
            {
                pmPost.Original = original;
                // Unmarks PMTRX00001 and resets its user so the header is back as the other tests
                // expect.
                GpFixture.Sql("update SY00500 set MKDTOPST = 0, USERID = 'sa' where BACHNUMB = 'PMTRX00001'", "TWO");
            }
        }

        [Fact]
        public void BatchNotPostedWithinMaxPostTimeWarnsTheRecipientsOnce()
        {
            var routine = Routine("CYCLE-OVERRUN", "NOSUCHBATCH", new ImmediateTrigger());
            routine.ScheduleMaster.Active = false;
            // Combined with a start five minutes back, a MaxPostTime of 1 makes this MarkedToPost
            // batch overdue as soon as it is saved.
            routine.MaxPostTime = 1;
            routine.Save();
            var batch = new Batch { Id = "OVERRUN01", BatchSource = "GL_Normal", Company = "TWO", PostingRoutine = routine, Status = Batch.BatchStatus.MarkedToPost, StartTime = DateTime.Now.AddMinutes(-5) };
            batch.Save();
            try
            {
                // Waits until exactly one warning mail for the batch has arrived.
                Assert.True(GpFixture.WaitFor(() => Mails("Warning: Batch OVERRUN01").Length == 1, 60));
            }
            finally
            {
                // Deleting the batch takes it out of the queue, so the cycle stops checking it.
                batch.Delete();
            }
        }
    }
}
