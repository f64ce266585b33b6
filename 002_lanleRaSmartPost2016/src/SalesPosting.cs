/*
 * Describes posting for sales batches across four batch sources held in one enum field. For each
 * source it gives the reports produced and their file names for a batch number, the source's table
 * and display names, and whether Aa reports apply. HandleDerivedSetup makes InvoiceEntry the
 * starting source before the base reset. SetupReports then builds Reports from BatchSource, and
 * GetReports formats that list for one batch number. GetByBatchSource reads a stored setup for a
 * source name or builds a new one from that name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace lanleRa.SmartPost2016
{
    [DataContract]
    [PostingSetup("Sales Batches", true)]
    public class SalesPosting : PostingSetupBase
    {
        #region Declarations
        /// <summary>
        /// Backing field for BatchSource. HandleDerivedSetup sets it to InvoiceEntry; otherwise a
        /// new object holds SalesEntry, the zero value.
        /// </summary>
        private SalesBatchSources _batchSource;
        private string _email;
        #endregion

        #region Enumerations
        /// <summary>
        /// Value order here is the row order of BuildBatchSourceTable. The member names are what
        /// GetByBatchSource queries and parses and what GetBatchSourceDisplayName compares against.
        /// </summary>
        public enum SalesBatchSources
        {
            SalesEntry,
            InvoiceEntry,
            CashReceipt,
            TransactionEntry
        }
        #endregion

        #region Constructors


        public SalesPosting()
        {
        }
        #endregion

        #region Properties
        public virtual Guid Id { get; set; }
        public virtual SalesBatchSources BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }
        public virtual string Email
        {
            get { return _email; }
            set { _email = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The base reset touches neither of these fields, so the order of these lines and the base
        /// call does not change the result.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            _batchSource = SalesBatchSources.InvoiceEntry;
            _email = string.Empty;
            base.HandleDerivedSetup();
        }
        /// <summary>
        /// Replaces Reports with a new list for the current source; a value outside the four
        /// members leaves it empty.
        /// </summary>
        public override void SetupReports()
        {
            IList<Report> reports = new List<Report>();

            // Seven reports with Sequence 1 to 7.
            if (BatchSource == SalesBatchSources.SalesEntry)
            {
                // The SalesEntry and InvoiceEntry branches write each ReportValue as a literal
                // that spells out the REPORT_VALUE prefix, so a change to that constant does not
                // reach them. The CashReceipt and TransactionEntry branches build it from the
                // constant.
                var report = new Report
                {
                    ReportName = "Sales Posting Journal",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Sales Posting Journal.htm",
                    Sequence = 1,
                    PostingSetupBase = this
                };
                reports.Add(report);

                report = new Report
                {
                    ReportName = "Distribution Breakdown Register - Detailed",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Detailed.htm",
                    Sequence = 2,
                    PostingSetupBase = this
                };
                reports.Add(report);

                report = new Report
                {
                    ReportName = "Distribution Breakdown Register - Summary",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Summary.htm",
                    Sequence = 3,
                    PostingSetupBase = this
                };
                reports.Add(report);

                report = new Report
                {
                    ReportName = "Inventory Sales Register",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Inventory Sales Register.htm",
                    Sequence = 4,
                    PostingSetupBase = this
                };
                reports.Add(report);
                report = new Report
                {
                    ReportName = "Salesperson Register",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Salesperson Register.htm",
                    Sequence = 5,
                    PostingSetupBase = this
                };
                reports.Add(report);

                report = new Report
                {
                    ReportName = "Checkbook Posting Journal",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Checkbook Posting Journal.htm",
                    Sequence = 6,
                    PostingSetupBase = this
                };
                reports.Add(report);

                report = new Report
                {
                    ReportName = "Cost Variance Journal",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Cost Variance Journal.htm",
                    Sequence = 7,
                    PostingSetupBase = this
                };
                reports.Add(report);
            }

            // Same seven-report layout as SalesEntry, with an invoicing journal first and the
            // Invoicing Salesperson Register at Sequence 5.
            if (BatchSource == SalesBatchSources.InvoiceEntry)
            {
                var report = new Report
                {
                    ReportName = "Invoicing Posting Journal",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Invoicing Posting Journal.htm",
                    Sequence = 1,
                    PostingSetupBase = this
                };
                reports.Add(report);

                report = new Report
                {
                    ReportName = "Distribution Breakdown Register - Detailed",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Detailed.htm",
                    Sequence = 2,
                    PostingSetupBase = this
                };
                reports.Add(report);

                report = new Report
                {
                    ReportName = "Distribution Breakdown Register - Summary",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Summary.htm",
                    Sequence = 3,
                    PostingSetupBase = this
                };
                reports.Add(report);

                report = new Report
                {
                    ReportName = "Inventory Sales Register",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Inventory Sales Register.htm",
                    Sequence = 4,
                    PostingSetupBase = this
                };
                reports.Add(report);
                report = new Report
                {
                    ReportName = "Invoicing Salesperson Register",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Invoicing Salesperson Register.htm",
                    Sequence = 5,
                    PostingSetupBase = this
                };
                reports.Add(report);

                report = new Report
                {
                    ReportName = "Checkbook Posting Journal",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Checkbook Posting Journal.htm",
                    Sequence = 6,
                    PostingSetupBase = this
                };
                reports.Add(report);

                report = new Report
                {
                    ReportName = "Cost Variance Journal",
                    ReportValue = @"TTFFT  12:{0}{1} - {2} - Cost Variance Journal.htm",
                    Sequence = 7,
                    PostingSetupBase = this
                };
                reports.Add(report);
            }

            // Five reports with Sequence 1, 2, 3, 4, 6. GetReports ignores Sequence and places the
            // bank deposit journal fifth by list position.
            if (BatchSource == SalesBatchSources.CashReceipt)
            {
                var reportName = "Cash Receipt Posting Journal";
                var report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 1,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "Distribution Breakdown Register - Detailed";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 2,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "Distribution Breakdown Register - Summary";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 3,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "Checkbook Posting Journal";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 4,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "Bank Deposit Posting Journal";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 6,
                    PostingSetupBase = this
                };
                reports.Add(report);
            }

            // Four reports with Sequence 1 to 4.
            if (BatchSource == SalesBatchSources.TransactionEntry)
            {
                string reportName = "Receivables Posting Journal";
                Report report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 1,
                    PostingSetupBase = this
                };
                reports.Add(report);


                reportName = "Distribution Breakdown Register - Detailed";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 2,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "Distribution Breakdown Register - Summary";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 3,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "Checkbook Posting Journal";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 4,
                    PostingSetupBase = this
                };
                reports.Add(report);

            }

            // Assigned after every branch has run, so Reports is never left half-built.
            Reports = reports;
        }
        /// <summary>
        /// Fills one of the 20 entries from each report in Reports, by position, with batchNumber
        /// in the batch number slot {1} and the other slots empty.
        /// </summary>
        public override string[] GetReports(string batchNumber)
        {
            // Always 20 entries, with null past Reports.Count. More than 20 reports would throw
            // IndexOutOfRangeException; the largest list here has 7.
            var reports = new string[20];

            for (int i = 0; i < Reports.Count; i++)
            {
                // Example: batch "S42" with "Salesperson Register" gives the prefix with {0}
                // empty, then "S42 -  - Salesperson Register.htm". The fourth argument has no
                // placeholder and is ignored.
                reports[i] = string.Format(Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }

            return reports;
        }
        /// <summary>
        /// Exact, case-sensitive match against member names. The labels differ from the names:
        /// CashReceipt shows as "Cash Receipts Entry" and SalesEntry as "Sales Transaction Entry".
        /// Unknown names or null return the empty string.
        /// </summary>
        public override string GetBatchSourceDisplayName(string salesBatchSources)
        {
            if (salesBatchSources == SalesBatchSources.CashReceipt.ToString())
            {
                return "Cash Receipts Entry";
            }
            if (salesBatchSources == SalesBatchSources.InvoiceEntry.ToString())
            {
                return "Invoice Entry";
            }
            if (salesBatchSources == SalesBatchSources.SalesEntry.ToString())
            {
                return "Sales Transaction Entry";
            }
            if (salesBatchSources == SalesBatchSources.TransactionEntry.ToString())
            {
                return "Transaction Entry";
            }
            return string.Empty;
        }
        /// <summary>
        /// Maps BatchSource to a table name. InvoiceEntry and SalesEntry return spaced labels
        /// rather than underscored names, and a value outside the enum returns the empty string.
        /// </summary>
        public override string GetBatchSourceTableName()
        {
            if (BatchSource == SalesBatchSources.CashReceipt)
            {
                return "RM_Cash";
            }
            if (BatchSource == SalesBatchSources.InvoiceEntry)
            {
                return "Invoice Entry";
            }
            if (BatchSource == SalesBatchSources.SalesEntry)
            {
                return "Sales Entry";
            }
            if (BatchSource == SalesBatchSources.TransactionEntry)
            {
                return "RM_Sales";
            }
            return string.Empty;
        }
        /// <summary>
        /// Names in value order: SalesEntry, InvoiceEntry, CashReceipt, TransactionEntry.
        /// </summary>
        public override string[] GetBacthSources()
        {
            return Enum.GetNames(typeof(SalesBatchSources));
        }
        /// <summary>
        /// Quotes are doubled before the source goes into the query. With no stored match, a new
        /// instance is built with only BatchSource set, parsed case-sensitively. An unknown name
        /// throws ArgumentException, null throws ArgumentNullException, and a numeric string such
        /// as "2" parses to CashReceipt.
        /// </summary>
        public override PostingSetupBase GetByBatchSource(string source)
        {
            SalesPosting salesPosting = GetFirstByQuery<SalesPosting>(string.Format("from SalesPosting where BatchSource = '{0}'", EscapeQueryValue(source)));

            if (salesPosting == null)
            {
                salesPosting = new SalesPosting
                {
                    BatchSource = (SalesBatchSources)Enum.Parse(typeof(SalesBatchSources), source)
                };
            }

            return salesPosting;
        }
        /// <summary>
        /// InvoiceEntry is the only source that returns false, and it is also the one with no name
        /// in GetAaReportName.
        /// </summary>
        public override bool AllowAa()
        {
            if (_batchSource == SalesBatchSources.CashReceipt || _batchSource == SalesBatchSources.SalesEntry || _batchSource == SalesBatchSources.TransactionEntry)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True for every source.
        /// </summary>
        public override bool AllowAaGl()
        {
            return true;
        }
        /// <summary>
        /// SalesEntry and TransactionEntry both map to "SOPReceivables.htm", and CashReceipt maps
        /// to "SOPCashReceipt.htm". InvoiceEntry and out-of-range values return the empty string,
        /// not ".htm", because of the IsNullOrEmpty check.
        /// </summary>
        public override string GetAaReportName()
        {
            string reportName = string.Empty;

            if (_batchSource == SalesBatchSources.CashReceipt)
            {
                reportName = "SOPCashReceipt";
            }
            if (_batchSource == SalesBatchSources.SalesEntry)
            {
                reportName = "SOPReceivables";
            }
            if (_batchSource == SalesBatchSources.TransactionEntry)
            {
                reportName = "SOPReceivables";
            }

            if (!string.IsNullOrEmpty(reportName))
            {
                return reportName + ".htm";
            }
            return string.Empty;
        }
        #endregion
    }
}
