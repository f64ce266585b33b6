/*
 * Posts one batch by locking and marking its header, building report output paths from the
 * routine's report setup, running a series of checks, and then handing the batch to a posting
 * procedure chosen by its batch source. Post is the only public entry. It reads the header, marks
 * it under a lock, maps the source to a series and index for the permission check, and dispatches
 * to one of the private helpers that wrap the platform's posting procedures. Each failed check
 * before posting calls UnMarkReleaseBatch before it throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lanleRa.SmartPost2016;
using lanleRa.SmartPost2016.GpAddIn;
using Report = lanleRa.SmartPost2016.Report;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Holds no fields; all state for one post lives in Post's locals and the table buffers it
    /// fetches.
    /// </summary>
    public static class BatchPost
    {
        /// <summary>
        /// Exceptions leave this method when the batch is already marked, cannot be locked or
        /// saved, cannot be posted in its state, the user lacks permission, or the batch has
        /// activity. An empty batch is unmarked and returns without throwing.
        /// </summary>
        public static void Post(string batchSource, string batchNumber, PostingRoutine routine)
        {
            // series stays -1 and seriesIndex 0 when the source matches none of the names below,
            // and those values still reach the permission check.
            int series = -1;
            short seriesIndex = 0;
            // Ten report slots, indexed by Report.Sequence minus one. Slots for disabled reports,
            // or reports whose directory check failed, stay null.
            string[] reports = new string[10];
            Microsoft.Dexterity.Applications.DynamicsDictionary.BatchHeadersTable batchHeaders;
            // The header buffer is used for every step: read, lock, mark, the checks and the final
            // close or release.
            batchHeaders = Microsoft.Dexterity.Applications.Dynamics.Tables.BatchHeaders;

            // Both key fields must be set before Get fetches the header for this source and
            // number.
            batchHeaders.BatchSource.Value = batchSource;
            batchHeaders.BatchNumber.Value = batchNumber;
            batchHeaders.Get();

            // A batch that is already marked is refused without touching the mark. justRelease
            // false only closes the table, so the claim held by the other process stays.
            if (batchHeaders.MarkedToPost.Value)
            {
                UnMarkReleaseBatch(batchHeaders, false);
                throw new Exception(string.Format("Batch {0} has been marked to post by another process.", batchNumber));
            }

            // The GL posting date comes from this first read, before the lock, and is later passed
            // only to the payables helper.
            DateTime glPostingDate = batchHeaders.GlPostingDate.Value;

            // Change locks the record for update. A failed lock also leaves any mark as it is.
            if (batchHeaders.Change() != Microsoft.Dexterity.Bridge.TableError.NoError)
            {
                UnMarkReleaseBatch(batchHeaders, false);
                throw new Exception(string.Format("Batch {0} could not be locked to post.", batchNumber));
            }

            // Change re-reads the locked record, so a mark set by another process since the first
            // check is seen here and left as it is.
            if (batchHeaders.MarkedToPost.Value)
            {
                UnMarkReleaseBatch(batchHeaders, false);
                throw new Exception(string.Format("Batch {0} has been marked to post by another process.", batchNumber));
            }

            // Setting the mark and stamping the current user claim the batch. From here on every
            // refusal passes justRelease true, so the mark and user are cleared again.
            batchHeaders.MarkedToPost.Value = true;
            batchHeaders.UserId.Value = Microsoft.Dexterity.Applications.Dynamics.Globals.UserId.Value;

            // If the mark cannot be saved, UnMarkReleaseBatch locks the record again and tries to
            // clear it before the throw.
            if(batchHeaders.Save()!= Microsoft.Dexterity.Bridge.TableError.NoError)
            {
                UnMarkReleaseBatch(batchHeaders, true);
                throw new Exception(string.Format("Batch {0} could not be marked to post.", batchNumber));
            }

            // The activity table is read twice below: first for the GL close record, then for this
            // batch's own activity.
            Microsoft.Dexterity.Applications.DynamicsDictionary.SyBatchActivityMstrTable batchActivity;
            batchActivity = Microsoft.Dexterity.Applications.Dynamics.Tables.SyBatchActivityMstr;

            bool glCloseInProcess = false;
            bool trxToPost = true;

            if (!batchHeaders.MarkedToPost.Value) { return; }
            // Only status 0 is posted. Any other status unmarks the batch and throws.
            if (batchHeaders.BatchStatus.Value != 0)
            {
                UnMarkReleaseBatch(batchHeaders, true);
                throw new Exception(string.Format("Batch {0} has a batch status other than 0 and cannot be posted.", batchNumber));
            }

            // Each source name maps to a series and series index for CheckPostingPermission. The
            // ifs are independent, but the names differ, so at most one applies. For example,
            // "PM_Payment" gives series 4, index 4. "GL_Clearing", "GL_Normal", "GL_Business" and
            // "GL_Budget" all give series 2, which later triggers the GL close and revaluation
            // checks.
            if (batchHeaders.BatchSource.Value == "GL_Clearing")
            {
                series = 2;
                seriesIndex = 1;
            }
            if (batchHeaders.BatchSource.Value == "GL_Normal")
            {
                series = 2;
                seriesIndex = 3;
            }
            if (batchHeaders.BatchSource.Value == "GL_Business")
            {
                series = 2;
                seriesIndex = 2;
            }
            if (batchHeaders.BatchSource.Value == "Invoice Entry")
            {
                series = 3;
                seriesIndex = 6;
            }
            if (batchHeaders.BatchSource.Value == "IV_Trxent")
            {
                series = 5;
                seriesIndex = 1;
            }
            if (batchHeaders.BatchSource.Value == "IV_Trans")
            {
                series = 5;
                seriesIndex = 2;
            }
            if (batchHeaders.BatchSource.Value == "PM_Payment")
            {
                series = 4;
                seriesIndex = 4;
            }
            if (batchHeaders.BatchSource.Value == "PM_Trxent")
            {
                series = 4;
                seriesIndex = 1;
            }
            if (batchHeaders.BatchSource.Value == "RM_Sales")
            {
                series = 3;
                seriesIndex = 2;
            }
            if (batchHeaders.BatchSource.Value == "RM_Cash")
            {
                series = 3;
                seriesIndex = 1;
            }
            if (batchHeaders.BatchSource.Value == "Sales Entry")
            {
                series = 3;
                seriesIndex = 7;
            }
            if (batchHeaders.BatchSource.Value == "Rcvg Trx Entry")
            {
                series = 4;
                seriesIndex = 8;
            }
            if (batchHeaders.BatchSource.Value == "Rcvg Trx Ivc")
            {
                series = 4;
                seriesIndex = 11;
            }
            if (batchHeaders.BatchSource.Value == "Ret Trx Entry")
            {
                series = 4;
                seriesIndex = 15;
            }
            if (batchHeaders.BatchSource.Value == "ASMENT")
            {
                series = 5;
                seriesIndex = 3;
            }
            if (batchHeaders.BatchSource.Value == "GL_Budget")
            {
                series = 2;
                seriesIndex = 4;
            }

            // Reports are optional. With none configured, all ten slots stay null and the helpers
            // receive arrays with no report paths.
            if (routine.PostingSetupBase.Reports != null)
            {
                foreach (Report report in routine.PostingSetupBase.Reports)
                {
                    if (report.Enabled)
                    {
                        // error keeps this report's slot null while the loop moves on to the other
                        // reports.
                        bool error = false;
                        // Check the direccory
                        var reportLocation = Setup.Instance.ReportPath + "\\";
                        // A failure inside Directory.Exists counts as a missing directory. The
                        // admin is mailed, the event log gets the exception text, and the report
                        // is skipped.
                        try
                        {
                            if (!System.IO.Directory.Exists(reportLocation))
                            {
                                error = true;
                                Setup.CreateEventLogEntry(string.Format("Report path '{0}' does not exist. Report could not be created and emailed for batch {1}.", reportLocation, batchNumber), System.Diagnostics.EventLogEntryType.Error);
                                Setup.MailAdmin("Report path does not exist", string.Format("Report path '{0}' does not exist. Report could not be created and emailed for batch {1}.", reportLocation, batchNumber));
                            }
                        }
                        catch (Exception ex)
                        {
                            error = true;
                            Setup.MailAdmin("Report path does not exist", string.Format("Report path '{0}' does not exist. Report could not be created and emailed for batch {1}.", reportLocation, batchNumber));
                            Setup.CreateEventLogEntry("BatchPost.Post 1 Unhandled Exception : " + ex.Message + Environment.NewLine + ex.StackTrace, System.Diagnostics.EventLogEntryType.Error);
                        }

                        if (!error)
                        {
                            // Format fills {0} with the report directory plus a trailing
                            // backslash, {1} with the batch number after ReplaceInvalidCharacters,
                            // {2} with the routine's next run number and {3} with the company id.
                            // Sequence must be 1 to 10 to fit the array. A later report with the
                            // same Sequence overwrites the earlier one.
                            reports[report.Sequence - 1] = string.Format(report.ReportValue, reportLocation, RoutineHelper.ReplaceInvalidCharacters(batchNumber), routine.NextRunNumber, GPQueryHelper.CurrentCompanyIntId);

                            // Adjust the Report path according to output type, the default OT is "HTM"
                            reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
                            // The extension swap uses the output type as stored, while this switch
                            // compares it upper-cased. Each case rewrites the code after the flag
                            // prefix to the number PostGl puts in iNum, keeping it three
                            // characters long so that PostGl's Remove(0, 10) still cuts at the
                            // path. Example: "TTFFT  12:{dir}B1 - 7 - General Posting Journal.htm"
                            // with type "pdf" becomes "TTFFT  14:{dir}B1 - 7 - General Posting
                            // Journal.pdf".
                            switch (GpAddIn.GpAddIn.Instance._reportOutputType.ToUpper())
                            {
                                case "TXT":
                                    reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace("12:", " 5:");
                                    break;
                                case "TAB":
                                    reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace("12:", " 6:");
                                    break;
                                case "CSV":
                                    reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace("12:", " 7:");
                                    break;
                                case "XML":
                                    reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace("12:", "15:");
                                    break;
                                case "PDF":
                                    reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace("12:", "14:");
                                    break;
                                // Any other type leaves "12:" in place, which matches the 12 that
                                // PostGl uses by default.
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // An empty batch is unmarked, closed and left without posting, after the report paths
            // have already been built.
            if (batchHeaders.NumberOfTrx.Value == 0)
            {
                UnMarkReleaseBatch(batchHeaders, true);
                return;
            }

            // Series 2 is set only for the four GL sources mapped above.
            if (series == 2)
            {
                // glCloseInProcess always starts false, so the lookup always runs.
                if (!glCloseInProcess)
                {
                    // An activity record keyed "GL Close" for both source and number in the
                    // current company means a close is in progress. The table is closed whether or
                    // not Get found it.
                    batchActivity.BatchSource.Value = "GL Close";
                    batchActivity.BatchNumber.Value = "GL Close";
                    batchActivity.CompanyName.Value = Microsoft.Dexterity.Applications.Dynamics.Globals.CompanyName.Value;
                    if (batchActivity.Get() == Microsoft.Dexterity.Bridge.TableError.NoError)
                    {
                        glCloseInProcess = true;
                    }
                    batchActivity.Close();
                }

                // A revaluation in progress also blocks GL posting. Both stops unmark the batch
                // and throw.
                if (Microsoft.Dexterity.Applications.Dynamics.Forms.McRevaluation.Functions.GlRevalInProcess.Invoke())
                {
                    UnMarkReleaseBatch(batchHeaders, true);
                    trxToPost = false;
                    throw new Exception(string.Format("Batch {0} cannot be posted while a revaluation is in process.", batchNumber));
                }

                if (glCloseInProcess)
                {
                    UnMarkReleaseBatch(batchHeaders, true);
                    trxToPost = false;
                    throw new Exception(string.Format("Batch {0} cannot be posted while a GL close is in process.", batchNumber));
                }
            }

            if (trxToPost)
            {
                bool user_permission = false;
                // The cast narrows series. The -1 used for unknown sources still fits in a short.
                Microsoft.Dexterity.Applications.Dynamics.Procedures.CheckPostingPermission.Invoke((short)series, seriesIndex, out user_permission);

                // The out flag starts false, so the batch is refused unless the procedure sets it.
                // The message begins with a line break and names the batch source rather than the
                // numeric series.
                if (!user_permission)
                {
                    UnMarkReleaseBatch(batchHeaders, true);
                    trxToPost = false;

                    throw new Exception(string.Format("{0}User {1} does not have permission to post series {2} batch {3}.", Environment.NewLine, Microsoft.Dexterity.Applications.Dynamics.Globals.UserId.Value, batchSource, batchNumber));
                }
            }

            if (trxToPost)
            {
                // Clear empties the buffer left by the GL close lookup before key 2 is chosen and
                // filled with company, source and number. Any activity record found for this batch
                // unmarks it and throws.
                batchActivity.Clear();
                batchActivity.Key = 2;
                batchActivity.CompanyName.Value = Microsoft.Dexterity.Applications.Dynamics.Globals.CompanyName.Value;
                batchActivity.BatchSource.Value = batchHeaders.BatchSource.Value;
                batchActivity.BatchNumber.Value = batchHeaders.BatchNumber.Value;

                if (batchActivity.Get() == Microsoft.Dexterity.Bridge.TableError.NoError)
                {
                    batchActivity.Close();

                    UnMarkReleaseBatch(batchHeaders, true);
                    trxToPost = false;
                    batchActivity.Close();

                    throw new Exception(string.Format("{0}Batch {1} for series {2} has activity and cannot be posted.", Environment.NewLine, batchNumber, batchSource));
                }
                batchActivity.Close();
            }

            if (trxToPost)
            {
                // Any exception from a posting helper, including the Invoice Entry refusal, closes
                // and releases the header and is rethrown. On success the header is only closed.
                // The catch itself does not clear MarkedToPost.
                try
                {
                    // The GL sources pass the ten-slot array straight to PostGl. Every other
                    // branch works on a twenty-slot copy, made here or, for Invoice Entry, inside
                    // PostIvc. A source that matched none of the names reaches no branch, so
                    // nothing is posted and the header is only closed.
                    if (batchHeaders.BatchSource.Value == "GL_Clearing")
                    {
                        PostGl(batchSource, batchNumber, reports);
                    }
                    else if (batchHeaders.BatchSource.Value == "GL_Normal")
                    {
                        PostGl(batchSource, batchNumber, reports);
                    }
                    else if (batchHeaders.BatchSource.Value == "GL_Business")
                    {
                        PostGl(batchSource, batchNumber, reports);
                    }
                    else if (batchHeaders.BatchSource.Value == "Invoice Entry")
                    {
                        // Invoice Entry posts only when the multi-bin status is non-zero.
                        // Otherwise the batch is unmarked and the post fails.
                        if (Microsoft.Dexterity.Applications.Dynamics.Forms.IvSetupObj.Functions.GetMultiBinStatus.Invoke() != 0)
                        {
                            PostIvc(batchSource, batchNumber, reports);
                        }
                        else
                        {
                            // The multi-bin refusal unmarks the batch before it throws, so the
                            // catch below only closes and releases an already closed record.
                            UnMarkReleaseBatch(batchHeaders, true);
                            throw new Exception(string.Format("Batch {0} cannot be posted while the multi-bin status is 0.", batchNumber));
                        }
                    }
                    else if (batchHeaders.BatchSource.Value == "IV_Trans")
                    {
                        // The posting procedures take twenty report slots. The copy fills the
                        // first ten and leaves slots 10 to 19 null.
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            temp[i] = reports[i];
                        }
                        PostIv(batchSource, batchNumber, batchHeaders.PostToGl.Value, temp);
                    }
                    else if (batchHeaders.BatchSource.Value == "IV_Trxent")
                    {
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            temp[i] = reports[i];
                        }
                        PostIv(batchSource, batchNumber, batchHeaders.PostToGl.Value, temp);
                    }
                    else if (batchHeaders.BatchSource.Value == "PM_Payment")
                    {
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            temp[i] = reports[i];
                        }
                        PostPm(batchSource, batchNumber, temp, glPostingDate);
                    }
                    else if (batchHeaders.BatchSource.Value == "PM_Trxent")
                    {
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            temp[i] = reports[i];
                        }
                        PostPm(batchSource, batchNumber, temp, glPostingDate);
                    }
                    else if (batchHeaders.BatchSource.Value == "RM_Cash")
                    {
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            // Slot 5 holds the report with Sequence 6. It is passed only when
                            // company option 24 is active for the current company, and is nulled
                            // otherwise. A null slot stays null either way.
                            if (i == 5)
                            {
                                if (reports[i] == null)
                                {
                                    temp[i] = reports[i];
                                }
                                else
                                {
                                    if (Microsoft.Dexterity.Applications.Dynamics.Functions.IsCompanyOptionActive.Invoke(Microsoft.Dexterity.Applications.Dynamics.Globals.CompanyId.Value, 24))
                                    {
                                        temp[i] = reports[i];
                                    }
                                    else
                                    {
                                        temp[i] = null;
                                    }
                                }
                            }
                            else
                            {
                                temp[i] = reports[i];
                            }
                        }

                        // RM_Cash passes caller id 1 to PostRm, and RM_Sales passes 0.
                        PostRm(batchSource, batchNumber, temp, 1);
                    }
                    else if (batchHeaders.BatchSource.Value == "RM_Sales")
                    {
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            temp[i] = reports[i];
                        }
                        PostRm(batchSource, batchNumber, temp, 0);
                    }
                    else if (batchHeaders.BatchSource.Value == "Sales Entry")
                    {
                        // Sales Entry passes null slots through unchanged, unlike the four sources
                        // below that also use PostSop.
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            temp[i] = reports[i];
                        }
                        PostSop(batchSource, batchNumber, temp);
                    }
                    else if (batchHeaders.BatchSource.Value == "Rcvg Trx Entry")
                    {
                        // "Rcvg Trx Entry", "Rcvg Trx Ivc", "Ret Trx Entry" and "ASMENT" post
                        // through PostSop like Sales Entry. Empty slots among the first ten become
                        // "FTFFF", while slots 10 to 19 stay null.
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            if (string.IsNullOrEmpty(reports[i]))
                                temp[i] = "FTFFF";
                            else
                                temp[i] = reports[i];
                        }
                        PostSop(batchSource, batchNumber, temp);
                    }
                    else if (batchHeaders.BatchSource.Value == "Rcvg Trx Ivc")
                    {
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            if (string.IsNullOrEmpty(reports[i]))
                                temp[i] = "FTFFF";
                            else
                                temp[i] = reports[i];
                        }
                        PostSop(batchSource, batchNumber, temp);
                    }
                    else if (batchHeaders.BatchSource.Value == "Ret Trx Entry")
                    {
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            if (string.IsNullOrEmpty(reports[i]))
                                temp[i] = "FTFFF";
                            else
                                temp[i] = reports[i];
                        }
                        PostSop(batchSource, batchNumber, temp);
                    }
                    else if (batchHeaders.BatchSource.Value == "ASMENT")
                    {
                        string[] temp = new string[20];
                        for (int i = 0; i < 10; i++)
                        {
                            if (string.IsNullOrEmpty(reports[i]))
                                temp[i] = "FTFFF";
                            else
                                temp[i] = reports[i];
                        }
                        PostSop(batchSource, batchNumber, temp);
                    }
                    else if (batchHeaders.BatchSource.Value == "GL_Budget")
                    {
                        PostGl(batchSource, batchNumber, reports);
                    }

                    batchHeaders.Close();
                }
                catch (Exception)
                {
                    batchHeaders.Close();
                    batchHeaders.Release();
                    throw;
                }
            }
        }

        /// <summary>
        /// With justRelease true, the record is locked again and MarkedToPost and UserId are
        /// cleared and saved. If that Change fails, the mark is left as it is. Either way the table
        /// is closed. Post passes false only before it has set its own mark, so a mark owned
        /// elsewhere is left alone.
        /// </summary>
        private static void UnMarkReleaseBatch(Microsoft.Dexterity.Applications.DynamicsDictionary.BatchHeadersTable batchHeaders, bool justRelease)
        {
            if (justRelease)
            {
                if (batchHeaders.Change() == Microsoft.Dexterity.Bridge.TableError.NoError)
                {
                    batchHeaders.MarkedToPost.Value = false;
                    batchHeaders.UserId.Value = string.Empty;
                    batchHeaders.Save();
                }
            }
            batchHeaders.Close();
        }

        private static void PostSop(string batchSource, string batchNumber, string[] reports)
        {
            // success initializes to 0
            short success = 0;

            // Calls the batch form's PostBatch procedure with the fixed arguments 4 and 2, the
            // twenty-slot report array, and success by reference.
            Microsoft.Dexterity.Applications.Dynamics.Forms.Batch.Procedures.PostBatch.Invoke(batchSource, batchNumber, 4, 2, reports, ref success, null);
        }

        /// <summary>
        /// Builds the six-entry arrays that PostGlMaster takes. Only index 0 ever carries a value,
        /// taken from report slot 0. Example: "TTFFT  14:{dir}B1 - 7 - General Posting Journal.pdf"
        /// becomes the path "{dir}B1 - 7 - General Posting Journal.pdf", the first pre-listing flag
        /// turns true, and iNum[0] is 14.
        /// </summary>
        private static void PostGl(string batchSource, string batchNumber, string[] reports)
        {
            string reportPath = string.Empty;

            // Only slot 0 is used for GL. Its ten-character flag and code prefix is dropped before
            // it is passed as the path.
            if (reports[0] != null)
            {
                reportPath = reports[0].Remove(0, 10);
            }

            // The first pre-listing flag is on exactly when a path was found. Every other flag in
            // this array and the two below stays false.
            bool[] bGenPreEditListing = new bool[6];
            if (string.IsNullOrEmpty(reportPath))
            {
                bGenPreEditListing[0] = false;
            }
            else
            {
                bGenPreEditListing[0] = true;
            }
            bGenPreEditListing[1] = false;
            bGenPreEditListing[2] = false;
            bGenPreEditListing[3] = false;
            bGenPreEditListing[4] = false;
            bGenPreEditListing[5] = false;

            bool[] bGenPostEditListing = new bool[6];
            bGenPostEditListing[0] = false;
            bGenPostEditListing[1] = false;
            bGenPostEditListing[2] = false;
            bGenPostEditListing[3] = false;
            bGenPostEditListing[4] = false;
            bGenPostEditListing[5] = false;

            bool[] gl_receipts = new bool[6];
            gl_receipts[0] = false;
            gl_receipts[1] = false;
            gl_receipts[2] = false;
            gl_receipts[3] = false;
            gl_receipts[4] = false;
            gl_receipts[5] = false;

            short[] iNum = new short[6];
            // With no path the code is 0. Otherwise it follows the output type the same way Post
            // rewrote "12:", with 12 as the default.
            if (string.IsNullOrEmpty(reportPath))
            {
                iNum[0] = 0;
            }else
            {
                switch (GpAddIn.GpAddIn.Instance._reportOutputType.ToUpper())
                {
                    case "TXT":
                        iNum[0] = 5;
                        break;
                    case "TAB":
                        iNum[0] = 6;
                        break;
                    case "CSV":
                        iNum[0] = 7;
                        break;
                    case "XML":
                        iNum[0] = 15;
                        break;
                    case "PDF":
                        iNum[0] = 14;
                        break;
                    default:
                        iNum[0] = 12;
                        break;
                }
            }
            iNum[1] = 0;
            iNum[2] = 0;
            iNum[3] = 0;
            iNum[4] = 0;
            iNum[5] = 0;

            // Only the first path entry is set; the other five are empty strings, not null.
            string[] sPath = new string[6];
            sPath[0] = reportPath;
            sPath[1] = "";
            sPath[2] = "";
            sPath[3] = "";
            sPath[4] = "";
            sPath[5] = "";

            Microsoft.Dexterity.Applications.Dynamics.Procedures.PostGlMaster.Invoke(batchSource, bGenPreEditListing, bGenPostEditListing, gl_receipts, iNum, sPath);
        }

        /// <summary>
        /// Both payables sources post with the date read from the header before the lock and a
        /// fixed summary date. The procedure signals failure through pv_error, which this helper
        /// turns into an exception that reaches Post's catch.
        /// </summary>
        private static void PostPm(string batchSource, string batchNumber, string[] reports, DateTime postingDate)
        {
            bool pv_error = false;
            DateTime pd_summary_date = new DateTime(1900, 1, 1);

            Microsoft.Dexterity.Applications.Dynamics.Procedures.PostPmBatch.Invoke(4, batchSource, batchNumber, false, false, ref pv_error, postingDate, pd_summary_date, reports, null);
            if (pv_error)
            {
                throw new Exception(string.Format("Batch {0} could not be posted by the payables posting procedure.", batchNumber));
            }
        }

        /// <summary>
        /// Widens the ten-slot array to the twenty slots IvcPostBatch takes, leaving the upper ten
        /// null.
        /// </summary>
        private static void PostIvc(string batchSource, string batchNumber, string[] reports)
        {
            string[] temp = new string[20];
            for (int i = 0; i < 10; i++)
            {
                temp[i] = reports[i];
            }

            Microsoft.Dexterity.Applications.Dynamics.Procedures.IvcPostBatch.Invoke(batchSource, batchNumber, false, 4, temp, null);
        }

        private static void PostRm(string batchSource, string batchNumber, string[] reports, short callerid)
        {
            // errstate starts at 3 and is passed to RmPostMaster by reference, together with the
            // fixed argument 4 and the caller id from Post.
            short errstate = 3;

            Microsoft.Dexterity.Applications.Dynamics.Procedures.RmPostMaster.Invoke(ref errstate, 4, batchSource, batchNumber, reports, callerid);
        }

        /// <summary>
        /// Fills every empty slot with "FTFFF" before posting, covering all twenty entries, both
        /// the ten copied ones and the ten unused ones. The array is a fresh copy made in Post, so
        /// the change stays within this post. postToGl comes from the header's PostToGl flag.
        /// </summary>
        private static void PostIv(string batchSource, string batchNumber, bool postToGl, string[] reports)
        {
            for (int i = 0; i < reports.Count(); i++)
            {
                if (string.IsNullOrEmpty(reports[i]))
                    reports[i] = "FTFFF";
            }

            Microsoft.Dexterity.Applications.Dynamics.Procedures.IvPostBatch.Invoke(batchSource, batchNumber, postToGl, false, 4, reports);
        }
    }
}
