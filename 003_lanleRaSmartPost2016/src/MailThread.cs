/*
 * Emails a posted batch's reports and then closes the batch out. Process first polls the report
 * folder for the AA report and, when the batch went through GL, for the GL journal entry report.
 * It treats a file as ready once it can be opened for writing, and waits up to AaMaxTime minutes,
 * or five when that setting is not positive. It then builds one message to the routine's
 * semicolon-separated addresses, attaches each enabled report plus the AA files, and sends it
 * through the admin mail client. The finally step then marks the batch Complete and advances the
 * routine's run number, which is what PostingHandler's polling waits for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Threading;
using System.Diagnostics;
using lanleRa.SmartPost2016.GpAddIn;
using lanleRa.SmartPost2016.Reports;

namespace lanleRa.SmartPost2016
{
    public class MailThread
    {
        #region Fields

        /// <summary>
        /// The batch being mailed. Process reads its routine and setup, and writes back its status
        /// and the routine's run number.
        /// </summary>
        private Batch _batch;

        #endregion

        #region Constructors

        public MailThread(Batch batch)
        {
            _batch = batch;
        }
        #endregion

        #region Process

        /// <summary>
        /// Can block for the whole wait limit before sending, which is why PostingHandler.Mail runs
        /// it on a thread of its own.
        /// </summary>
        public void Process()
        {
            string aaReportName = string.Empty;
            bool aaReportArrived = false;
            bool aaGlReportArrived = false;
            // Compared below with GLJournalEntry.htm so that a routine whose AA report is the GL
            // journal entry does not wait for it twice.
            string aaReportFile = _batch.PostingRoutine.PostingSetupBase.GetAaReportName();
            // check to see if attachments have arrived
            DateTime startTime = DateTime.Now;
            // Both wait loops measure from the same startTime, so the limit covers the two waits
            // together. With the default 5, if the AA report takes 4 minutes, the GL report gets
            // only about 1 more.
            int maxWaitTime = 5;
            if (Setup.Instance.AaMaxTime > 0)
                maxWaitTime = Setup.Instance.AaMaxTime;

            if (_batch.PostingRoutine.PostingSetupBase.IncludeAaReport)
            {
                if (!string.IsNullOrEmpty(aaReportFile))
                {
                    // Polls once a second. A file that exists but cannot be opened for writing is
                    // treated as not ready yet, so the loop sleeps and retries.
                    while (!aaReportArrived && DateTime.Now < startTime.AddMinutes(maxWaitTime))
                    {
                        // Rebuilt on each pass, with the .htm suffix swapped for the add-in's
                        // report output type. For example, X.htm with output type pdf becomes
                        // ReportPath\X.pdf.
                        aaReportName = Setup.Instance.ReportPath + "\\" + aaReportFile;
                        aaReportName = aaReportName.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
                        if (File.Exists(aaReportName))
                        {
                            FileStream stream;
                            try
                            {
                                // OpenWrite is only a probe: it throws while the file is locked,
                                // and on success the stream is closed at once.
                                stream = File.OpenWrite(aaReportName);
                            }
                            catch (Exception)
                            {
                                Thread.Sleep(1000);
                                // continue bypasses the else branch's sleep, so the catch sleeps
                                // itself to keep the loop from spinning.
                                continue;
                            }
                            stream.Close();
                            aaReportArrived = true;
                        }
                        else
                            Thread.Sleep(1000);
                    }
                }
            }

            // Was this batch cross posted and user opted to get an aa gl report?
            if (_batch.PostingRoutine.PostingSetupBase.IncludeAaGlReport)
            {
                // The GL report is awaited only when GPQueryHelper reports that this batch, source
                // and company posted through GL.
                if (GPQueryHelper.PostThroughGl(_batch.Id, _batch.BatchSource, _batch.Company))
                {
                    // no point waiting for the same file twice
                    if (aaReportFile != "GLJournalEntry.htm")
                    {
                        // yep, lets see if it has arrived
                        while (!aaGlReportArrived && DateTime.Now < startTime.AddMinutes(maxWaitTime))
                        {
                            // Fixed GL journal report name in the report folder, given the same
                            // extension swap as the AA report.
                            string aaGlReportName = Setup.Instance.ReportPath + "\\GLJournalEntry.htm";
                            aaGlReportName = aaGlReportName.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
                            if (File.Exists(aaGlReportName))
                            {
                                FileStream stream;
                                try
                                {
                                    stream = File.OpenWrite(aaGlReportName);
                                }
                                catch (Exception)
                                {
                                    Thread.Sleep(1000);
                                    continue;
                                }
                                stream.Close();
                                aaGlReportArrived = true;
                            }
                            else
                                Thread.Sleep(1000);
                        }
                    }
                }
            }

            // Created outside the try so the finally step can dispose it on every way out of the
            // try.
            MailMessage message = new MailMessage();
            try
            {
                // Empty pieces from doubled or trailing semicolons are skipped. A null
                // EmailAddress makes Split throw, which the outer catch logs and reports to the
                // admin.
                string[] toAddress = _batch.PostingRoutine.EmailAddress.Split(';');
                foreach (string address in toAddress)
                {
                    if (!string.IsNullOrEmpty(address))
                        message.To.Add(new MailAddress(address));
                }

                message.From = new MailAddress(Setup.Instance.ServiceEmail);
                message.Subject = string.Format("Reports for batch posted {0} in company {1}", _batch.Id, _batch.Company);
                message.Body = "Batch posted successfully.";

                // Add reports
                foreach (Reports.Report report in _batch.PostingRoutine.PostingSetupBase.Reports)
                {
                    if (report.Enabled)
                    {
                        string path = Setup.Instance.ReportPath + "\\";
                        try
                        {
                            // Returning here on a missing or unreadable report folder still runs
                            // finally, so the batch is marked Complete without any mail being
                            // sent.
                            if (!Directory.Exists(path))
                                return;
                        }
                        catch (Exception e)
                        {
                            // Admin not entered yet
                            return;
                        }
                        // The ReportValue pattern receives {0} the folder with a trailing
                        // backslash, {1} the batch id after invalid characters are replaced, {2}
                        // the routine's current run number and {3} the batch's company.
                        string fileName = string.Format(report.ReportValue, path, RoutineHelper.ReplaceInvalidCharacters(_batch.Id),
                            _batch.PostingRoutine.NextRunNumber, _batch.Company);                            
                        fileName = fileName.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);

                        // Cuts the first ten characters of the formatted value. A result shorter
                        // than that makes Remove throw, and the outer catch then ends the mailing.
                        fileName = fileName.Remove(0, 10); //added to remove hyperlink tag

                        if (File.Exists(fileName))
                        {
                            if ((fileName.ToUpper().EndsWith(".HTM") || fileName.ToUpper().EndsWith(".HTML")))
                            {
                                //Fix letter-spacing before adding to email
                                string content = File.ReadAllText(fileName);
                                // Removes the first letter-spacing declaration up to and including
                                // its "pt;". For "a letter-spacing:0.5pt;b", startIndex 2 and
                                // endIndex 20 give Remove(2, 21), leaving "a b". Later occurrences
                                // stay, and a match at index 0 is left alone because startIndex
                                // must be above zero.
                                int startIndex = content.IndexOf("letter-spacing");
                                int endIndex = startIndex >= 0 ? content.IndexOf("pt;", startIndex) : -1;
                                if (startIndex > 0 && endIndex > 0)
                                {
                                    content = content.Remove(startIndex, (endIndex - startIndex) + 3);
                                    File.WriteAllText(fileName, content);
                                }
                            }
                        }

                        // Runs even when File.Exists was false. Any failure building the
                        // attachment is logged, and the loop goes on to the next report.
                        try
                        {
                            Attachment data = new Attachment(fileName);
                            message.Attachments.Add(data);
                        }
                        catch (Exception exp)
                        {
                            Setup.CreateEventLogEntry(string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}", _batch.Id,
                                _batch.Company, _batch.PostingRoutine.EmailAddress) +
                                Environment.NewLine + exp.Message, EventLogEntryType.Error);
                        }
                    }
                }

                // Add aa gl report
                try
                {
                    // aaReportName is set whenever the AA wait loop ran, even if it timed out, so
                    // the File.Exists check below decides whether it is attached.
                    if (!string.IsNullOrEmpty(aaReportName))
                    {
                        // Reapplies the output type as the extension. A name already ending in
                        // that type is left as it was.
                        aaReportName = Path.ChangeExtension(aaReportName, GpAddIn.GpAddIn.Instance._reportOutputType);

                        if (File.Exists(aaReportName))
                        {
                            if ((aaReportName.ToUpper().EndsWith(".HTM") || aaReportName.ToUpper().EndsWith(".HTML")))
                            {
                                //Fix letter-spacing before adding to email
                                string content = File.ReadAllText(aaReportName);
                                // Same single letter-spacing removal as for the regular reports.
                                int startIndex = content.IndexOf("letter-spacing");
                                int endIndex = startIndex >= 0 ? content.IndexOf("pt;", startIndex) : -1;
                                if (startIndex > 0 && endIndex > 0)
                                {
                                    content = content.Remove(startIndex, (endIndex - startIndex) + 3);
                                    File.WriteAllText(aaReportName, content);
                                }
                            }
                            try
                            {
                                Attachment data = new Attachment(aaReportName);
                                message.Attachments.Add(data);
                            }
                            catch (Exception exp)
                            {
                                Setup.CreateEventLogEntry(
                                    string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}", _batch.Id,
                                                     _batch.Company, _batch.PostingRoutine.EmailAddress) +
                                    Environment.NewLine + exp.Message, EventLogEntryType.Error);
                            }
                        }
                    }
                    // Set only if the wait loop saw the file. It stays false when the AA report is
                    // the GL journal entry itself, which then goes out through the block above.
                    if (aaGlReportArrived)
                    { // if we times out, don't try and attach it
                        string aaGlReportPath = Setup.Instance.ReportPath + "\\GLJournalEntry.htm";
                        aaGlReportPath = aaGlReportPath.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);

                        if (File.Exists(aaGlReportPath))
                        {
                            if ((aaGlReportPath.ToUpper().EndsWith(".HTM")))
                            {
                                //Fix letter-spacing before adding to email
                                string content = File.ReadAllText(aaGlReportPath);
                                int startIndex = content.IndexOf("letter-spacing");
                                int endIndex = startIndex >= 0 ? content.IndexOf("pt;", startIndex) : -1;
                                if (startIndex > 0 && endIndex > 0)
                                {
                                    content = content.Remove(startIndex, (endIndex - startIndex) + 3);
                                    File.WriteAllText(aaGlReportPath, content);
                                }
                            }
                        }
                        try
                        {
                            Attachment data = new Attachment(aaGlReportPath);
                            message.Attachments.Add(data);
                        }
                        catch (Exception exp)
                        {
                            Setup.CreateEventLogEntry(string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}", _batch.Id,
                                _batch.Company, _batch.PostingRoutine.EmailAddress) +
                                Environment.NewLine + exp.Message, EventLogEntryType.Error);
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Covers the whole AA and GL attachment step. A failure there is logged, and
                    // the message is still sent with whatever was already attached.
                    Setup.CreateEventLogEntry(string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}", _batch.Id,
                        _batch.Company, _batch.PostingRoutine.EmailAddress) +
                        Environment.NewLine + exp.Message, EventLogEntryType.Error);
                }
                // With no addresses, nothing is sent, but the finally step still completes the
                // batch.
                if (string.IsNullOrEmpty(_batch.PostingRoutine.EmailAddress))
                    return;

                Setup.AdminMailClient.Send(message);
            }
            catch (Exception exp)
            {
                Setup.CreateEventLogEntry(string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}", _batch.Id,
                    _batch.Company, _batch.PostingRoutine.EmailAddress) +
                    Environment.NewLine + exp.Message, EventLogEntryType.Error);
                try
                {
                    // If notifying the admin fails too, Process ends here, and finally still runs.
                    Setup.MailAdmin("Error occured while emailing reports", string.Format("Could not email the reports for batch : {0} in company : {1} to {2}.",
                                _batch.Id, _batch.Company, _batch.PostingRoutine.EmailAddress));
                }
                catch (Exception e)
                {
                    // Admin not yet entered
                    return;
                }
            }
            finally
            {
                // Runs on every exit from the try, including the early returns, so the batch
                // leaves the Email status even when mailing failed.
                message.Dispose();
                _batch.Status = Batch.BatchStatus.Complete;
                _batch.Save();
                // increment the world routine number.
                PostingRoutine routine = _batch.PostingRoutine;
                // After this increment, rebuilding these report file names needs NextRunNumber -
                // 1, which is what DeleteReports uses.
                routine.NextRunNumber++;
                routine.Save();
            }
        }
        #endregion
    }
}
