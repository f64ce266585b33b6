/*
 * Posts one batch in Dynamics GP. It reads the batch header, locks it and marks it to post under
 * the current user. It then checks the batch status, the transaction count, GL close and
 * revaluation activity, posting permission and batch activity before handing the batch to a
 * posting procedure for its series. The batch source string decides both the series and index
 * given to the permission check and which private Post method runs. Report strings are built from
 * the routine's enabled report setups into ten slots and passed along. Each refusal calls
 * UnMarkReleaseBatch, which clears the mark when asked and closes the table, before the exception
 * is thrown.
 */
namespace lanleRa.SmartPost2016
{
	using proc = Microsoft.Dexterity.Applications.Dynamics.Procedures;
    using gbl = Microsoft.Dexterity.Applications.Dynamics.Globals;
	using Dynamics = Microsoft.Dexterity.Applications.Dynamics;
	using System;
	using System.Linq;

	public static class BatchPost
	{
		/// <summary>
		/// Returns normally when the batch is posted and also when it has no transactions. Every
		/// other outcome is an exception whose message names the batch. The routine supplies the
		/// report setups and the run number used in report file names.
		/// </summary>
		public static void Post(string batchSource, string batchNumber, PostingRoutine routine)
		{
			// When the batch source matches none of the names below, series stays -1 and
			// seriesIndex stays 0. The permission check still runs with those values, and no
			// posting branch matches.
			int series = -1;
		    short seriesIndex = 0;
		    // There are ten report slots, indexed by report Sequence minus one, so sequences must
		    // run from 1 to 10. A slot that no enabled setup fills stays null.
		    var reports = new string[10];
			
			var bth = Microsoft.Dexterity.Applications.Dynamics.Tables.BatchHeaders;

			bth.BatchSource.Value = batchSource;
			bth.BatchNumber.Value = batchNumber;
			bth.Get();

		    // A batch that another process has already marked is refused at once. Passing false
		    // only closes the table, so the other process's mark is kept.
		    if (bth.MarkedToPost.Value)
		    {
                UnMarkReleaseBatch(bth, false);
		        throw new Exception(string.Format("Batch {0} has been marked to post by another process.", batchNumber));
		    }

		    // The posting date is read here, before the record is locked. Only the payables
		    // posting uses it.
		    var postingDate = bth.GlPostingDate.Value;

			// Change locks the header for update. If it fails, the table is closed and nothing is
			// written.
			if (bth.Change() != Microsoft.Dexterity.Bridge.TableError.NoErrors)
			{
                UnMarkReleaseBatch(bth, false);
				throw new Exception(string.Format("Batch {0} could not be locked to post.", batchNumber));
			}

			// Change() reads the record again, so a mark set by another process since Get() is seen.
			if (bth.MarkedToPost.Value)
			{
                UnMarkReleaseBatch(bth, false);
				throw new Exception(string.Format("Batch {0} has been marked to post by another process.", batchNumber));
			}

			// Setting the mark and stamping the current user id claims the batch. From here on,
			// every refusal passes true so that this mark is cleared again.
			bth.MarkedToPost.Value = true;
			bth.UserId.Value = Dynamics.Globals.UserId.Value;

			if (bth.Save() != Microsoft.Dexterity.Bridge.TableError.NoErrors)
			{
				// Passing true makes UnMarkReleaseBatch lock the record again and save
				// MarkedToPost false with an empty user id before closing.
				UnMarkReleaseBatch(bth, true);
				throw new Exception(string.Format("Batch {0} could not be marked to post.", batchNumber));
			}

			// This buffer is used for two lookups. The first looks for a GL close record, and the
			// second, keyed by this batch, looks for activity on the batch itself.
			var batchActivity = Microsoft.Dexterity.Applications.Dynamics.Tables.SyBatchActivityMstr;

			// activityRecord starts false, so the GL close lookup below always runs for series 2.
			bool activityRecord = false;
			bool success = true;

			// Only unposted batches (status 0) that were just marked go on; any other status is
			// unmarked and refused below.
			if (bth.MarkedToPost.Value && bth.BatchStatus.Value == 0)
			{
				#region Seriess & Index

				// Each recognised batch source sets the series and index that the permission check
				// receives. For example, RM_Cash gives series 3 and index 1. The three GL sources
				// and GL_Budget share series 2, which also turns on the GL close and revaluation
				// checks. The comparisons are exact and case-sensitive, so a source that differs
				// only in case matches none of them.
				if (bth.BatchSource.Value == "GL_Clearing")
				{
					series = 2; seriesIndex = 1;
				}

				if (bth.BatchSource.Value == "GL_Normal")
				{
					series = 2; seriesIndex = 3;
				}

				if (bth.BatchSource.Value == "GL_Business")
				{
					series = 2; seriesIndex = 2;
				}

				if (bth.BatchSource.Value == "Invoice Entry")
				{
                    series = 3; seriesIndex = 6;
				}

				if (bth.BatchSource.Value == "IV_Trxent")
				{
					series = 5; seriesIndex = 1;
				}

				if (bth.BatchSource.Value == "IV_Trans")
				{
					series = 5; seriesIndex = 2;
				}

				if (bth.BatchSource.Value == "PM_Payment")
				{
					series = 4; seriesIndex = 2;
				}

				if (bth.BatchSource.Value == "PM_Trxent")
				{
					series = 4; seriesIndex = 1;
				}

				if (bth.BatchSource.Value == "RM_Sales")
				{
					series = 3; seriesIndex = 2;
				}

				if (bth.BatchSource.Value == "RM_Cash")
				{
					series = 3; seriesIndex = 1;
				}

				if (bth.BatchSource.Value == "Sales Entry")
				{
					series = 3; seriesIndex = 7;
				}

				if (bth.BatchSource.Value == "Rcvg Trx Entry")
				{
					series = 4; seriesIndex = 8;
				}

				if (bth.BatchSource.Value == "Rcvg Trx Ivc")
				{
					series = 4; seriesIndex = 11;
				}

				if (bth.BatchSource.Value == "Ret Trx Entry")
				{
					series = 4; seriesIndex = 15;
				}

				if (bth.BatchSource.Value == "ASMENT")
				{
					series = 5; seriesIndex = 3;
				}

				if (bth.BatchSource.Value == "GL_Budget")
				{
					series = 2; seriesIndex = 4;
				}

				#endregion

				#region Posted Reports

				// A routine with no report setups posts with all ten slots null.
				if (routine.PostingSetupBase.Reports != null)
				{
					foreach (var report in routine.PostingSetupBase.Reports)
					{
						// Only enabled setups fill a slot. When two enabled setups share a
						// Sequence, the later one overwrites the earlier.
						if (report.Enabled)
						{
							bool report_Path_Not_Exists = false;
							// The directory check runs once for each enabled report, so a missing
							// path sends one admin mail per report.
							string report_Path = Setup.Instance.ReportPath + "\\";

							try
							{
								if (!System.IO.Directory.Exists(report_Path))
								{
									report_Path_Not_Exists = true;
									Setup.MailAdmin("Report path does not exist", string.Format("Report path '{0}' does not exist. Report could not be created and emailed for batch {1}.", report_Path, batchNumber));
								}
							}
							catch (Exception)
							{
								// Any exception from the existence check is handled like a missing
								// directory: the admin is mailed and the slot stays null, so a bad
								// path does not stop the posting.
								report_Path_Not_Exists = true;
								Setup.MailAdmin("Report path does not exist", string.Format("Report path '{0}' does not exist. Report could not be created and emailed for batch {1}.", report_Path, batchNumber));
							}

							if (!report_Path_Not_Exists)
							{
							    // ReportValue is a composite format string. {0} becomes the report
							    // path with its trailing backslash, {1} the batch number with
							    // invalid characters replaced, {2} the routine's next run number
							    // and {3} the intercompany id.
							    reports[report.Sequence - 1] = string.Format(report.ReportValue, report_Path, RoutineHelper.ReplaceInvalidCharacters(batchNumber), routine.NextRunNumber, GPQueryHelper.InterCompanyId);
                                // The .htm extension is swapped for the configured output type,
                                // keeping that type's case. For example, "x.htm" with type "pdf"
                                // becomes "x.pdf".
                                reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace(".htm", "." + GpAddIn.GpAddIn.Instance._reportOutputType);
                                // Every "12:" in the string is replaced by the code for the output
                                // type, padded to three characters. For example, CSV turns "12:"
                                // into " 7:", which matches destination 7 in PostGl. A type not
                                // listed, HTM included, keeps "12:".
                                switch (GpAddIn.GpAddIn.Instance._reportOutputType.ToUpper())
                                {
                                    case "TXT":  // -F 5
                                        reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace("12:", " 5:");
                                        break;
                                    case "TAB":  // -F 6
                                        reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace("12:", " 6:");
                                        break;
                                    case "CSV":  // -F 7
                                        reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace("12:", " 7:");
                                        break;
                                    case "XML":  // -F 15
                                        reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace("12:", "15:");
                                        break;
                                    case "PDF":  // -F 14
                                        reports[report.Sequence - 1] = reports[report.Sequence - 1].Replace("12:", "14:");
                                        break;
                                }
							}
						}
					}
				}
                #endregion

                //if there are no transactions bail out without posting
			    if (bth.NumberOfTrx.Value == 0)
			    {
			        // An empty batch is unmarked and closed, and nothing is posted.
			        UnMarkReleaseBatch(bth, true);
			    }
			    else
			    {
			        #region Activity Record

			        // GL batches are refused while a GL close activity record exists or a
			        // revaluation is in process. In both cases the batch is unmarked and closed.
			        if (series == 2)
			        {
			            // The GL close lookup runs first, but its result is acted on only after
			            // the revaluation check. When both apply, the revaluation message is the
			            // one thrown.
			            if (activityRecord == false)
			            {
			                // The GL close record is found by the fixed source and number "GL
			                // Close" within the current company.
			                batchActivity.BatchSource.Value = "GL Close";
                            batchActivity.BatchNumber.Value = "GL Close";
			                batchActivity.CompanyName.Value = Dynamics.Globals.CompanyName;
                            //ActivityHeaderRecord GL Close
			                if (batchActivity.Get() == Microsoft.Dexterity.Bridge.TableError.NoErrors)
			                {
			                    activityRecord = true;
			                }
			                // Close ends the read whether or not a record was found.
			                batchActivity.Close();
			            }

                        //RevalInProcess - Process Check
                        if (Microsoft.Dexterity.Applications.Dynamics.Forms.McRevaluation.Functions.GlRevalInProcess.Invoke())
                        {
                            UnMarkReleaseBatch(bth, true);
                            throw new Exception(string.Format("Batch {0} cannot be posted while a revaluation is in process.", batchNumber));
                        }

			            if (activityRecord)
			            {
			                UnMarkReleaseBatch(bth, true);
			                throw new Exception(string.Format("Batch {0} cannot be posted while a GL close is in process.", batchNumber));
			            }
			        }
			        

			        if (success)
			        {
                        //PERMISSION CHECK
			            var access = false;
			            // The series and index come from the batch source mapping, which gives -1
			            // and 0 for unmapped sources. Posting is refused when the procedure leaves
			            // access false.
			            proc.CheckPostingPermission.Invoke((short)series, seriesIndex, out access);
			            if (!access)
			            {
                            UnMarkReleaseBatch(bth, true);
                            throw new Exception(string.Format("User {0} does not have permission to post this batch.", Microsoft.Dexterity.Applications.Dynamics.Globals.UserId));
			            }
			        }

			        if (success)
			        {
			            batchActivity.Clear(); //must be cleared before assigned 
			            // The Get below reads by key 2, using the company, source and number set
			            // next.
			            batchActivity.Key = 2;

			            batchActivity.CompanyName.Value = Dynamics.Globals.CompanyName;
			            batchActivity.BatchSource.Value = bth.BatchSource.Value;
			            batchActivity.BatchNumber.Value = bth.BatchNumber.Value;

			            // If an activity record exists for this batch, posting is refused. When
			            // none is found, the read simply fails and only the buffer is closed.
			            if (batchActivity.Get() == Microsoft.Dexterity.Bridge.TableError.NoErrors)
			            {
			                batchActivity.Close();
			                UnMarkReleaseBatch(bth, true);
			                throw new Exception(string.Format("Batch {0} has activity and cannot be posted.", batchNumber));
			            }
			            else
			            {
			                batchActivity.Close();
			            }
			        }

			        #endregion

			        #region Post

			        if (success)
			        {
			            // Any exception from a posting procedure closes and releases the header
			            // table and is rethrown. This path does not call UnMarkReleaseBatch.
			            try
			            {
			                // At most one posting method runs. A source not listed falls through
			                // and only closes the table.
			                if (bth.BatchSource.Value == "GL_Clearing")
			                {
			                    PostGl(batchSource, batchNumber, reports);
			                }
			                else if (bth.BatchSource.Value == "GL_Normal")
			                {
			                    PostGl(batchSource, batchNumber, reports);
			                }
			                else if (bth.BatchSource.Value == "GL_Business")
			                {
			                    PostGl(batchSource, batchNumber, reports);
			                }
			                else if (bth.BatchSource.Value == "Invoice Entry")
			                {
                                var ivSetupForm = Dynamics.Forms.IvSetupObj;
                                short multibinStatus = ivSetupForm.Functions.GetMultiBinStatus.Invoke();

                                // Invoice entry batches are posted only when multi-bin status is
                                // non-zero. Otherwise the batch is unmarked and refused.
                                if (multibinStatus != 0)
                                {
                                    PostIvc(batchSource, batchNumber, reports);
                                }
                                else
                                {
                                    UnMarkReleaseBatch(bth, true);
                                    throw new Exception(string.Format("Batch {0} cannot be posted while multi-bin status is 0.", batchNumber));
                                }
			                }
			                else if (bth.BatchSource.Value == "IV_Trans")
			                {
			                    // The inventory, payables, receivables and sales procedures take a
			                    // 20-slot report array. The ten built slots are copied into the
			                    // first half, and slots 10 to 19 stay null.
			                    var r = new string[20];
			                    for (var i = 0; i < 10; i++)
			                    {
			                        r[i] = reports[i];
			                    }
			                    // PostIv fills every empty slot of the twenty with "FTFFF" before
			                    // posting. The post-to-GL flag comes from the batch header.
			                    PostIv(batchSource, batchNumber, bth.PostToGl.Value, r);
			                }
			                else if (bth.BatchSource.Value == "IV_Trxent")
			                {
			                    var r = new string[20];
			                    for (var i = 0; i < 10; i++)
			                    {
			                        r[i] = reports[i];
			                    }
			                    PostIv(batchSource, batchNumber, bth.PostToGl.Value, r);
			                }
			                else if (bth.BatchSource.Value == "PM_Payment")
			                {
			                    var r = new string[20];
			                    for (var i = 0; i < 10; i++)
			                    {
			                        r[i] = reports[i];
			                    }
			                    // Payables posting is the only posting that gets the date read
			                    // from the header before it was locked.
			                    PostPm(batchSource, batchNumber, r, postingDate);
			                }
			                else if (bth.BatchSource.Value == "PM_Trxent")
			                {
			                    var r = new string[20];
			                    for (var i = 0; i < 10; i++)
			                    {
			                        r[i] = reports[i];
			                    }
			                    PostPm(batchSource, batchNumber, r, postingDate);
			                }
			                else if (bth.BatchSource.Value == "RM_Cash")
			                {
			                    // Slot 5, which is report Sequence 6, is passed only when company
			                    // option 24 is active for the current company; otherwise it is set
			                    // to null. A slot that is already null skips the option check.
			                    var r = new string[20];
			                    for (var i = 0; i < 10; i++)
			                    {
			                        if (i == 5)
			                        {
			                            if (reports[i] == null)
			                            {
			                                r[i] = reports[i];
			                            }
			                            else
			                            {
			                                bool optionActive = Dynamics.Functions.IsCompanyOptionActive.Invoke(gbl.CompanyId.Value, 24);
			                                if (optionActive)
			                                {
			                                    r[i] = reports[i];
			                                }
			                                else
			                                {
			                                    r[i] = null;
			                                }
			                            }
			                        }
			                        else
			                        {
			                            r[i] = reports[i];
			                        }
			                    }
			                    // RM_Cash passes caller id 1 and RM_Sales passes 0. Both use the
			                    // same receivables posting.
			                    PostRm(batchSource, batchNumber, r, 1);
			                }
			                else if (bth.BatchSource.Value == "RM_Sales")
			                {
			                    var r = new string[20];
			                    for (var i = 0; i < 10; i++)
			                    {
			                        r[i] = reports[i];
			                    }
			                    PostRm(batchSource, batchNumber, r, 0);
			                }
			                else if (bth.BatchSource.Value == "Sales Entry")
			                {
			                    var r = new string[20];
			                    for (var i = 0; i < 10; i++)
			                    {
			                        r[i] = reports[i];
			                    }
			                    PostSop(batchSource, batchNumber, r);
			                }
                            else if (bth.BatchSource.Value == "Rcvg Trx Entry")
                            {
                                // All four of these sources post through PostSop, whatever series
                                // the mapping gave them. Empty slots among the first ten become
                                // "FTFFF" and slots 10 to 19 stay null, unlike PostIv, which fills
                                // all twenty.
                                var r = new string[20];
                                for (var i = 0; i < 10; i++)
                                {
                                    if (string.IsNullOrEmpty(reports[i]))
                                    {
                                        r[i] = "FTFFF";
                                    }
                                    else
                                    {
                                        r[i] = reports[i];
                                    }
                                }
                                PostSop(batchSource, batchNumber, r);
                            }
                            else if (bth.BatchSource.Value == "Rcvg Trx Ivc")
                            {
                                var r = new string[20];
                                for (var i = 0; i < 10; i++)
                                {
                                    if (string.IsNullOrEmpty(reports[i]))
                                    {
                                        r[i] = "FTFFF";
                                    }
                                    else
                                    {
                                        r[i] = reports[i];
                                    }
                                }
                                PostSop(batchSource, batchNumber, r);
                            }
                            else if (bth.BatchSource.Value == "Ret Trx Entry")
                            {
                                var r = new string[20];
                                for (var i = 0; i < 10; i++)
                                {
                                    if (string.IsNullOrEmpty(reports[i]))
                                    {
                                        r[i] = "FTFFF";
                                    }
                                    else
                                    {
                                        r[i] = reports[i];
                                    }
                                }
                                PostSop(batchSource, batchNumber, r);
                            }
                            else if (bth.BatchSource.Value == "ASMENT")
                            {
                                var r = new string[20];
                                for (var i = 0; i < 10; i++)
                                {
                                    if (string.IsNullOrEmpty(reports[i]))
                                    {
                                        r[i] = "FTFFF";
                                    }
                                    else
                                    {
                                        r[i] = reports[i];
                                    }
                                }
                                PostSop(batchSource, batchNumber, r);
                            }
                            else if (bth.BatchSource.Value == "GL_Budget")
                            {
                                // GL_Budget shares PostGl with the other GL sources, and PostGl
                                // reads only the first slot.
                                PostGl(batchSource, batchNumber, reports);
                            }

			                // After a post the header buffer is closed. This method does not clear
			                // MarkedToPost itself on this path.
			                bth.Close();
			            }
			            catch (Exception)
			            {
			                // Release drops any lock still held on the header. A bare throw then
			                // rethrows the original exception with its stack trace intact.
			                bth.Close();
			                bth.Release();
			                throw;
			            }
			        }

			        #endregion
			    }
			}
			else
			{
				// Any batch status other than 0 is refused after clearing the mark this method
				// just set.
				UnMarkReleaseBatch(bth, true);
				throw new Exception(string.Format("Batch {0} cannot be posted because its batch status is not 0.", batchNumber));
			}
		}

		/// <summary>
		/// With justRelease true, the header is locked again and saved with MarkedToPost false and
		/// an empty user id. If that lock fails, the mark stays. With false, only Close runs; Post
		/// passes false on the paths that fail before it has set the mark. The buffer is closed in
		/// both cases.
		/// </summary>
		private static void UnMarkReleaseBatch(Microsoft.Dexterity.Applications.DynamicsDictionary.BatchHeadersTable batchHeaders, bool justRelease)
		{
			if (justRelease)
			{
				if (batchHeaders.Change() == Microsoft.Dexterity.Bridge.TableError.NoErrors)
				{
					batchHeaders.MarkedToPost.Value = false;
					batchHeaders.UserId.Value = string.Empty;
					batchHeaders.Save();
				}
			}
			batchHeaders.Close();
		}

		/// <summary>
		/// Posts through the Batch form's PostBatch procedure with the constants 4 and 2 for every
		/// source that reaches it. status is passed by reference and not examined afterwards.
		/// </summary>
		private static void PostSop(string batchSource, string batchNumber, string[] reports)
		{
            short status = 0;

            var batchForm = Dynamics.Forms.Batch;
            batchForm.Procedures.PostBatch.Invoke(batchSource, batchNumber, 4, 2, reports, ref status);
        }

        /// <summary>
        /// Only the first of six report slots is used. Its title is the report string after the
        /// first 10 characters, and the report is turned off when that title is empty.
        /// </summary>
        private static void PostGl(string batchSource, string batchNumber, string[] reports)
		{
			string title = string.Empty;
			if (reports[0] != null)
			{
				// Remove(0, 10) drops the ten-character flag and code prefix, such as "TTFFT  12:";
				// it throws ArgumentOutOfRangeException when the report string is shorter.
				title = reports[0].Remove(0, 10);
			}
            // The four six-element arrays each give one setting per report slot to PostGlMaster,
            // and only index 0 ever varies.
            bool[] shouldPostToSeries = new bool[6];
			if (string.IsNullOrEmpty(title)) shouldPostToSeries[0] = false; else shouldPostToSeries[0] = true;
            shouldPostToSeries[1] = false;
            shouldPostToSeries[2] = false;
            shouldPostToSeries[3] = false;
            shouldPostToSeries[4] = false;
            shouldPostToSeries[5] = false;
            bool[] reportGroupingOnNewPages = new bool[6];
			reportGroupingOnNewPages[0] = false;
            reportGroupingOnNewPages[1] = false;
            reportGroupingOnNewPages[2] = false;
            reportGroupingOnNewPages[3] = false;
            reportGroupingOnNewPages[4] = false;
            reportGroupingOnNewPages[5] = false;
			bool[] skipAllReports = new bool[6];
			skipAllReports[0] = false;
            skipAllReports[1] = false;
            skipAllReports[2] = false;
            skipAllReports[3] = false;
            skipAllReports[4] = false;
            skipAllReports[5] = false;
            short[] postReportDestination = new short[6];
			if (string.IsNullOrEmpty(title))
			{
				postReportDestination[0] = 0;
			}
			else
			{
				// The destination codes match the "12:" replacements made in Post, with 12 as the
				// default for any other type. For example, XML gives 15.
				switch (GpAddIn.GpAddIn.Instance._reportOutputType.ToUpper())
				{
					case "TXT":  // -F 5
						postReportDestination[0] = 5;
						break;
					case "TAB":  // -F 6
		                postReportDestination[0] = 6;
		                break;
					case "CSV":  // -F 7
		                postReportDestination[0] = 7;
		                break;
					case "XML":  // -F 15
		                postReportDestination[0] = 15;
		                break;
					case "PDF":  // -F 14
		                postReportDestination[0] = 14;
		                break;
					default:     // -F 12  HTML
		                postReportDestination[0] = 12;
		                break;
				}
			}
            postReportDestination[1] = 0;
            postReportDestination[2] = 0;
            postReportDestination[3] = 0;
            postReportDestination[4] = 0;
            postReportDestination[5] = 0;
            string[] reportTitle = new string[6];
		    reportTitle[0] = title;
            reportTitle[1] = "";
            reportTitle[2] = "";
            reportTitle[3] = "";
            reportTitle[4] = "";
            reportTitle[5] = "";
            // Only batchSource is passed here; batchNumber is not part of this call.
            proc.PostGlMaster.Invoke(batchSource, shouldPostToSeries, reportGroupingOnNewPages, skipAllReports, postReportDestination, reportTitle);
        }

        private static void PostPm(string batchSource, string batchNumber, string[] reports, DateTime postingDate)
		{
			// explicitStatus starts false, so only the procedure can make this method throw. The
			// calculated date passed with it is a fixed value built here.
			bool explicitStatus = false;
			DateTime calculatedPostingDate = new DateTime(1900, 1, 1);
            var procedure = Dynamics.Procedures.PostPmBatch;
            procedure.Invoke(4, batchSource, batchNumber, false, false, ref explicitStatus, postingDate, calculatedPostingDate, reports);
            // The procedure sets the status when it could not post the batch.
            if (explicitStatus)
                throw new Exception(string.Format("Batch {0} could not be posted.", batchNumber));
		}

        /// <summary>
        /// Copies the first ten slots into a new 20-slot array, so the caller's array is not
        /// modified and the trailing slots stay null.
        /// </summary>
        private static void PostIvc(string batchSource, string batchNumber, string[] reports)
		{
            var r = new string[20];
            for (var i = 0; i < 10; i++)
            {
                r[i] = reports[i];
            }
            proc.IvcPostBatch.Invoke(batchSource, batchNumber, false, 4, r);
		}

        /// <summary>
        /// seriesIndex starts at 3 and is passed by reference. The value the procedure leaves in it
        /// is not used, and callerid is passed through as given.
        /// </summary>
        private static void PostRm(string batchSource, string batchNumber, string[] reports, short callerid)
		{
            short seriesIndex = 3;
			var procedure = Dynamics.Procedures.RmPostMaster;
            procedure.Invoke(ref seriesIndex, 4, batchSource, batchNumber, reports, callerid);
		}

        /// <summary>
        /// Changes the caller's array in place, replacing each null or empty slot with "FTFFF"
        /// before passing it on. Count() over an array equals its Length.
        /// </summary>
        private static void PostIv(string batchSource, string batchNumber, bool postToGl, string[] reports)
		{
			for (int i = 0; i < reports.Count(); i++)
			{
				if (string.IsNullOrEmpty(reports[i])) reports[i] = "FTFFF";
			}
            proc.IvPostBatch.Invoke(batchSource, batchNumber, postToGl, false, 4, reports);
		}
	}
}
