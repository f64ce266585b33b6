/*
 * Holds the posting setup for financial batches, keyed by one of three batch sources. From that
 * source it derives the report list, display name, table name and Aa report file name.
 * GetByBatchSource loads the stored setup for a source name or builds a new one. SetupReports then
 * fills Reports, and GetReports turns those templates into file names for a batch number.
 * BatchSource is the state that every other instance method reads, so it has to be set before any
 * of them is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Collections;

namespace lanleRa.SmartPost2016
{
    [PostingSetup("Financial Batches", true)]
    [DataContract]
    public class FinancialPosting : PostingSetupBase
    {
        /// <summary>
        /// The member names are the strings that GetByBatchSource queries with and that
        /// GetBatchSourceDisplayName matches, so renaming a member changes both.
        /// </summary>
        public enum FinancialBatchSources
        {
            ClearingEntry,
            GeneralEntry,
            BudgetTransactions
        }

        private FinancialPosting.FinancialBatchSources _batchSource;
        private string _email;
        private Guid _id;

        public virtual Guid Id
        {
            get => _id;
            set => _id = value;
        }

        public virtual FinancialPosting.FinancialBatchSources BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }

        public virtual string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public FinancialPosting() : base() { }

        public override void HandleDerivedSetup()
        {
            // Email starts empty, and then the base resets the shared fields: series, name, report
            // list and both Aa flags.
            this._email = string.Empty;
            base.HandleDerivedSetup();
        }

        public override void SetupReports()
        {
            IList<Report> rpts = new List<Report>();
            Report rpt;

            if (this.BatchSource == FinancialBatchSources.GeneralEntry)
            {
                // The template equals REPORT_VALUE plus the report name plus .htm. For batch
                // number B7, GetReports turns it into a name ending in "12:B7 -  - General Posting
                // Journal.htm", because slots {0} and {2} are empty.
                rpt = new Report() { ReportName = "General Posting Journal", ReportValue = "TTFFT  12:{0}{1} - {2} - General Posting Journal.htm", Sequence = 1, PostingSetupBase = this };
                rpts.Add(rpt);
            }
            if (this.BatchSource == FinancialBatchSources.ClearingEntry)
            {
                rpt = new Report() { ReportName = "Clearing Entry Posting Journal", ReportValue = "TTFFT  12:{0}{1} - {2} - Clearing Entry Posting Journal.htm", Sequence = 1, PostingSetupBase = this };
                rpts.Add(rpt);
            }
            if (this.BatchSource == FinancialBatchSources.BudgetTransactions)
            {
                rpt = new Report() { ReportName = "Budget Transaction Posting Journal", ReportValue = "TTFFT  12:{0}{1} - {2} - Budget Transaction Posting Journal.htm", Sequence = 1, PostingSetupBase = this };
                rpts.Add(rpt);
            }
            // The list is rebuilt on each call, so earlier entries are dropped. A BatchSource
            // outside the three members leaves the list empty.
            this.Reports = rpts;
        }

        public override string[] GetReports(string batchNumber)
        {
            // Always returns 20 entries and fills one from each report by position, with
            // batchNumber in the batch number slot {1} and the other slots empty.
            string[] reportAry = new string[20];

            for (int i = 0; i < this.Reports.Count; i++)
            {
                reportAry[i] = string.Format(this.Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }
            return reportAry;
        }

        public override string GetBatchSourceDisplayName(string financialBatchSources)
        {
            // Matching is exact and case-sensitive against the member names. Any other string,
            // null included, gives an empty string.
            if (financialBatchSources == FinancialBatchSources.GeneralEntry.ToString()) return "General Entry";
            if (financialBatchSources == FinancialBatchSources.ClearingEntry.ToString()) return "Clearing Entry";
            if (financialBatchSources == FinancialBatchSources.BudgetTransactions.ToString()) return "Budget Transaction";
            return string.Empty;
        }

        public override string GetBatchSourceTableName()
        {
            if (this.BatchSource == FinancialBatchSources.GeneralEntry) return "GL_Normal";
            if (this.BatchSource == FinancialBatchSources.ClearingEntry) return "GL_Clearing";
            if (this.BatchSource == FinancialBatchSources.BudgetTransactions) return "GL_Budget";
            return string.Empty;
        }

        public override string[] GetBacthSources()
        {
            // Names come in value order, which here is declaration order. They become the rows of
            // BuildBatchSourceTable in the base class.
            return Enum.GetNames(typeof(FinancialBatchSources));
        }

        public override PostingSetupBase GetByBatchSource(string source)
        {
            
            // Single quotes are doubled so the name stays one literal; for example, a'b is queried
            // as 'a''b'. A null source is queried as an empty string.
            lanleRa.SmartPost2016.FinancialPosting fp = EntityBase.GetFirstByQuery<FinancialPosting>(string.Format("from FinancialPosting where BatchSource = '{0}'", (source ?? string.Empty).Replace("'", "''")));

            if (fp == null)
            {
                // When no setup is stored, a new one is built for the source. Enum.Parse is
                // case-sensitive, accepts numeric strings such as "1" (GeneralEntry), and throws
                // on null or unknown names.
                fp = new FinancialPosting { BatchSource = (FinancialBatchSources)Enum.Parse(typeof(FinancialBatchSources), source) };
            }

            return fp;
        }

        public override bool AllowAa()
        {
            if (this._batchSource == FinancialBatchSources.GeneralEntry) return true;
            return false;
        }

        public override bool AllowAaGl()
        {
            // Financial setups return false here for every source.
            return false;
        }

        public override string GetAaReportName()
        {
            string rpt = string.Empty;
            // Each source maps to its own name with .htm appended, so the result is empty only for
            // an undefined BatchSource.
            if (this._batchSource == FinancialBatchSources.GeneralEntry) rpt = "GLJournalEntry";
            if (this._batchSource == FinancialBatchSources.BudgetTransactions) rpt = "GLBudgetEntry";
            if (this._batchSource == FinancialBatchSources.ClearingEntry) rpt = "GLClearingEntry";
            if (!string.IsNullOrEmpty(rpt)) return rpt + ".htm";
            return string.Empty;
        }

    }
}
