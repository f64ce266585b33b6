/*
 * Configures posting for sales batches, with behaviour chosen by which of four batch sources the
 * setup is for. HandleDerivedSetup sets the defaults. SetupReports fills Reports with that
 * source's report templates, and GetReports turns those templates into per-batch values, so
 * SetupReports must run first. The remaining overrides map the source to display names, table
 * names, Aa permissions and an Aa report name. GetByBatchSource loads the stored setup for a
 * source by name, or builds an unsaved one when none exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Runtime.Serialization;
 

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Registers the class as a posting setup named "Sales Batches", and marks it as a data
    /// contract so its state can be serialized.
    /// </summary>
    [PostingSetup("Sales Batches", true)]
    [DataContract]
    public class SalesPosting : PostingSetupBase
    {

        private Guid id;
        public virtual Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Holds the source that drives the choices in SetupReports, GetBatchSourceTableName,
        /// AllowAa and GetAaReportName.
        /// </summary>
        SalesBatchSources _batchSource;
        public virtual SalesBatchSources BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }

        string _email;
        public virtual string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        /// <summary>
        /// Does no setup of its own; defaults for the source and email come from
        /// HandleDerivedSetup.
        /// </summary>
        public SalesPosting()
            : base()
        {


        }

        /// <summary>
        /// Makes InvoiceEntry the default source and clears the email before the base class runs
        /// its own setup.
        /// </summary>
        public override void HandleDerivedSetup()
        {

            _batchSource = SalesBatchSources.InvoiceEntry;
            _email = string.Empty;
            base.HandleDerivedSetup();


        }

        /// <summary>
        /// Replaces Reports with a new list each call. Only the block matching BatchSource adds
        /// entries, so a value outside the enum leaves Reports empty.
        /// </summary>
        public override void SetupReports()
        {
            IList<Report> reports = new List<Report>();

            Report report;

            if (BatchSource == SalesBatchSources.SalesEntry)
            {
                // SalesEntry and InvoiceEntry write their templates in full, with placeholders
                // {0}, {1} and {2} that GetReports fills. Both lists hold seven reports numbered 1
                // to 7 and differ only in the first and fifth report.
                report = new Report() { ReportName = "Sales Posting Journal", ReportValue = @"TTFFT  12:{0}{1} - {2} - Sales Posting Journal.htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Distribution Breakdown Register - Detailed", ReportValue = @"TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Detailed.htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Distribution Breakdown Register - Summary", ReportValue = @"TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Summary.htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Inventory Sales Register", ReportValue = @"TTFFT  12:{0}{1} - {2} - Inventory Sales Register.htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Salesperson Register", ReportValue = @"TTFFT  12:{0}{1} - {2} - Salesperson Register.htm", Sequence = 5, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Checkbook Posting Journal", ReportValue = @"TTFFT  12:{0}{1} - {2} - Checkbook Posting Journal.htm", Sequence = 6, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Cost Variance Journal", ReportValue = @"TTFFT  12:{0}{1} - {2} - Cost Variance Journal.htm", Sequence = 7, PostingSetupBase = this };
                reports.Add(report);
            }
            if (BatchSource == SalesPosting.SalesBatchSources.InvoiceEntry)
            {
                report = new Report() { ReportName = "Invoicing Posting Journal", ReportValue = @"TTFFT  12:{0}{1} - {2} - Invoicing Posting Journal.htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Distribution Breakdown Register - Detailed", ReportValue = @"TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Detailed.htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Distribution Breakdown Register - Summary", ReportValue = @"TTFFT  12:{0}{1} - {2} - Distribution Breakdown Register - Summary.htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Inventory Sales Register", ReportValue = @"TTFFT  12:{0}{1} - {2} - Inventory Sales Register.htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Invoicing Salesperson Register", ReportValue = @"TTFFT  12:{0}{1} - {2} - Invoicing Salesperson Register.htm", Sequence = 5, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Checkbook Posting Journal", ReportValue = @"TTFFT  12:{0}{1} - {2} - Checkbook Posting Journal.htm", Sequence = 6, PostingSetupBase = this };
                reports.Add(report);
                report = new Report() { ReportName = "Cost Variance Journal", ReportValue = @"TTFFT  12:{0}{1} - {2} - Cost Variance Journal.htm", Sequence = 7, PostingSetupBase = this };
                reports.Add(report);
            }
            if (BatchSource == SalesPosting.SalesBatchSources.CashReceipt)
            {
                // CashReceipt builds each value as the inherited REPORT_VALUE prefix plus the
                // report name plus ".htm". For example, "Cash Receipt Posting Journal" becomes
                // REPORT_VALUE followed by "Cash Receipt Posting Journal.htm".
                string rptName = string.Empty;
                rptName = "Cash Receipt Posting Journal";
                report = new Report() { ReportName = rptName, ReportValue = REPORT_VALUE + rptName + ".htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(report);
                rptName = "Distribution Breakdown Register - Detailed";
                report = new Report() { ReportName = rptName, ReportValue = REPORT_VALUE + rptName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(report);
                rptName = "Distribution Breakdown Register - Summary";
                report = new Report() { ReportName = rptName, ReportValue = REPORT_VALUE + rptName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(report);
                rptName = "Checkbook Posting Journal";
                report = new Report() { ReportName = rptName, ReportValue = REPORT_VALUE + rptName + ".htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(report);
                rptName = "Bank Deposit Posting Journal";
                // The deposit journal takes sequence 6, so this list's sequence numbers run 1, 2,
                // 3, 4, 6.
                report = new Report() { ReportName = rptName, ReportValue = REPORT_VALUE + rptName + ".htm", Sequence = 6, PostingSetupBase = this };
                reports.Add(report);
            }
            // TransactionEntry uses the same prefix pattern for its four reports, numbered 1 to 4.
            if (BatchSource == SalesPosting.SalesBatchSources.TransactionEntry)
            {
                string rptName;
                rptName = "Receivables Posting Journal";
                report = new Report() { ReportName = rptName, ReportValue = REPORT_VALUE + rptName + ".htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(report);
                rptName = "Distribution Breakdown Register - Detailed";
                report = new Report() { ReportName = rptName, ReportValue = REPORT_VALUE + rptName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(report);
                rptName = "Distribution Breakdown Register - Summary";
                report = new Report() { ReportName = rptName, ReportValue = REPORT_VALUE + rptName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(report);
                rptName = "Checkbook Posting Journal";
                report = new Report() { ReportName = rptName, ReportValue = REPORT_VALUE + rptName + ".htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(report);

            }
            Reports = reports;
      

        }

        /// <summary>
        /// Each ReportValue is formatted with the batch number in its batch number slot {1}.
        /// </summary>
        public override string[] GetReports(string batchNumber)
        {
            // The array is always 20 long. Slots past Reports.Count stay null, and a list longer
            // than 20 would throw IndexOutOfRangeException in the loop.
            string[] r = new string[20];


            for (int i = 0; i < Reports.Count; i++)
            {
                // Only slot {1} receives the batch number, and slots {0} and {2} get empty
                // strings. For batch "B7", the "{0}{1} - {2} - Sales Posting Journal.htm" part
                // becomes "B7 -  - Sales Posting Journal.htm".
                r[i] =  string.Format(Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }
            return r;
        }

        /// <summary>
        /// Compares the argument with each enum name using case-sensitive string equality. Any
        /// other text, including a numeric form such as "2", returns an empty string.
        /// </summary>
        public override string GetBatchSourceDisplayName(string salesBatchSources)
        {
            if (salesBatchSources == SalesBatchSources.CashReceipt.ToString()) return "Cash Receipts Entry";
            if (salesBatchSources == SalesBatchSources.InvoiceEntry.ToString()) return "Invoice Entry";
            if (salesBatchSources == SalesBatchSources.SalesEntry.ToString()) return "Sales Transaction Entry";
            if (salesBatchSources == SalesBatchSources.TransactionEntry.ToString()) return "Transaction Entry";
            return string.Empty;
        }

        /// <summary>
        /// Returns a fixed name per source and an empty string for values outside the enum.
        /// </summary>
        public override string GetBatchSourceTableName()
        {
            if (BatchSource == SalesBatchSources.CashReceipt) return "RM_Cash";
            if (BatchSource == SalesBatchSources.InvoiceEntry) return "Invoice Entry";
            if (BatchSource == SalesBatchSources.SalesEntry) return "Sales Entry";
            if (BatchSource == SalesBatchSources.TransactionEntry) return "RM_Sales";
            return string.Empty;
        }

        /// <summary>
        /// Yields the names in declaration order: SalesEntry, InvoiceEntry, CashReceipt,
        /// TransactionEntry.
        /// </summary>
        public override string[] GetBacthSources()
        {
            return Enum.GetNames(typeof(SalesBatchSources));
        }

        public override PostingSetupBase GetByBatchSource(string source)
        {
            // Doubles any single quotes in the source before placing it inside the quoted query
            // literal, and treats null as empty text in the query.
            SalesPosting sp = GetFirstByQuery<SalesPosting>(string.Format("from SalesPosting where BatchSource = '{0}'", (source ?? string.Empty).Replace("'", "''")));
            if (sp == null)
            {
                // When nothing matches, builds a new setup for the source without saving it.
                // Enum.Parse throws for a null source or an unrecognised name, but it also accepts
                // the numeric form, so "2" parses to CashReceipt.
                sp = new SalesPosting() { BatchSource = (SalesBatchSources)Enum.Parse(typeof(SalesBatchSources), source) };
            }
            return sp;
        }

        public override bool AllowAa()
        {
            // InvoiceEntry is the only defined source that returns false.
            if ((_batchSource == SalesBatchSources.CashReceipt) || (_batchSource == SalesBatchSources.SalesEntry) || (_batchSource == SalesBatchSources.TransactionEntry)) return true;
            else return false;
        }

        public override bool AllowAaGl()
        {
            return true;
        }

        /// <summary>
        /// Uses the same three sources as AllowAa. SalesEntry and TransactionEntry share
        /// "SOPReceivables.htm", while InvoiceEntry and undefined values get an empty string.
        /// </summary>
        public override string GetAaReportName()
        {
            string reportName = string.Empty;
            if (_batchSource == SalesBatchSources.CashReceipt) reportName = "SOPCashReceipt";
            if (_batchSource == SalesBatchSources.SalesEntry) reportName = "SOPReceivables";
            if (_batchSource == SalesBatchSources.TransactionEntry) reportName = "SOPReceivables";
            if (!string.IsNullOrEmpty(reportName)) return reportName + ".htm"; else return string.Empty;
        }
      

        /// <summary>
        /// The names are used as text in GetByBatchSource lookups and GetBatchSourceDisplayName
        /// comparisons, so renaming a member changes both. The explicit numbers fix each member's
        /// integer value.
        /// </summary>
        public enum SalesBatchSources
        {
            SalesEntry = 0,
            InvoiceEntry = 1,
            CashReceipt = 2,
            TransactionEntry = 3
        }

    }

}
