/*
 * Sends the report email for one posted batch on its own thread and then closes the batch out.
 * Process first waits for the analytical report and then the GL journal report to exist and become
 * writable, and both waits share one time limit. It then builds the message from the routine's
 * enabled reports plus those two files, stripping the first letter-spacing style from HTML reports
 * before attaching them. On every path the finally block disposes the message, marks the batch
 * Complete and advances the routine's NextRunNumber. PostingHandler reacts to Complete by deleting
 * the report files and the batch record.
 */
using System;
using System.IO;
using System.Net.Mail;

namespace lanleRa.SmartPost2016
{
    public class MailThread
    {
        /// <summary>
        /// The batch supplies the ids, the company, the routine settings and the report names, and
        /// it is written back in the finally block.
        /// </summary>
        private Batch _batch;

        public MailThread(Batch batch)
        {
            _batch = batch;
        }

        public void Process()
        {
            string filePath = string.Empty;
            bool reportReady = false;
            bool glJournalReady = false;
            // When this name is null or empty, the analytical wait is skipped and filePath stays
            // empty, so no analytical report is attached later.
            var aaFile = _batch.PostingRoutine.PostingSetupBase.GetAaReportName();
            DateTime dteTimeStart = DateTime.Now;
            // The limit is five minutes unless Setup sets a positive AaMaxTime; a zero or negative
            // setting keeps five.
            int maxMinutes = 5;
            if (Setup.Instance.AaMaxTime > 0)
                maxMinutes = Setup.Instance.AaMaxTime;

            if (_batch.PostingRoutine.PostingSetupBase.IncludeAaReport &&
                GpAddIn.GpAddIn.Instance.isAALoaded && !string.IsNullOrEmpty(aaFile))
            {
                // Polls once a second until the report exists and can be opened for writing, or
                // until maxMinutes have passed since the start. A write open that succeeds shows
                // no other process still holds the file.
                while (!reportReady && DateTime.Now < dteTimeStart.AddMinutes(maxMinutes))
                {
                    filePath = Setup.Instance.ReportPath + "\\" + aaFile;
                    // Every ".htm" in the path is replaced with the configured output type. For
                    // example, with a type of pdf, "Report.htm" becomes "Report.pdf".
                    filePath = filePath.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);

                    if (File.Exists(filePath))
                    {
                        try
                        {
                            FileStream stream = File.OpenWrite(filePath);
                            stream.Close();
                            reportReady = true;
                        }
                        catch (Exception ex1)
                        {
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(1000);
                    }

                }
            }

            // The GL journal report is waited for only when the batch posts through GL and the
            // analytical report is not already that same file. This keeps the same file from being
            // attached twice. Both waits share one start time, so together they never exceed
            // maxMinutes.
            if (_batch.PostingRoutine.PostingSetupBase.IncludeAaGlReport && GpAddIn.GpAddIn.Instance.isAALoaded && 
                 GPQueryHelper.PostThroughGl(_batch.Id, _batch.BatchSource, _batch.Company) && aaFile != "GLJournalEntry.htm")
            {
                while (!glJournalReady && DateTime.Now < dteTimeStart.AddMinutes(maxMinutes))
                {
                    // A path of its own, so filePath keeps the analytical report path.
                    var filePathGl = Setup.Instance.ReportPath + "\\GLJournalEntry.htm";
                    filePathGl = filePathGl.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);

                    if (File.Exists(filePathGl))
                    {
                        try
                        {
                            FileStream stream = File.OpenWrite(filePathGl);
                            stream.Close();
                            glJournalReady = true;
                        }
                        catch (Exception ex1)
                        {
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(1000);
                    }

                }
            }

            // The message is created before the try so the finally block can dispose it on every
            // path, including the early returns.
            var myMessage = new MailMessage();
            try
            {
                // Returning here still runs the finally block, so a routine with no address still
                // has its batch marked Complete and its run number advanced.
                if (string.IsNullOrEmpty(_batch.PostingRoutine.EmailAddress))
                    return;
                // Addresses are split on semicolons, and empty pieces, such as the one after a
                // trailing ';', are skipped. An address that MailAddress rejects throws, and the
                // outer catch logs it and notifies the admin.
                foreach (var emailAddress in _batch.PostingRoutine.EmailAddress.Split(';'))
                {
                    if (!string.IsNullOrEmpty(emailAddress))
                        myMessage.To.Add(new MailAddress(emailAddress));
                }
                myMessage.From = new MailAddress(Setup.Instance.ServiceEmail);
                myMessage.Subject = string.Format("Reports for batch posted {0} in company {1}", _batch.Id, _batch.Company);
                myMessage.Body = "Batch posted successfully.";

                foreach (Report report in _batch.PostingRoutine.PostingSetupBase.Reports)
                {
                    if (report.Enabled)
                    {
                        var path = Setup.Instance.ReportPath + "\\";
                        try
                        {
                            // If the report folder is missing, or the check itself fails, Process
                            // returns without sending anything. The finally block still completes
                            // the batch.
                            if (!Directory.Exists(path))
                                return;
                        }
                        catch(Exception e)
                        {
                            return;
                        }
                            string fileLocation;
                                // ReportValue is a format string. {0} is the folder with a
                                // trailing backslash, {1} is the batch id with invalid characters
                                // replaced, {2} is the current NextRunNumber and {3} is the
                                // company. The finally block increments the number afterwards,
                                // which is why DeleteReports uses NextRunNumber - 1 to find these
                                // files.
                                fileLocation = string.Format(report.ReportValue, path, RoutineHelper.ReplaceInvalidCharacters(_batch.Id), _batch.PostingRoutine.NextRunNumber, _batch.Company);
                                fileLocation = fileLocation.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
                                fileLocation = fileLocation.Remove(0, 10);
                                if (File.Exists(fileLocation))
                                {
                                    try
                                    {
                                        if (fileLocation.ToUpper().EndsWith(".HTM") || fileLocation.ToUpper().EndsWith(".HTML"))
                                        {
                                            string allText = File.ReadAllText(fileLocation);
                                            // Only the first occurrence is removed, from
                                            // "letter-spacing" through the next "pt;", with 3
                                            // being the length of "pt;". For example,
                                            // "letter-spacing:1pt;" at index 10 puts "pt;" at 26,
                                            // and 26 - 10 + 3 = 19 characters are removed. A match
                                            // at position 0 is left in place. If "letter-spacing"
                                            // is absent, the IndexOf below fails and the empty
                                            // catch leaves the file as it was.
                                            int indexStart = allText.IndexOf("letter-spacing");
                                            int indexEnd = allText.IndexOf("pt;", indexStart);
                                            if (indexStart > 0 && indexEnd > 0)
                                            {
                                                allText = allText.Remove(indexStart, indexEnd - indexStart + 3);
                                                File.WriteAllText(fileLocation, allText);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }

                        // Attaching is tried even when the file was not found. That failure is
                        // logged for this report, and the remaining reports are still attached.
                        try
                        {
                            Attachment attachment = new Attachment(fileLocation);
                            myMessage.Attachments.Add(attachment);
                        }
                        catch (Exception attachEx)
                        {
                            Setup.CreateEventLogEntry(
                                string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}",
                                _batch.Id, _batch.Company, _batch.PostingRoutine.EmailAddress) + Environment.NewLine + attachEx.Message,
                                System.Diagnostics.EventLogEntryType.Error);
                        }

                    }
                }

                // Any failure while adding the analytical or GL attachments is swallowed here, so
                // the mail with the regular reports still goes out.
                try
                {
                    // filePath still holds the last analytical report path tried by the wait loop,
                    // even when that file never became available. It stays empty only when the
                    // wait was skipped. The extension the wait loop set is kept, not replaced twice.
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        filePath = Path.ChangeExtension(filePath, GpAddIn.GpAddIn.Instance._reportOutputType);

                        if (File.Exists(filePath))
                        {
                            try
                            {
                                if (filePath.ToUpper().EndsWith(".HTM") || filePath.ToUpper().EndsWith(".HTML"))
                                {
                                    string allText = File.ReadAllText(filePath);
                                    int indexStart = allText.IndexOf("letter-spacing");
                                    int indexEnd = allText.IndexOf("pt;", indexStart);
                                    if (indexStart > 0 && indexEnd > 0)
                                    {
                                        allText = allText.Remove(indexStart, indexEnd - indexStart + 3);
                                        File.WriteAllText(filePath, allText);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                            }

                            try
                            {
                                Attachment attachment = new Attachment(filePath);
                                myMessage.Attachments.Add(attachment);
                            }
                            catch (Exception attachEx)
                            {
                                Setup.CreateEventLogEntry(
                                    string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}",
                                    _batch.Id, _batch.Company, _batch.PostingRoutine.EmailAddress) + Environment.NewLine + attachEx.Message,
                                    System.Diagnostics.EventLogEntryType.Error);
                            }
                        }
                    }

                    // The GL journal is attached only when its wait succeeded. glJournalReady
                    // stays false when that wait was skipped or timed out.
                    if (glJournalReady)
                    {
                        var filePathGl = Setup.Instance.ReportPath + "\\GLJournalEntry.htm";
                        filePathGl = filePathGl.Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);

                        if (File.Exists(filePathGl))
                        {
                            try
                            {
                                if (filePathGl.ToUpper().EndsWith(".HTM"))
                                {
                                    string allText = File.ReadAllText(filePathGl);
                                    int indexStart = allText.IndexOf("letter-spacing");
                                    int indexEnd = allText.IndexOf("pt;", indexStart);
                                    if (indexStart > 0 && indexEnd > 0)
                                    {
                                        allText = allText.Remove(indexStart, indexEnd - indexStart + 3);
                                        File.WriteAllText(filePathGl, allText);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }

                        // Attaching is tried outside the existence check. If the file is gone, the
                        // failure is logged and the rest of the message is unaffected.
                        try
                        {
                            Attachment attachment = new Attachment(filePathGl);
                            myMessage.Attachments.Add(attachment);
                        }
                        catch (Exception attachEx)
                        {
                            Setup.CreateEventLogEntry(
                                string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}",
                                _batch.Id, _batch.Company, _batch.PostingRoutine.EmailAddress) + Environment.NewLine + attachEx.Message,
                                System.Diagnostics.EventLogEntryType.Error);
                        }
                    }


                }
                catch (Exception)
                {
                }
                if (string.IsNullOrEmpty(_batch.PostingRoutine.EmailAddress))
                    return;
                Setup.AdminMailClient.Send(myMessage);
            }
            catch (Exception mailError)
            {
                // The placeholders are filled before the exception text is appended, so braces in
                // the exception message are logged as they are.
                var sMessage = string.Format("Error emailing reports for batch : {0} in company : {1} to : {2}",
                    _batch.Id, _batch.Company, _batch.PostingRoutine.EmailAddress) + Environment.NewLine + mailError.Message;
                // ToString is used for the inner exception, so its type and stack trace are logged
                // as well as its message.
                if (mailError.InnerException != null)
                    sMessage += Environment.NewLine + mailError.InnerException.ToString();
                Setup.CreateEventLogEntry(
                    sMessage,
                    System.Diagnostics.EventLogEntryType.Error);

                // If notifying the admin also fails, nothing more is done; the event log entry
                // above is the only record.
                try
                {
                    Setup.MailAdmin("Error occured while emailing reports",
                                     string.Format("Could not email the reports for batch : {0} in company : {1} to {2}.",
                                                    _batch.Id, _batch.Company, _batch.PostingRoutine.EmailAddress));
                }
                catch (Exception)
                {

                }
            }
            finally
            {
                // Disposing the message also disposes its attachments and releases their files
                // before PostingHandler deletes them.
                myMessage.Dispose();
                // Complete is the status PostingHandler.IsRoutineBusy waits for before it deletes
                // the reports and the batch record.
                _batch.Status = Batch.BatchStatus.Complete;
                _batch.Save();
                var routine = _batch.PostingRoutine;
                // The increment happens after the report names above were formatted with the old
                // number, so the next batch of this routine gets new file names.
                routine.NextRunNumber++;
                routine.Save();
            }
        }


    }
}
