/*
 * After a batch posts, waits for its report files to appear and become writable, then emails the
 * enabled reports and marks the batch complete. Process first polls once a second for the main
 * report and, when the batch went through the GL, for the journal entry report, with both waits
 * sharing one deadline. It then builds the message from the routine's address list and report
 * settings, cleans up HTML reports, attaches them and sends. Its finally block runs on every exit
 * from the mail stage, including early returns and send failures, and saves the Complete status
 * and the next run number.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Threading;
using System.Diagnostics;

namespace lanleRa.SmartPost2016
{
    public class MailThread
    {

        /// <summary>
        /// The batch whose routine, setup, ids and company drive every step; Process writes its
        /// status back and saves it.
        /// </summary>
        private Batch _batch;

        public MailThread(Batch batch)
        {
            this._batch = batch;
        }

        public void Process()
        {
            // glReport stays empty unless the main report wait runs; the attach step later skips
            // it when it is still empty.
            string glReport = string.Empty;
            bool reportReady = false;
            bool glJournalReady = false;

            string reportName = this._batch.PostingRoutine.PostingSetupBase.GetAaReportName();

            // Both waits measure against this one start time, so the journal wait gets only the
            // time the first wait leaves: with a 5 minute limit and 4 minutes spent on the first
            // report, the second has about 1 minute.
            DateTime startTime = DateTime.Now;

            int maxMinutes = 5;

            // Only a positive AaMaxTime replaces the 5 minute default; zero or a negative value
            // keeps 5.
            if (Setup.Instance.AaMaxTime > 0)
                maxMinutes = Setup.Instance.AaMaxTime;

            if (this._batch.PostingRoutine.PostingSetupBase.IncludeAaReport)
            {
                if (!string.IsNullOrEmpty(reportName))
                {
                    while (!reportReady && DateTime.Now < startTime.AddMinutes(maxMinutes))
                    {
                        //C:\SmartPost Reports\GLTransactionTypeSummaryForJournalEntry000001.htm
                        glReport = Setup.Instance.ReportPath + "\\" + reportName;
                        // Replaces ".htm" with the configured output type, so with a type of "pdf"
                        // a name such as Summary.htm becomes Summary.pdf.
                        glReport = glReport.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);

                        if (File.Exists(glReport))
                        {
                            try
                            {
                                // Opening for write and closing at once checks whether the file is
                                // still held open elsewhere; failure means it is not ready yet, so
                                // sleep and try again.
                                using (FileStream stream = File.OpenWrite(glReport)) { }
                            }
                            catch (Exception)
                            {
                                Thread.Sleep(1000);
                                // continue goes back to the loop test, so the deadline is checked
                                // again before the next attempt.
                                continue;
                            }

                            // If the deadline passes first, reportReady stays false but glReport
                            // still holds the path, and the file is still attached later if it
                            // exists by then.
                            reportReady = true;
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }//end if exists - else
                    }//end while
                }//end if reportName
            }//end if include deferral

            if (this._batch.PostingRoutine.PostingSetupBase.IncludeAaGlReport)
            {

                // The journal report is waited for only when the query says this batch posted
                // through the GL.
                if (GPQueryHelper.PostThroughGl(this._batch.Id, this._batch.BatchSource, this._batch.Company))
                {
                    // When the main report is already the journal entry report, there is no second
                    // wait. glJournalReady then stays false, so that report is not attached a second
                    // time.
                    if (reportName != "GLJournalEntry.htm")
                    {
                        while (!glJournalReady && DateTime.Now < startTime.AddMinutes(maxMinutes))
                        {
                            string glJournalReport = Setup.Instance.ReportPath + "\\GLJournalEntry.htm";
                            glJournalReport = glJournalReport.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);

                            if (File.Exists(glJournalReport))
                            {
                                try
                                {
                                    using (FileStream stream = File.OpenWrite(glJournalReport)) { }
                                }
                                catch (Exception)
                                {
                                    Thread.Sleep(1000);
                                    continue;
                                }

                                // This is the only place glJournalReady becomes true, and it
                                // decides whether the journal report gets attached.
                                glJournalReady = true;
                            }
                            else
                            {
                                Thread.Sleep(1000);
                            }//end if exists - else
                        }//end while
                    }// end if not gljournalentry
                }//end if PostThroughGL
            }//end if include GL deferral jour

            // Disposed in finally, and disposing a MailMessage also disposes its attachments,
            // which releases the report files.
            MailMessage message = new MailMessage();

            try
            {
                // Empty entries, such as the one after a trailing semicolon, are skipped; a
                // malformed address throws and lands in the outer catch, so no mail is sent but
                // the admin is notified.
                string[] addresses = this._batch.PostingRoutine.EmailAddress.Split(';');

                foreach (string address in addresses)
                {
                    if (!string.IsNullOrEmpty(address))
                        message.To.Add(new MailAddress(address));
                }

                message.From = new MailAddress(Setup.Instance.ServiceEmail);
                message.Subject = string.Format("Reports for batch posted {0} in company {1}", this._batch.Id,
                                                this._batch.Company);
                message.Body = "Batch posted successfully.";

                foreach (Report report in this._batch.PostingRoutine.PostingSetupBase.Reports)
                {
                    if (report.Enabled)
                    {
                        // The trailing backslash lets ReportValue place a file name right after
                        // placeholder {0}.
                        string filepath = Setup.Instance.ReportPath + "\\";

                        try
                        {
                            if (!Directory.Exists(filepath))
                            {
                                // A missing report directory ends Process without sending
                                // anything; finally still marks the batch complete and advances
                                // the run number.
                                return;
                            }
                        }
                        catch (Exception)
                        {
                            return;
                        }

                        // C:\SmartPost Reports\ActualBackupReport000001.html                        
                        string file = string.Format(report.ReportValue, filepath, RoutineHelper.ReplaceInvalidCharacters(this._batch.Id), this._batch.PostingRoutine.NextRunNumber, GPQueryHelper.InterCompanyId);
                        file = file.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
                        file = file.Remove(0, 10);

                        if (File.Exists(file))
                        {
                            if (file.ToUpper().EndsWith(".HTM") || file.ToUpper().EndsWith(".HTML"))
                            {
                                string fileBody = File.ReadAllText(file);
                                // Removes the first "letter-spacing" declaration through the next
                                // "pt;" and rewrites the file: for "letter-spacing:1pt;" starting
                                // at a, b points at "pt;", and b - a + 3 characters reach the
                                // semicolon. A match at index 0 is left in place because of the a
                                // > 0 test.
                                int a = fileBody.IndexOf("letter-spacing");
                                int b = a >= 0 ? fileBody.IndexOf("pt;", a) : -1;
                                if (a > 0 && b > 0)
                                {
                                    fileBody = fileBody.Remove(a, b - a + 3);
                                    File.WriteAllText(file, fileBody);
                                }
                            }
                        }

                        // A failure while attaching one report is logged and the loop goes on to
                        // the other reports, so the mail can go out with fewer files.
                        try
                        {
                            Attachment attach = new Attachment(file);
                            message.Attachments.Add(attach);
                        }
                        catch (Exception ex)
                        {
                            Setup.CreateEventLogEntry(string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}",
                                this._batch.Id, this._batch.Company, this._batch.PostingRoutine.EmailAddress) + Environment.NewLine + ex.Message, EventLogEntryType.Error);
                        }
                    }
                }

                try
                {
                    if (!string.IsNullOrEmpty(glReport))
                    {
                        // ChangeExtension replaces whatever extension the path has with the
                        // configured output type.
                        glReport = Path.ChangeExtension(glReport, GpAddIn.GpAddIn.Instance._reportOutputType);

                        if (File.Exists(glReport))
                        {
                            if (glReport.ToUpper().EndsWith(".HTM") || glReport.ToUpper().EndsWith(".HTML"))
                            {
                                string fileBody = File.ReadAllText(glReport);
                                int a = fileBody.IndexOf("letter-spacing");
                                int b = a >= 0 ? fileBody.IndexOf("pt;", a) : -1;
                                if (a > 0 && b > 0)
                                {
                                    fileBody = fileBody.Remove(a, b - a + 3);
                                    File.WriteAllText(glReport, fileBody);
                                }
                            }

                            try
                            {
                                Attachment attach = new Attachment(glReport);
                                message.Attachments.Add(attach);
                            }
                            catch (Exception ex)
                            {
                                Setup.CreateEventLogEntry(string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}",
                                this._batch.Id, this._batch.Company, this._batch.PostingRoutine.EmailAddress) + Environment.NewLine + ex.Message, EventLogEntryType.Error);
                            }
                        }
                    }

                    // The journal report is attached only when its wait saw the file become
                    // writable.
                    if (glJournalReady)
                    {
                        glReport = Setup.Instance.ReportPath + "\\GLJournalEntry.htm";
                        glReport = glReport.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);

                        if (File.Exists(glReport))
                        {
                            if (glReport.ToUpper().EndsWith(".HTM"))
                            {
                                string fileBody = File.ReadAllText(glReport);
                                int a = fileBody.IndexOf("letter-spacing");
                                int b = a >= 0 ? fileBody.IndexOf("pt;", a) : -1;
                                if (a > 0 && b > 0)
                                {
                                    fileBody = fileBody.Remove(a, b - a + 3);
                                    File.WriteAllText(glReport, fileBody);
                                }
                            }
                        }
                        try
                        {
                            Attachment attach = new Attachment(glReport);
                            message.Attachments.Add(attach);
                        }
                        catch (Exception ex)
                        {
                            Setup.CreateEventLogEntry(string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}",
                            this._batch.Id, this._batch.Company, this._batch.PostingRoutine.EmailAddress) + Environment.NewLine + ex.Message, EventLogEntryType.Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Setup.CreateEventLogEntry(string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}",
                        this._batch.Id, this._batch.Company, this._batch.PostingRoutine.EmailAddress) + Environment.NewLine + ex.Message, EventLogEntryType.Error);
                }


                // With no address configured, nothing is sent; this runs after the reports are
                // prepared, so their HTML cleanup has already been written.
                if (string.IsNullOrEmpty(this._batch.PostingRoutine.EmailAddress))
                    return;

                // A send failure goes to the catch below, which logs it and then tries to mail the
                // admin, ignoring any failure of that second mail.
                Setup.AdminMailClient.Send(message);
            }
            catch (Exception ex)
            {
                Setup.CreateEventLogEntry(string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}",
                    this._batch.Id, this._batch.Company, this._batch.PostingRoutine.EmailAddress) + Environment.NewLine + ex.Message, EventLogEntryType.Error);

                try
                {
                    Setup.MailAdmin("Error occured while emailing reports", string.Format("Could not email the reports for batch : {0} in company : {1} to {2}.", this._batch.Id,
                           this._batch.Company, this._batch.PostingRoutine.EmailAddress));
                }
                catch (Exception)
                {
                    //catch squish
                }
            }
            finally
            {
                message.Dispose();
                // The batch is marked Complete and saved even when mailing failed or ended early.
                this._batch.Status = Batch.BatchStatus.Complete;
                this._batch.Save();

                PostingRoutine routine = this._batch.PostingRoutine;
                // Advancing the run number means the next batch's report names use the next value
                // in placeholder {2}.
                routine.NextRunNumber = routine.NextRunNumber + 1;
                routine.Save();
            }
        }

    }

}
