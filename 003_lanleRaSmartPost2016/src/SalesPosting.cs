/*
 * Describes how sales batches are posted for four batch sources: sales entry, invoice entry, cash
 * receipt and receivables transaction entry. BatchSource selects the report list, the table name,
 * AA permission and the AA report name. GetByBatchSource turns a source name into a stored or
 * fresh setup with that source. SetupReports must fill Reports before GetReports formats them with
 * a batch number. Unlike the inventory and purchasing setups, HandleDerivedSetup here also gives
 * the source a default, invoice entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Data.SqlClient;
using Microsoft.Dexterity.Applications;
using Microsoft.Dexterity.Bridge;

namespace lanleRa.SmartPost2016
{
    [DataContract]
	[PostingSetup("Sales Batches", true)]
    public class SalesPosting: PostingSetupBase
    {
      
        #region constructor and destructor

        public SalesPosting()
        { 

        }

        #endregion

        #region base method overrides

        /// <summary>
        /// These member names are what GetBacthSources lists and GetByBatchSource parses into the
        /// lookup query, so renaming one changes the text compared; SalesEntry is the zero value.
        /// </summary>
        public enum SalesBatchSources
        {
            SalesEntry,
            InvoiceEntry,
            CashReceipt,
            TransactionEntry
        };

        /// <summary>
        /// Read directly by AllowAa and GetAaReportName as well as through BatchSource.
        /// </summary>
        private SalesBatchSources _batchSource;

        /// <summary>
        /// Hides PostingSetupBase.Id instead of overriding it; through a base-typed reference the
        /// base property is used.
        /// </summary>
        public virtual Guid Id { get; set; }

        public virtual SalesBatchSources BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }


        /// <summary>
        /// Reset to an empty string by HandleDerivedSetup.
        /// </summary>
        private string _email;

        public virtual string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public override void HandleDerivedSetup()
        {
       
            // Sets InvoiceEntry before the base resets the shared fields. A setup that never runs
            // this keeps SalesEntry, the enum's zero value. GetByBatchSource assigns the source
            // explicitly on new instances, so its result does not depend on this default.
            _batchSource = SalesBatchSources.InvoiceEntry;
            _email = string.Empty;
            base.HandleDerivedSetup();
        }

        /// <summary>
        /// Builds a new list for the current source and replaces Reports with it, so a second call
        /// discards the first list.
        /// </summary>
        public override void SetupReports()
        {
            //get the reports
            IList<Report> reports = new List<Report>();

            if (BatchSource == SalesBatchSources.SalesEntry)
            {
                // Sales and invoice entries write each ReportValue out in full. The text equals
                // REPORT_VALUE plus the name and .htm, but editing REPORT_VALUE leaves these two
                // branches unchanged.
                Report r = new Report { ReportName = "Sales Posting Journal", ReportValue = "TTFFT  12:{0}{1} - {2} - Sales Posting Journal.htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Distribution Breakdown Register - Detailed", ReportValue = "TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Detailed.htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Distribution Breakdown Register - Summary", ReportValue = "TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Summary.htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Inventory Sales Register", ReportValue = "TTFFT  12:{0}{1} - {2} - Inventory Sales Register.htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Salesperson Register", ReportValue = "TTFFT  12:{0}{1} - {2} - Salesperson Register.htm", Sequence = 5, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Checkbook Posting Journal", ReportValue = "TTFFT  12:{0}{1} - {2} - Checkbook Posting Journal.htm", Sequence = 6, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Cost Variance Journal", ReportValue = "TTFFT  12:{0}{1} - {2} - Cost Variance Journal.htm", Sequence = 7, PostingSetupBase = this };
                reports.Add(r);
            }
            // Invoice entry differs from sales entry only in its first and fifth reports; both
            // lists are numbered 1 to 7.
            if (BatchSource == SalesPosting.SalesBatchSources.InvoiceEntry)
            {
                Report r = new Report { ReportName = "Invoicing Posting Journal", ReportValue = "TTFFT  12:{0}{1} - {2} - Invoicing Posting Journal.htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Distribution Breakdown Register - Detailed", ReportValue = "TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Detailed.htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Distribution Breakdown Register - Summary", ReportValue = "TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Summary.htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Inventory Sales Register", ReportValue = "TTFFT  12:{0}{1} - {2} - Inventory Sales Register.htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Invoicing Salesperson Register", ReportValue = "TTFFT  12:{0}{1} - {2} - Invoicing Salesperson Register.htm", Sequence = 5, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Checkbook Posting Journal", ReportValue = "TTFFT  12:{0}{1} - {2} - Checkbook Posting Journal.htm", Sequence = 6, PostingSetupBase = this };
                reports.Add(r);

                r = new Report { ReportName = "Cost Variance Journal", ReportValue = "TTFFT  12:{0}{1} - {2} - Cost Variance Journal.htm", Sequence = 7, PostingSetupBase = this };
                reports.Add(r);
            }
            // Cash receipt entries are numbered 1 to 4 and then 6 for the bank deposit journal.
            // GetReports ignores Sequence and uses list order, so the gap leaves no empty slot.
            if (BatchSource == SalesBatchSources.CashReceipt)
            {
                string reportName = string.Empty;
                reportName = "Cash Receipt Posting Journal";
                Report r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Distribution Breakdown Register - Detailed";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Distribution Breakdown Register - Summary";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Checkbook Posting Journal";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Bank Deposit Posting Journal";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 6, PostingSetupBase = this };
                reports.Add(r);
            }
            // Receivables transaction entry gets four reports, numbered 1 to 4, all built from
            // REPORT_VALUE.
            if (BatchSource == SalesBatchSources.TransactionEntry)
            {
                string reportName = "Receivables Posting Journal";
                Report r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Distribution Breakdown Register - Detailed";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Distribution Breakdown Register - Summary";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Checkbook Posting Journal";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(r);
            }

            Reports = reports;
        }

        /// <summary>
        /// Each ReportValue is formatted with the batch number in its batch-number slot {1};
        /// slots past the existing reports stay null.
        /// </summary>
        public override string[] GetReports(string batchNumber)
        {
            string[] reports = new string[20];
            for (int i = 0; i < Reports.Count; i++)
            {
                // Example: batch number S3 with the Checkbook Posting Journal entry gives the
                // constant prefix, then S3 -  - Checkbook Posting Journal.htm. The longest list
                // here has seven entries, which fits the 20-slot array.
                reports[i] = string.Format(Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }
            return reports;
        }

        /// <summary>
        /// Compares exactly and case-sensitively against member names, and null or unknown text
        /// gives an empty string. CashReceipt is labelled Cash Receipts Entry and SalesEntry Sales
        /// Transaction Entry.
        /// </summary>
        public override string GetBatchSourceDisplayName(string salesBatchSources)
        {
            if (salesBatchSources == SalesPosting.SalesBatchSources.CashReceipt.ToString())
                return "Cash Receipts Entry";
            else if (salesBatchSources == SalesPosting.SalesBatchSources.InvoiceEntry.ToString())
                return "Invoice Entry";
            else if (salesBatchSources == SalesPosting.SalesBatchSources.SalesEntry.ToString())
                return "Sales Transaction Entry";
            else if (salesBatchSources == SalesPosting.SalesBatchSources.TransactionEntry.ToString())
                return "Transaction Entry";
            return string.Empty;
        }
        /// <summary>
        /// Table name per source: RM_Cash for cash receipt, RM_Sales for receivables transaction
        /// entry, and Invoice Entry and Sales Entry for the other two. Every branch returns, so the
        /// else makes no difference.
        /// </summary>
        public override string GetBatchSourceTableName()
        {
            if (BatchSource == SalesBatchSources.CashReceipt)
                return "RM_Cash";
            if (BatchSource == SalesBatchSources.InvoiceEntry)
                return "Invoice Entry";
            if (BatchSource == SalesBatchSources.SalesEntry)
                return "Sales Entry";
            else if (BatchSource == SalesBatchSources.TransactionEntry)
                return "RM_Sales";
            return string.Empty;
        }

        public override string[] GetBacthSources()
        {
            return Enum.GetNames(typeof(SalesBatchSources));
        }

        public override PostingSetupBase GetByBatchSource(string source)
        {
            // Enum.Parse takes a member name or a numeric string and throws ArgumentException for
            // anything else, before the lookup runs. The parsed value goes into the query as its
            // member name. Without a match, a new SalesPosting carrying that source is returned.
            SalesBatchSources batchSource = (SalesBatchSources)Enum.Parse(typeof(SalesBatchSources), source);
            //check if exists
            SalesPosting sp = GetFirstByQuery<SalesPosting>(string.Format("from SalesPosting where BatchSource = '{0}'", batchSource));
            if (sp == null)
            {
                sp = new SalesPosting();
                sp.BatchSource = batchSource;
            }
            return sp;
        }

        /// <summary>
        /// Allows AA reports for cash receipt, sales entry and transaction entry; invoice entry
        /// returns false.
        /// </summary>
        public override bool AllowAa()
        {
            if (this._batchSource == SalesPosting.SalesBatchSources.CashReceipt ||
                this._batchSource == SalesBatchSources.SalesEntry ||
                _batchSource == SalesBatchSources.TransactionEntry)
                    return true;
            return false; 
        }
        /// <summary>
        /// Returns true for every source.
        /// </summary>
        public override bool AllowAaGl()
        {
            return true;
        }
        /// <summary>
        /// SalesEntry and TransactionEntry share SOPReceivables.htm, and CashReceipt gives
        /// SOPCashReceipt.htm. InvoiceEntry leaves the name empty, matching AllowAa returning false
        /// for it, and yields an empty string.
        /// </summary>
        public override string GetAaReportName()
        {
            string report = string.Empty;
            if (this._batchSource == SalesBatchSources.CashReceipt)
                report = "SOPCashReceipt";
            if (_batchSource == SalesBatchSources.SalesEntry)
                report = "SOPReceivables";
            if (_batchSource == SalesBatchSources.TransactionEntry)
                report = "SOPReceivables";

            if (!string.IsNullOrEmpty(report))
                return report + ".htm";
            return string.Empty;
        }


        #endregion

    }
}
