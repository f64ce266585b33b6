/*
 * Posts one Dynamics GP batch. It first takes the batch header row with Change and sets
 * MarkedToPost and the user, then refuses the batch when its status is not 0, when it has no
 * transactions (this path returns without throwing), when a GL batch meets a running GL close or
 * revaluation, when the user lacks posting permission, or when the batch has activity. Each
 * refusal calls UnMarkReleaseBatch before throwing. Meanwhile the enabled reports of the
 * PostingRoutine are built into a ten-slot array of report destination strings. The batch source
 * then picks one Post* helper, and that helper calls the matching GP posting procedure with those
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Dexterity.Applications;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Dexterity.Bridge;
using Microsoft.Dexterity.Applications.DynamicsDictionary;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Stateless holder: Post is the only public entry point, and every helper works on the
    /// arguments it is given.
    /// </summary>
    public static class BatchPost
    {
        /// <summary>
        /// Posts a batch using the passed in reports
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is actually not really complex.")]
        public static void Post(string batchSource, string batchNumber, PostingRoutine routine)
        {
            // Stays -1 when the batch source matches none of the names below, and is then passed
            // as -1 to CheckPostingPermission.
            var batchSeries = -1;
            var batchFunction = (short)0;
            // One slot per report, indexed by Sequence - 1, so each enabled report's Sequence must
            // be 1 to 10 or the assignment throws IndexOutOfRangeException. Slots with no enabled
            // report stay null.
            var reports = new string[10];
            var yourBatchHeaders = Dynamics.Tables.BatchHeaders;
            yourBatchHeaders.BatchSource.Value = batchSource;
            yourBatchHeaders.BatchNumber.Value = batchNumber;
            // The key fields set just above select the header row that Get loads.
            yourBatchHeaders.Get();

            // mark the batch to post
            // This will lock the batch down from being altered while the following code executes.
            // It also prevents lanleRa.SmartPost from trying to post the batch.

            if (yourBatchHeaders.MarkedToPost.Value == true)
            {
                // With false, UnMarkReleaseBatch only closes the table, so the other process's
                // mark and user stay untouched.
                UnMarkReleaseBatch(yourBatchHeaders, false);
                throw new Exception(String.Format("Batch {0} has been marked to post by another process.", batchNumber));
            }

            // Read before the lock is taken and passed on to PostPm as the posting date for
            // payables batches.
            var pgGlPostingDate = yourBatchHeaders.GlPostingDate.Value;

            // Change reads the row again and locks it. A non-NoError result means the row could
            // not be taken for update, so nothing has been marked yet.
            var error = yourBatchHeaders.Change();
            if (error != TableError.NoError)
            {
                UnMarkReleaseBatch(yourBatchHeaders, false);
                throw new Exception(String.Format("Batch {0} could not be locked to post.", batchNumber));
            }

            // Change() reads the record again, so a mark set by another process since Get() is seen.
            if (yourBatchHeaders.MarkedToPost.Value == true)
            {
                UnMarkReleaseBatch(yourBatchHeaders, false);
                throw new Exception(String.Format("Batch {0} has been marked to post by another process.", batchNumber));
            }

            // Setting the mark together with the current user is what later refusals undo through
            // UnMarkReleaseBatch(…, true).
            yourBatchHeaders.MarkedToPost.Value = true;
            yourBatchHeaders.UserId.Value = Dynamics.Globals.UserId.Value;
            error = yourBatchHeaders.Save();
            if (error != TableError.NoError)
            {
                // With true, the helper calls Change again, tries to clear the mark and user, and
                // then closes.
                UnMarkReleaseBatch(yourBatchHeaders, true);
                throw new Exception(String.Format("Batch {0} could not be marked to post.", batchNumber));
            }

            // The same table buffer serves two lookups: the GL close check and the per-batch
            // activity check. Each lookup closes it afterwards.
            var batchActivity = Dynamics.Tables.SyBatchActivityMstr;

            var glCloseInProcess = false;
            // Cleared once the batch has been unmarked, just before the method throws.
            var batchFlagged = true;

            // Only status 0 goes on; any other status is unmarked and refused below. The series and
            // function set below are passed to CheckPostingPermission, and at most one block
            // applies because the names are distinct.
            if (yourBatchHeaders.MarkedToPost.Value == true && yourBatchHeaders.BatchStatus.Value == 0)
            {
                // we can post

                if (yourBatchHeaders.BatchSource.Value == "GL_Clearing")
                {
                    // Series and function pairs feed CheckPostingPermission only. For example
                    // "GL_Normal" gives series 2 and function 3. Series 2 also turns on the GL
                    // close and revaluation checks.
                    batchSeries = 2;
                    batchFunction = 1;
                }
                if (yourBatchHeaders.BatchSource.Value == "GL_Normal")
                {
                    batchSeries = 2;
                    batchFunction = 3;
                }
                if (yourBatchHeaders.BatchSource.Value == "GL_Business")
                {
                    batchSeries = 2;
                    batchFunction = 2;
                }
                if (yourBatchHeaders.BatchSource.Value == "Invoice Entry")
                {
                    batchSeries = 3;
                    batchFunction = 6;
                }
                if (yourBatchHeaders.BatchSource.Value == "IV_Trxent")
                {
                    batchSeries = 5;
                    batchFunction = 1;
                }
                if (yourBatchHeaders.BatchSource.Value == "IV_Trans")
                {
                    batchSeries = 5;
                    batchFunction = 2;
                }
                if (yourBatchHeaders.BatchSource.Value == "PM_Payment")
                {
                    batchSeries = 4;
                    batchFunction = 4;
                }
                if (yourBatchHeaders.BatchSource.Value == "PM_Trxent")
                {
                    batchSeries = 4;
                    batchFunction = 1;
                }
                if (yourBatchHeaders.BatchSource.Value == "RM_Sales")
                {
                    batchSeries = 3;
                    batchFunction = 2;
                }
                if (yourBatchHeaders.BatchSource.Value == "RM_Cash")
                {
                    batchSeries = 3;
                    batchFunction = 1;
                }
                if (yourBatchHeaders.BatchSource.Value == "Sales Entry")
                {
                    batchSeries = 3;
                    batchFunction = 7;
                }
                if (yourBatchHeaders.BatchSource.Value == "Rcvg Trx Entry")
                {
                    batchSeries = 4;
                    batchFunction = 8;
                }
                if (yourBatchHeaders.BatchSource.Value == "Rcvg Trx Ivc")
                {
                    batchSeries = 4;
                    batchFunction = 11;
                }
                if (yourBatchHeaders.BatchSource.Value == "Ret Trx Entry")
                {
                    batchSeries = 4;
                    batchFunction = 15;
                }
                if (yourBatchHeaders.BatchSource.Value == "ASMENT")
                {
                    batchSeries = 5;
                    batchFunction = 3;
                }
                if (yourBatchHeaders.BatchSource.Value == "GL_Budget")
                {
                    batchSeries = 2;
                    batchFunction = 4;
                }

                // Going to add a paths for each possible report in the posting routine.
                if (routine.PostingSetupBase.Reports != null)
                {
                    // Only enabled reports are built, and each is written into its own Sequence
                    // slot.
                    foreach (var rpt in routine.PostingSetupBase.Reports)
                    {
                        if (rpt.Enabled)
                        {
                            var runReport = false;
                            // Reports are written under this folder. The trailing backslash lets
                            // the format template put the file name straight after {0}.
                            var basePath = Setup.Instance.ReportPath + "\\";
                            try
                            {
                                // Setting runReport to true here means the report is skipped: its
                                // slot stays null and the administrator is mailed. A missing
                                // folder and an exception thrown by the check are handled the same
                                // way.
                                if (!Directory.Exists(basePath))
                                {
                                    runReport = true;
                                    Setup.MailAdmin("Report path does not exist", String.Format("Report path '{0}' does not exist. Report could not be created and emailed for batch {1}.", basePath, batchNumber));
                                }
                            }
                            catch (Exception)
                            {
                                runReport = true;
                                Setup.MailAdmin("Report path does not exist", String.Format("Report path '{0}' does not exist. Report could not be created and emailed for batch {1}.", basePath, batchNumber));
                            }
                            if (runReport == false)
                            {
                                // The template gets {0} the folder, {1} the batch number after
                                // ReplaceInvalidCharacters, {2} the routine's next run number and
                                // {3} the company id. For example, "TTFFT  12:{0}{1} - {2} -
                                // General Posting Journal.htm" with folder "C:\R\", batch "B1" and
                                // run 7 gives "TTFFT  12:C:\R\B1 - 7 - General Posting
                                // Journal.htm".
                                reports[rpt.Sequence - 1] = String.Format(rpt.ReportValue, basePath
                                                  , RoutineHelper.ReplaceInvalidCharacters(batchNumber)
                                                  , routine.NextRunNumber
                                                  , GPQueryHelper.CurrentCompanyIntId);
                                // The extension takes the configured output type exactly as
                                // stored, for example "pdf" gives ".pdf". The switch below
                                // compares it in upper case.
                                reports[rpt.Sequence - 1] = reports[rpt.Sequence - 1].Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);

                                // The code after the flag prefix is changed to match the output
                                // type, and PostGl uses the same mapping. For PDF, the example
                                // above becomes "TTFFT  14:C:\R\B1 - 7 - General Posting
                                // Journal.pdf". Every "12:" in the string is replaced, not only
                                // the one in the prefix. Types not listed keep 12.
                                switch (GpAddIn.GpAddIn.Instance._reportOutputType.ToUpper())
                                {
                                    case "TXT":
                                        reports[rpt.Sequence - 1] = reports[rpt.Sequence - 1].Replace("12:", " 5:");
                                        break;
                                    case "TAB":
                                        reports[rpt.Sequence - 1] = reports[rpt.Sequence - 1].Replace("12:", " 6:");
                                        break;
                                    case "CSV":
                                        reports[rpt.Sequence - 1] = reports[rpt.Sequence - 1].Replace("12:", " 7:");
                                        break;
                                    case "XML":
                                        reports[rpt.Sequence - 1] = reports[rpt.Sequence - 1].Replace("12:", "15:");
                                        break;
                                    case "PDF":
                                        reports[rpt.Sequence - 1] = reports[rpt.Sequence - 1].Replace("12:", "14:");
                                        break;
                                }
                            }
                        }
                    }
                }

                // Reports are built first, but an empty batch is unmarked and returns here without
                // posting.
                if (yourBatchHeaders.NumberOfTrx.Value == 0)
                {
                    UnMarkReleaseBatch(yourBatchHeaders, true);
                    return;
                }

                // Only GL batches check for a running GL close or revaluation.
                if (batchSeries == 2)
                {
                    if (glCloseInProcess == false)
                    {
                        // A SyBatchActivityMstr row keyed "GL Close" for the current company means
                        // a close is running. NoError from Get is read as "found".
                        batchActivity.BatchSource.Value = "GL Close";
                        batchActivity.BatchNumber.Value = "GL Close";
                        batchActivity.CompanyName.Value = Dynamics.Globals.CompanyName;
                        var returnCode = batchActivity.Get();
                        if (returnCode == TableError.NoError)
                        {
                            glCloseInProcess = true;
                        }
                        batchActivity.Close();
                    }
                    // A revaluation in progress also holds back GL batches. In both cases the
                    // batch is unmarked and closed, and the method throws.
                    var revaluationForm = Dynamics.Forms.McRevaluation;
                    // Invoked from the multicurrency revaluation form. A true result stops GL
                    // posting.
                    var revalueResult = revaluationForm.Functions.GlRevalInProcess.Invoke();
                    if (revalueResult)
                    {
                        UnMarkReleaseBatch(yourBatchHeaders, true);
                        batchFlagged = false;
                        throw new Exception(String.Format("Batch {0} cannot be posted while a revaluation is in process.", batchNumber));
                    }

                    if (glCloseInProcess)
                    {
                        UnMarkReleaseBatch(yourBatchHeaders, true);
                        batchFlagged = false;
                        throw new Exception(String.Format("Batch {0} cannot be posted while a GL close is in process.", batchNumber));
                    }
                }
                if (batchFlagged)
                {
                    bool postingApproved = false;
                    // Passes the series as a short, together with the function chosen above.
                    // postingApproved comes back through the out argument.
                    Dynamics.Procedures.CheckPostingPermission.Invoke(Convert.ToInt16(batchSeries), batchFunction, out postingApproved);


                    if (postingApproved == false)
                    {
                        // As above, missing permission clears the mark and throws so the caller
                        // can report it.
                        UnMarkReleaseBatch(yourBatchHeaders, true);
                        batchFlagged = false;
                        throw new Exception(Environment.NewLine + String.Format("User {0} does not have permission to post series {1} batch {2}.", Dynamics.Globals.UserId.Value, batchSource, batchNumber));
                    }
                }
                if (batchFlagged)
                {
                    // Clear resets the buffer after the GL close lookup, so no key value from that
                    // lookup carries over into the search for this batch's own activity row.
                    batchActivity.Clear();

                    // Key 2 is searched with company, source and number. If a row is found, the
                    // batch is in use and is refused.
                    batchActivity.Key = 2;
                    batchActivity.CompanyName.Value = Dynamics.Globals.CompanyName;
                    batchActivity.BatchSource.Value = yourBatchHeaders.BatchSource.Value;
                    batchActivity.BatchNumber.Value = yourBatchHeaders.BatchNumber.Value;
                    var errorCode = batchActivity.Get();
                    if (errorCode == TableError.NoError)
                    {
                        batchActivity.Close();
                        UnMarkReleaseBatch(yourBatchHeaders, true);
                        throw new Exception(String.Format("Batch {0} has activity and cannot be posted.", batchNumber));
                    }
                    batchActivity.Close();
                }

                if (batchFlagged)
                {
                    try
                    {
                        if (yourBatchHeaders.BatchSource.Value == "GL_Clearing")
                        {
                            // GL sources pass the ten-slot array directly. PostGl reads only its
                            // first slot.
                            PostGl(batchSource, batchNumber, reports);
                        }
                        else if (yourBatchHeaders.BatchSource.Value == "GL_Normal")
                        {
                            PostGl(batchSource, batchNumber, reports);
                        }
                        else if (yourBatchHeaders.BatchSource.Value == "GL_Business")
                        {
                            PostGl(batchSource, batchNumber, reports);
                        }
                        else if (yourBatchHeaders.BatchSource.Value == "Invoice Entry")
                        {
                        	// Invoice Entry posts only when GetMultiBinStatus returns non-zero.
                        	// Otherwise the batch is unmarked and refused.
                        	var ivSetup = Dynamics.Forms.IvSetupObj;
                        	var multibinStatus = ivSetup.Functions.GetMultiBinStatus.Invoke();
                            if (multibinStatus != 0)
                            {
                                PostIvc(batchSource, batchNumber, reports);
                            }
                            else
                            {
                                UnMarkReleaseBatch(yourBatchHeaders, true);
                                throw new Exception(String.Format("Batch {0} cannot be posted while multi-bin status is 0.", batchNumber));
                            }
                        }
                        else if (yourBatchHeaders.BatchSource.Value == "IV_Trans")
                        {
                            // Most helpers get a 20-slot copy. The first ten slots are the built
                            // reports and slots 10 to 19 stay null unless the helper fills them.
                            var temp = new string[20];
                            for (var i = 0; i < 10; i++)
                            {
                                temp[i] = reports[i];
                            }
                            PostIv(batchSource, batchNumber, yourBatchHeaders.PostToGl.Value, temp);
                        }
                        else if (yourBatchHeaders.BatchSource.Value == "IV_Trxent")
                        {
                            var temp = new string[20];
                            for (var i = 0; i < 10; i++)
                            {
                                temp[i] = reports[i];
                            }
                            PostIv(batchSource, batchNumber, yourBatchHeaders.PostToGl.Value, temp);
                        }
                        else if (yourBatchHeaders.BatchSource.Value == "PM_Payment")
                        {
                            var temp = new string[20];
                            for (var i = 0; i < 10; i++)
                            {
                                temp[i] = reports[i];
                            }
                            PostPm(batchSource, batchNumber, temp, pgGlPostingDate);
                        }
                        else if (yourBatchHeaders.BatchSource.Value == "PM_Trxent")
                        {
                            var temp = new string[20];
                            for (var i = 0; i < 10; i++)
                            {
                                temp[i] = reports[i];
                            }
                            PostPm(batchSource, batchNumber, temp, pgGlPostingDate);
                        }
                        else if (yourBatchHeaders.BatchSource.Value == "RM_Cash")
                        {
                        	var temp = new string[20];
                        	for (var i = 0; i < 10; i++)
                        	{
                        	  // Index 5 holds the report with Sequence 6. When it was built, it is
                        	  // passed on only if IsCompanyOptionActive returns true for option 24
                        	  // of the current company. Otherwise it is set to null.
                        	  if (i == 5)
                        	  {
                        	    if (reports[i] == null)
                        	    {
                        	      temp[i] = reports[i];
						          }
                        	    else
                        	    {
									var optionActive = Dynamics.Functions.IsCompanyOptionActive.Invoke(Dynamics.Globals.CompanyId.Value, 24);
                        	      if (optionActive == true)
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
                     	// Cash batches call PostRm with callerid 1, while RM_Sales below uses 0.
                     	PostRm(batchSource, batchNumber, temp, 1);
					}

                    else if (yourBatchHeaders.BatchSource.Value == "RM_Sales")
                    {
                        var temp = new string[20];
                        for (var i = 0; i < 10; i++)
                        {
                            temp[i] = reports[i];
                        }
                        PostRm(batchSource, batchNumber, temp, 0);
                    }
                    else if (yourBatchHeaders.BatchSource.Value == "Sales Entry")
                    {
                        var temp = new string[20];
                        for (var i = 0; i < 10; i++)
                        {
                            temp[i] = reports[i];
                        }
                        PostSop(batchSource, batchNumber, temp);
                    }
                    else if (yourBatchHeaders.BatchSource.Value == "Rcvg Trx Entry")
                    {
                        var temp = new string[20];
                        for (var i = 0; i < 10; i++)
                        {
                            // In the receiving, return and ASMENT branches, each empty slot among
                            // the first ten is filled with "FTFFF". Slots 10 to 19 stay null here.
                            if (String.IsNullOrEmpty(reports[i]))
                            {
                                temp[i] = "FTFFF";
                            }
                            else
                            {
                                temp[i] = reports[i];
                            }
                        }
                        PostSop(batchSource, batchNumber, temp);
                    }
                    else if (yourBatchHeaders.BatchSource.Value == "Rcvg Trx Ivc")
                    {
                        var temp = new string[20];
                        for (var i = 0; i < 10; i++)
                        {
                            if (String.IsNullOrEmpty(reports[i]))
                            {
                                temp[i] = "FTFFF";
                            }
                            else
                            {
                                temp[i] = reports[i];
                            }
                        }
                        PostSop(batchSource, batchNumber, temp);
                    }
                    else if (yourBatchHeaders.BatchSource.Value == "Ret Trx Entry")
                    {
                        var temp = new string[20];
                        for (var i = 0; i < 10; i++)
                        {
                            if (String.IsNullOrEmpty(reports[i]))
                            {
                                temp[i] = "FTFFF";
                            }
                            else
                            {
                                temp[i] = reports[i];
                            }
                        }
                        PostSop(batchSource, batchNumber, temp);
                    }
                    else if (yourBatchHeaders.BatchSource.Value == "ASMENT")
                    {
                        var temp = new string[20];
                        for (var i = 0; i < 10; i++)
                        {
                            if (String.IsNullOrEmpty(reports[i]))
                            {
                                temp[i] = "FTFFF";
                            }
                            else
                            {
                                temp[i] = reports[i];
                            }
                        }
                        PostSop(batchSource, batchNumber, temp);
                    }
                    else if (yourBatchHeaders.BatchSource.Value == "GL_Budget")
                    {
                        PostGl(batchSource, batchNumber, reports);
                    }

                    // On success the header is only closed here. Clearing MarkedToPost is left to
                    // the posting procedure.
                    yourBatchHeaders.Close();
                }
                    catch (Exception)
                    {
                        // Any failure inside the try, including the multi-bin refusal that has
                        // already unmarked, closes the table and calls Release before rethrowing.
                        // This path itself does not clear MarkedToPost.
                        yourBatchHeaders.Close();
                        yourBatchHeaders.Release();
                        throw;
                    }
                }
			}
            else
            {
                // Reached when the status read by Change is not 0. The mark that was just saved is
                // cleared before throwing.
                UnMarkReleaseBatch(yourBatchHeaders, true);
                throw new Exception(String.Format("Batch {0} cannot be posted because its batch status is not 0.", batchNumber));
            }
        }

        /// <summary>
        /// With justRelease false, only Close runs. With true, Change re-reads and locks the row,
        /// then the mark and user are cleared and saved. If Change fails, nothing is cleared, but
        /// the table is still closed.
        /// </summary>
        private static void UnMarkReleaseBatch(BatchHeadersTable batchHeaders, bool justRelease)
        {
            if (justRelease)
            {
                var error = batchHeaders.Change();
                if (error == TableError.NoError)
                {
                    batchHeaders.MarkedToPost.Value = false;
                    batchHeaders.UserId.Value = string.Empty;
                    batchHeaders.Save();
                }
            }
            batchHeaders.Close();
        }

        /// <summary>
        /// Posts sales entry, receiving, return and ASMENT batches through the Batch form's
        /// PostBatch with the fixed arguments 4 and 2. The error count it returns through ref is
        /// not read.
        /// </summary>
        private static void PostSop(String batchSource, String batchNumber, String[] reports)
        {
            var numberOfErrors = (short)0;

            var batchForm = Dynamics.Forms.Batch;
            batchForm.Procedures.PostBatch.Invoke(batchSource, batchNumber, 4, 2, reports, ref numberOfErrors);
        }

        private static void PostGl(String batchSource, String batchNumber, string[] reports)
        {
            // the +10 removes the return values from the report name unfortunately
            var destFile = String.Empty;
            // Only the first report slot is used. A null slot leaves destFile empty, so no journal
            // destination is sent.
            if (reports[0] != null)
            {
                // Remove(0, 10) drops the ten-character flag and code prefix, such as "TTFFT  12:";
                // a shorter value makes Remove throw ArgumentOutOfRangeException.
                destFile = reports[0].Remove(0, 10);
            }

            bool[] reprintStat = { false, false, false, false, false, false };
            // Only the first flag depends on the report. It is true exactly when a destination
            // file name exists. The other five stay false.
            if (String.IsNullOrEmpty(destFile)) reprintStat[0] = false; else reprintStat[0] = true;
            reprintStat[1] = false;
            reprintStat[2] = false;
            reprintStat[3] = false;
            reprintStat[4] = false;
            reprintStat[5] = false;

            bool[] suppressVoidPost = { false, false, false, false, false, false };
            bool[] suppressNoBalPost = { false, false, false, false, false, false };
            // defaults
            var destType = new short[] { 0, 0, 0, 0, 0, 0 };
            // Same mapping as the "12:" replacement in Post: TXT 5, TAB 6, CSV 7, XML 15, PDF 14,
            // and anything else 12. With no file the type stays 0.
            if (String.IsNullOrEmpty(destFile))
            {
                destType[0] = 0;
            }
            else
            {
                switch (GpAddIn.GpAddIn.Instance._reportOutputType.ToUpper())
                {
                    case "TXT":
                        destType[0] = 5;
                        break;
                    case "TAB":
                        destType[0] = 6;
                        break;
                    case "CSV":
                        destType[0] = 7;
                        break;
                    case "XML":
                        destType[0] = 15;
                        break;
                    case "PDF":
                        destType[0] = 14;
                        break;
                    default:
                        destType[0] = 12;
                        break;
                }
            }
            destType[1] = 0;
            destType[2] = 0;
            destType[3] = 0;
            destType[4] = 0;
            destType[5] = 0;

            string[] destName = { destFile, "", "", "", "", "" };

            var procedure = Dynamics.Procedures.PostGlMaster;
            // PostGlMaster receives the batch source and the six-entry arrays, but not
            // batchNumber.
            procedure.Invoke(batchSource
                , reprintStat
                , suppressVoidPost
                , suppressNoBalPost
                , destType
                , destName);
        }

        private static void PostPm(String batchSource, String batchNumber, string[] reports, DateTime postingDate)
        {
            var errorState = false;
            // Passed to PostPmBatch as the minimum document date.
            var pgMinDocumentDate = new System.DateTime(1900, 01, 01);

            var procedure = Dynamics.Procedures.PostPmBatch;
            // errorState is passed by ref and read on return. The 20-slot report array passes
            // through unchanged.
            procedure.Invoke(4, batchSource, batchNumber, false, false, ref errorState, postingDate, pgMinDocumentDate, reports);
            // The procedure sets the status when it could not post the batch.
            if (errorState)
                throw new Exception(String.Format("Batch {0} could not be posted.", batchNumber));
        }

        private static void PostIvc(String batchSource, String batchNumber, string[] reports)
        {
            // Copies the first ten entries into a 20-slot array, so reports must have at least ten
            // entries or the loop throws.
            var temp = new string[20];
            for (var i = 0; i < 10; i++)
            {
                temp[i] = reports[i];
            }
            var procedure = Dynamics.Procedures.IvcPostBatch;
            procedure.Invoke(batchSource, batchNumber, false, 4, temp);
        }

        private static void PostRm(String batchSource, String batchNumber, string[] reports, short callerid)
        {
            // errSent starts at 3 and is passed by ref. Its value after the call is not read.
            // callerid distinguishes cash (1) from sales (0).
            var errSent = (short)3;
            var procedure = Dynamics.Procedures.RmPostMaster;
            procedure.Invoke(ref errSent, 4, batchSource, batchNumber, reports, callerid);
        }

        private static void PostIv(String batchSource, String batchNumber, bool postToGl, string[] reports)
        {
            // Goes over all twenty slots, so in the caller's array every null or empty entry,
            // including slots 10 to 19, becomes "FTFFF" before IvPostBatch runs.
            for (var i = 0; i < reports.Count(); i++)
            {
                if (String.IsNullOrEmpty(reports[i])) reports[i] = "FTFFF";
            }
            var procedure = Dynamics.Procedures.IvPostBatch;
            procedure.Invoke(batchSource, batchNumber, postToGl, false, 4, reports);
        }
    }
}
