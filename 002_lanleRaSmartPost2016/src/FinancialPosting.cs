/*
 * Describes posting setup for three ledger batch sources. An enum value selects the batch source
 * name that BatchPost matches ("GL_Normal", "GL_Clearing", "GL_Budget"), the display name, the Aa
 * report name and a single report template. SetupReports builds that template with Sequence 1, so
 * Post places it in report slot 0, the only slot PostGl reads. GetByBatchSource loads a saved
 * setup by source name or creates an unsaved one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Listed under "Financial Batches" with ShowInUI true.
    /// </summary>
    [DataContract]
    [PostingSetup("Financial Batches", true)]
    public class FinancialPosting : PostingSetupBase
    {
        #region Properties

        public virtual Guid Id { get; set; }

        private FinancialBatchSources _batchSource;
        public virtual FinancialBatchSources BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }

        private string _email;
        public virtual string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        #endregion

        public FinancialPosting()
        {
        }

        /// <summary>
        /// Resets Email to empty before the base setup runs.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            _email = string.Empty;
            base.HandleDerivedSetup();
        }

        /// <summary>
        /// Adds exactly one report per enum value. The "{0}{1} - {2}" holes take the directory,
        /// batch number and run number in BatchPost.Post.
        /// </summary>
        public override void SetupReports()
        {
            IList<Report> reports = new List<Report>();
            if (this.BatchSource == FinancialBatchSources.GeneralEntry)
            {
                Report report = new Report()
                {
                    ReportName = "General Posting Journal"
                    ,
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - General Posting Journal.htm"
                    ,
                    Sequence = 1
                    ,
                    PostingSetupBase = this
                };
                reports.Add(report);
            }
            if (this.BatchSource == FinancialBatchSources.ClearingEntry)
            {
                Report report = new Report()
                {
                    ReportName = "Clearing Entry Posting Journal"
                    ,
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Clearing Entry Posting Journal.htm"
                    ,
                    Sequence = 1
                    ,
                    PostingSetupBase = this
                };
                reports.Add(report);
            }
            if (this.BatchSource == FinancialBatchSources.BudgetTransactions)
            {
                Report report = new Report()
                {
                    ReportName = "Budget Transaction Posting Journal"
                    ,
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Budget Transaction Posting Journal.htm"
                    ,
                    Sequence = 1
                    ,
                    PostingSetupBase = this
                };
                reports.Add(report);
            }

            this.Reports = reports;
        }

        public override string[] GetReports(string batchNumber)
        {
            // Returns twenty slots, with entries past Reports.Count left null. Only {1} receives
            // the batch number, so GeneralEntry with batch B1 gives "TTFFT  12:B1 -  - General
            // Posting Journal.htm".
            string[] reportNames = new string[20];
            for (int i = 0; i < Reports.Count; i++)
            {
                reportNames[i] = string.Format(Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }
            return reportNames;
        }

        public override string GetBatchSourceDisplayName(string financialBatchSources)
        {
            // Compares against enum names, not display names. Any other string returns empty.
            if (financialBatchSources == FinancialBatchSources.GeneralEntry.ToString())
            {
                return "General Entry";
            }
            if (financialBatchSources == FinancialBatchSources.ClearingEntry.ToString())
            {
                return "Clearing Entry";
            }
            if (financialBatchSources == FinancialBatchSources.BudgetTransactions.ToString())
            {
                return "Budget Transaction";
            }
            return string.Empty;
        }

        public override string GetBatchSourceTableName()
        {
            // These strings are the batch source values that BatchPost.Post compares against. An
            // unmatched value returns empty.
            if (this.BatchSource == FinancialBatchSources.GeneralEntry)
            {
                return "GL_Normal";
            }
            if (this.BatchSource == FinancialBatchSources.ClearingEntry)
            {
                return "GL_Clearing";
            }
            if (this.BatchSource == FinancialBatchSources.BudgetTransactions)
            {
                return "GL_Budget";
            }
            return string.Empty;
        }

        public override string[] GetBacthSources()
        {
            // Returns the enum names in declaration order.
            return Enum.GetNames(typeof(lanleRa.SmartPost2016.FinancialPosting.FinancialBatchSources));
        }

        public override PostingSetupBase GetByBatchSource(string source)
        {
            // Quotes are doubled and null becomes empty for the query. If no saved setup matches,
            // a new unsaved one is built with Enum.Parse, which throws for null or for a name
            // outside the enum.
            FinancialPosting financialPosting = EntityBase.GetFirstByQuery<FinancialPosting>(string.Format("from FinancialPosting where BatchSource = '{0}'", (source ?? string.Empty).Replace("'", "''")));
            if (financialPosting == null)
            {
                financialPosting = new FinancialPosting() { BatchSource = (FinancialBatchSources)Enum.Parse(typeof(FinancialBatchSources), source) };
            }
            return financialPosting;
        }

        public override bool AllowAa()
        {
            // Only GeneralEntry allows Aa. AllowAaGl below is false for every source.
            if (this._batchSource == FinancialBatchSources.GeneralEntry)
                return true;
            return false;
        }

        public override bool AllowAaGl()
        {
            return false;
        }

        public override string GetAaReportName()
        {
            // Each source has its own name with ".htm" appended, for example "GLJournalEntry.htm"
            // for GeneralEntry. A value outside the enum returns empty.
            string reportname = string.Empty;
            if (this._batchSource == FinancialBatchSources.GeneralEntry)
                reportname = "GLJournalEntry";
            if (this._batchSource == FinancialBatchSources.BudgetTransactions)
                reportname = "GLBudgetEntry";
            if (this._batchSource == FinancialBatchSources.ClearingEntry)
                reportname = "GLClearingEntry";
            if (!string.IsNullOrEmpty(reportname))
                return reportname + ".htm";
            else
                return string.Empty;
        }

        /// <summary>
        /// The names, not the numbers, are what GetBacthSources returns and what GetByBatchSource
        /// parses and queries on.
        /// </summary>
        public enum FinancialBatchSources
        {
            ClearingEntry,
            GeneralEntry,
            BudgetTransactions
        }
    }
}
