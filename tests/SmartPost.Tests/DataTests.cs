/*
 * Checks GPQueryHelper's reads of GP data against the sample companies ONE and TWO, and the
 * add-in's own storage through EntityBase: installing the posting setups, and saving and reading
 * back routines, triggers, companies and batches. It also runs RoutineHelper's DataTable helpers
 * on tables built in memory. Tests that create rows delete them in finally, so that each test in
 * the "GP" collection starts from the same data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using lanleRa.SmartPost2016;
using lanleRa.SmartPost2016.TaskScheduler;
using Xunit;

namespace SmartPost.Tests
{
    /// <summary>
    /// GP's data read through GPQueryHelper over the ODBC connection, and the add-in's own data
    /// through NHibernate, on the SQL Server stand-in's sample data.
    /// </summary>
    [Collection("GP")]
    public class DataTests
    {
        [Fact]
        public void GpQueriesAnswerFromTheSampleData()
        {
            // Reads INTERID from each company row; sorting before the comparison makes the check
            // independent of the query's row order.
            var companies = GPQueryHelper.GetAllCompanies().Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r["INTERID"].ToString()).ToList();
            Assert.Equal(new[] { "ONE", "TWO" }, companies.OrderBy(c => c));
            Assert.Equal("Lesson Company", GPQueryHelper.GetCompanyNameFromInterId("TWO"));
            // In the sample data, GLOPEN is busy and not yet posted, while GLDAILY is free.
            Assert.True(GPQueryHelper.IsBatchBusy("GLOPEN", "GL_Normal", "TWO"));
            Assert.False(GPQueryHelper.IsBatchPosted("GLOPEN", "GL_Normal", "TWO"));
            Assert.False(GPQueryHelper.IsBatchBusy("GLDAILY", "GL_Normal", "TWO"));
            Assert.True(GPQueryHelper.IsBatchActive("RCVG00001", "Rcvg Trx Entry", "TWO"));
            Assert.False(GPQueryHelper.IsBatchActive("RCVG00002", "Rcvg Trx Entry", "TWO"));
            // A GL batch does not post through GL, while a sales batch does.
            Assert.False(GPQueryHelper.PostThroughGl("GLDAILY", "GL_Normal", "TWO"));
            Assert.True(GPQueryHelper.PostThroughGl("SALES00001", "Sales Entry", "TWO"));
        }

        [Fact]
        public void ApprovalFollowsTheActiveWorkflowStatus()
        {
            // The payables approval workflow is active and the GL one is not. PM batches therefore
            // follow their own approval status, and GLDAILY counts as approved.
            Assert.True(GPQueryHelper.isWorkflowActive("Payables Batch Approval", "TWO"));
            Assert.False(GPQueryHelper.isWorkflowActive("General Ledger Batch Approval", "TWO"));
            Assert.True(GPQueryHelper.IsBatchApproved("PMTRX00001", "PM_Trxent", "TWO"));
            Assert.False(GPQueryHelper.IsBatchApproved("PMTRX00002", "PM_Trxent", "TWO"));
            Assert.True(GPQueryHelper.IsBatchApproved("GLDAILY", "GL_Normal", "TWO"));
        }

        [Fact]
        public void ActivityRecordIsCreatedOnceAndRemoved()
        {
            string count = "select count(*) as N from ACTIVITY where USERID = 'sa'";
            Assert.True(GPQueryHelper.CreateActivityRecord("TWO"));
            // A second call for the same user returns false and adds no row, so exactly one record
            // exists before removal.
            Assert.False(GPQueryHelper.CreateActivityRecord("TWO"));
            Assert.Equal(1, GpFixture.Count(count, "DYNAMICS"));
            GPQueryHelper.RemoveActivityRecord("TWO");
            Assert.Equal(0, GpFixture.Count(count, "DYNAMICS"));
        }

        [Fact]
        public void SqlErrorComesBackAsAnException()
        {
            Assert.ThrowsAny<Exception>(() => GPQueryHelper.ExecuteSqlDataTable("select * from NOSUCHTABLE", "TWO"));
            // After a failed query, the next query on the same company still answers.
            Assert.Equal("Lesson Company", GPQueryHelper.GetCompanyNameFromInterId("TWO"));
        }

        [Fact]
        public void InstallCreatesFifteenSetupsAndASecondRunChangesNothing()
        {
            string reports = "select ReportId, ReportName, ReportValue, Sequence from SmartPost_Report order by ReportId";
            // Snapshots every report row before installing again, so the comparison in ReportId
            // order proves that a second run changes no field.
            IList before = EntityBase.ReturnSQLResults(reports);
            Install.InstallPostingSetups();
            IList after = EntityBase.ReturnSQLResults(reports);
            // The install leaves exactly 15 posting setups.
            Assert.Equal(15, EntityBase.GetList<PostingSetupBase>().Count);
            Assert.Equal(before.Count, after.Count);
            for (int i = 0; i < before.Count; i++)
                Assert.Equal((IList)before[i], (IList)after[i]);
            // No stored report value may still begin with the format prefix whose {0}{1}
            // placeholders are unfilled.
            Assert.DoesNotContain(after.Cast<IList>(), r => r[2].ToString().StartsWith("TTFFT  12:{0}{1}"));
            // Single requires exactly one Cash Receipt sales setup, and its reports must include
            // the bank deposit journal.
            var cashReceipt = EntityBase.GetList<SalesPosting>().Single(s => s.BatchSource == SalesPosting.SalesBatchSources.CashReceipt);
            Assert.Contains(cashReceipt.Reports, r => r.ReportName == "Bank Deposit Posting Journal");
        }

        [Fact]
        public void RoutineWithCompaniesSetupAndScheduleReadsBackWhole()
        {
            var setup = EntityBase.GetList<FinancialPosting>().First(f => f.BatchSource == FinancialPosting.FinancialBatchSources.GeneralEntry);
            var weekly = new PostingRoutine { Id = "DATA-WEEKLY", BatchNumber = "GL", Operator = PostingRoutine.Operators.BeginsWith, PostingSetupBase = setup, EmailAddress = "a@example.test;b@example.test", MaxPostTime = 15 };
            // Weekly on Monday and Friday, every second week, at 7:45, repeating every 15 minutes
            // for 60 minutes.
            weekly.ScheduleMaster.Trigger = new WeeklyTrigger(7, 45, DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, 2) { DurationMinutes = 60, IntervalMinutes = 15 };
            weekly.ScheduleMaster.NextRunDateTime = new DateTime(2030, 1, 7, 7, 45, 0);
            weekly.ScheduleMaster.Active = true;
            weekly.Save();
            // A null e-mail, which the lookup below must show as an empty string.
            var immediate = new PostingRoutine { Id = "DATA-IMMEDIATE", BatchNumber = "X", PostingSetupBase = setup, EmailAddress = null };
            immediate.ScheduleMaster.Trigger = new ImmediateTrigger();
            immediate.Save();
            try
            {
                var read = EntityBase.Get<PostingRoutine>("DATA-WEEKLY");
                var trigger = Assert.IsType<WeeklyTrigger>(read.ScheduleMaster.Trigger);
                // Reads back hour, minute and week interval as short, and the duration and
                // interval as int.
                Assert.Equal(new object[] { (short)7, (short)45, DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, (short)2, 60, 15 },
                    new object[] { trigger.StartHourData, trigger.StartMinuteData, trigger.WeekDaysData, trigger.WeeksIntervalData, trigger.DurationMinutesData, trigger.IntervalMinutesData });
                Assert.Equal(new DateTime(2030, 1, 7, 7, 45, 0), read.ScheduleMaster.NextRunDateTime);
                Assert.True(read.Active);
                Assert.Equal(PostingRoutine.Operators.BeginsWith, read.Operator);
                Assert.Equal("a@example.test;b@example.test", read.EmailAddress);
                Assert.Equal(setup.Id, Assert.IsType<FinancialPosting>(read.PostingSetupBase).Id);
                Assert.Equal(15, read.MaxPostTime);
                // Unregistered, only the lesson company is offered, ticked as the current company.
                var company = Assert.Single(read.Companies);
                // Without registration, the routine offers only company TWO, with CompanyId -1 and
                // selected.
                Assert.Equal(new object[] { "TWO", (short)-1, true }, new object[] { company.InterCompanyId, company.CompanyId, company.Selected });
                // A new GpCompany with only InterCompanyId set is found in the set, so equality
                // and hashing go by InterCompanyId.
                Assert.Contains(new GpCompany { InterCompanyId = "TWO" }, new HashSet<GpCompany>(read.Companies));
                // The routine lookup over the stored routines shows a missing e-mail as empty.
                var lookup = new NHibernateLookup(typeof(PostingRoutine), "Routine Lookup", "Routines", new List<ReturnToTextBoxOption>(),
                    new List<ColumnOption> { new ColumnOption("Id", "Routine", true, 70), new ColumnOption("EmailAddress", "E-mail", true, 70) });
                Assert.Equal("", lookup.GetData().Rows.Cast<DataRow>().Single(r => r["Id"].Equals("DATA-IMMEDIATE"))["EmailAddress"]);
                Assert.IsType<ImmediateTrigger>(EntityBase.Get<PostingRoutine>("DATA-IMMEDIATE").ScheduleMaster.Trigger);
            }
            finally
            {
                weekly.Delete();
                immediate.Delete();
            }
        }

        [Fact]
        public void EachSetupNamesItsReportsForABatch()
        {
            var setups = new PostingSetupBase[] { new FinancialPosting { BatchSource = FinancialPosting.FinancialBatchSources.GeneralEntry },
                new InventoryPosting { BatchSource = InventoryPosting.InventoryBatchSources.TransactionEntry },
                new PurchasePosting { BatchSource = PurchasePosting.PurchaseBatchSources.ReceivingsTrxEntry },
                new SalesPosting { BatchSource = SalesPosting.SalesBatchSources.SalesEntry } };
            foreach (var setup in setups)
            {
                setup.SetupReports();
                string[] names = setup.GetReports("B1");
                // GetReports may return more slots than there are reports; the non-null entries
                // must match the setup's report count.
                Assert.Equal(setup.Reports.Count, names.Count(n => n != null));
                // The first name joins the fixed prefix, the batch number, " -  - ", the first
                // report's name and ".htm".
                Assert.Equal("TTFFT  12:B1 -  - " + setup.Reports[0].ReportName + ".htm", names[0]);
            }
        }

        [Fact]
        public void TablesAreSortedJoinedAndFlattenedOnTheirOwnColumns()
        {
            var companies = new DataTable();
            companies.Columns.Add("CMPNYNAM");
            foreach (string name in new[] { "Second", "Lesson", "Gone" }) companies.Rows.Add(name);
            companies.AcceptChanges();
            // AcceptChanges comes first, so Delete marks the row as Deleted instead of dropping an
            // added row outright.
            companies.Rows[2].Delete();
            // SortDataTable must leave out the deleted row and order the remaining two by name.
            RoutineHelper.SortDataTable(companies, "CMPNYNAM");
            Assert.Equal(new object[] { "Lesson", "Second" }, companies.Rows.Cast<DataRow>().Select(r => r[0]));

            var first = new DataTable("First");
            first.Columns.Add("A");
            first.Rows.Add("1");
            var second = new DataTable("Second");
            second.Columns.Add("B");
            second.Columns.Add("C");
            second.Rows.Add("1", "x");
            // Joins first.A to second.B and carries second's column C into the single result row.
            Assert.Equal("x", RoutineHelper.Join(first, second, "A", "B").Rows.Cast<DataRow>().Single()["C"]);

            // An XML string with a single Row element still yields a table with its one column,
            // Name.
            var single = RoutineHelper.FillTableFromXML("<Rows><Row><Name>a</Name></Row></Rows>");
            Assert.Equal(new[] { "Name" }, single.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        [Fact]
        public void BatchIsSavedListedAndDeleted()
        {
            var setup = EntityBase.GetList<FinancialPosting>().First();
            var routine = new PostingRoutine { Id = "DATA-BATCH", BatchNumber = "GL", PostingSetupBase = setup };
            routine.ScheduleMaster.Trigger = new ImmediateTrigger();
            routine.Save();
            // A batch in Email status tied to the routine; reading it back must restore the
            // routine reference by Id.
            var batch = new Batch { Id = "DATA00001", BatchSource = "GL_Normal", Company = "TWO", PostingRoutine = routine, Status = Batch.BatchStatus.Email, StartTime = new DateTime(2030, 1, 1) };
            batch.Save();
            try
            {
                var listed = EntityBase.GetList<Batch>().Single(b => b.Id == "DATA00001");
                Assert.Equal(new object[] { "GL_Normal", "TWO", "DATA-BATCH", Batch.BatchStatus.Email }, new object[] { listed.BatchSource, listed.Company, listed.PostingRoutine.Id, listed.Status });
            }
            finally
            {
                // The batch is deleted before the routine it refers to.
                batch.Delete();
                routine.Delete();
            }
            // After deletion, the batch is no longer in the list.
            Assert.DoesNotContain(EntityBase.GetList<Batch>(), b => b.Id == "DATA00001");
        }
    }
}
