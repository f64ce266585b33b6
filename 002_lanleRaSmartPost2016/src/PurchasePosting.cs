/*
 * Describes posting for purchasing batches across five batch sources held in one enum field. For
 * each source it gives the reports produced and their file names for a batch number, the source's
 * table and display names, and whether Aa reports apply. BatchSource drives every source-dependent
 * member, so it must be set before SetupReports builds Reports, and SetupReports must run before
 * GetReports formats them. GetByBatchSource reads a stored setup for a source name or builds a new
 * one from that name. An Email value is held alongside and reset to empty by HandleDerivedSetup.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace lanleRa.SmartPost2016
{
    [DataContract]
    [PostingSetup("Purchasing Batches", true)]
    public class PurchasePosting : PostingSetupBase
    {
        #region Declarations
        /// <summary>
        /// Backing field for BatchSource. A new object holds the zero value, ManualPayment, until
        /// it is set, because HandleDerivedSetup does not touch it.
        /// </summary>
        private PurchaseBatchSources _batchSource;
        /// <summary>
        /// Backing field for Email, set to the empty string by HandleDerivedSetup.
        /// </summary>
        private string _email;
        #endregion

        #region Constructors
        public PurchasePosting() { }
        #endregion

        #region Enumerations
        /// <summary>
        /// Value order here is the order GetBacthSources returns. Each member name is the text
        /// GetByBatchSource puts in its query and parses, so renaming a member changes both.
        /// </summary>
        public enum PurchaseBatchSources
        {
            ManualPayment,
            PayablesTransactionEntry,
            ReceivingsTrxEntry,
            PurchasingInvoiceEntry,
            ReturnsTrxEntry
        }
        #endregion

        #region Properties
        public virtual PurchaseBatchSources BatchSource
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
        /// Email is cleared before the base reset, and BatchSource is left as it was; the base
        /// touches neither field.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            _email = string.Empty;
            base.HandleDerivedSetup();
        }

        /// <summary>
        /// Builds a new list for the current BatchSource and assigns it to Reports, replacing the
        /// old list. A value outside the five members leaves Reports empty. Every ReportValue is
        /// REPORT_VALUE plus the report name and ".htm", so it still holds the placeholders
        /// GetReports fills.
        /// </summary>
        public override void SetupReports()
        {
            IList<Report> reports = new List<Report>();

            // Four reports with Sequence 1 to 4.
            if (BatchSource == PurchaseBatchSources.ManualPayment)
            {
                string reportName = "Manual Payments Posting Journal";
                Report report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 1,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "Distribution Breakdown Register";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 2,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "GL Distribution Summary";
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
            // Five reports with Sequence 1 to 5, adding the Transaction Check Register between the
            // GL summary and the checkbook journal.
            if (BatchSource == PurchaseBatchSources.PayablesTransactionEntry)
            {
                string reportName = "Payables Transaction Posting Journal";
                Report report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 1,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "Distribution Breakdown Register";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 2,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "GL Distribution Summary";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 3,
                    PostingSetupBase = this
                };
                reports.Add(report);


                reportName = "Transaction Check Register";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 4,
                    PostingSetupBase = this
                };
                reports.Add(report);


                reportName = "Checkbook Posting Journal";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 5,
                    PostingSetupBase = this
                };
                reports.Add(report);

            }
            // Sequence runs 2, 3, 4, 6 here. GetReports ignores Sequence and orders files by list
            // position, so this journal becomes the first entry and the back-ordered report the
            // fourth.
            if (BatchSource == PurchaseBatchSources.ReceivingsTrxEntry)
            {
                string reportName = "Receivings Posting Journal";
                Report report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 2,
                    PostingSetupBase = this
                };
                reports.Add(report);


                reportName = "Receivings Distribution Detail";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 3,
                    PostingSetupBase = this
                };
                reports.Add(report);


                reportName = "Cost Variance Journal";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 4,
                    PostingSetupBase = this
                };
                reports.Add(report);


                reportName = "Back-Ordered Items Received Report";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 6,
                    PostingSetupBase = this
                };
                reports.Add(report);
            }
            // Same Sequence pattern as receivings (2, 3, 4, 6), with the back-ordered report last.
            if (BatchSource == PurchaseBatchSources.PurchasingInvoiceEntry)
            {
                string reportName = "Purchasing Invoice Posting Journal";
                Report report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 2,
                    PostingSetupBase = this
                };
                reports.Add(report);


                reportName = "Purchasing Invoice Distribution Detail";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 3,
                    PostingSetupBase = this
                };
                reports.Add(report);


                reportName = "Invoice Cost Variance Journal";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 4,
                    PostingSetupBase = this
                };
                reports.Add(report);


                reportName = "Back-Ordered Items Received Report";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 6,
                    PostingSetupBase = this
                };
                reports.Add(report);

            }
            // Three reports with Sequence 2 to 4.
            if (BatchSource == PurchaseBatchSources.ReturnsTrxEntry)
            {
                string reportName = "Returns Posting Journal";
                Report report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 2,
                    PostingSetupBase = this
                };
                reports.Add(report);


                reportName = "Returns Distribution Detail";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 3,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "Returns Cost Variance Journal";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 4,
                    PostingSetupBase = this
                };
                reports.Add(report);
            }


            // Assigned only once the list is complete, so Reports never holds a partial list.
            Reports = reports;
        }
        /// <summary>
        /// Fills one of the 20 entries from each report in Reports, by position, with batchNumber
        /// in the batch number slot {1} and the other slots empty.
        /// </summary>
        public override string[] GetReports(string batchNumber)
        {
            // Always 20 entries, and unused slots stay null. A Reports list longer than 20 would
            // throw IndexOutOfRangeException; the largest list here, for PayablesTransactionEntry,
            // has 5.
            var reports = new string[20];

            for (int i = 0; i < Reports.Count; i++)
            {
                // Example: batch "AP7" with "Returns Posting Journal" yields the REPORT_VALUE
                // prefix with {0} empty, then "AP7 -  - Returns Posting Journal.htm". The fourth
                // argument has no placeholder and is ignored.
                reports[i] = string.Format(Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }

            return reports;
        }
        /// <summary>
        /// The parameter takes a purchasing enum member name; unknown names return an empty string.
        /// </summary>
        public override string GetBatchSourceDisplayName(string purchaseBatchSources)
        {
            // Exact, case-sensitive comparison against member names, so a differently cased name
            // or null returns the empty string. The checks are not in enum order, but each name
            // matches only one branch.
            if (purchaseBatchSources == PurchaseBatchSources.ManualPayment.ToString())
            {
                return "Manual Payment";
            }
            if (purchaseBatchSources == PurchaseBatchSources.PayablesTransactionEntry.ToString())
            {
                return "Payables Transaction Entry";
            }
            if (purchaseBatchSources == PurchaseBatchSources.PurchasingInvoiceEntry.ToString())
            {
                return "Purchasing Invoice Entry";
            }
            if (purchaseBatchSources == PurchaseBatchSources.ReceivingsTrxEntry.ToString())
            {
                return "Receivings Trx Entry";
            }
            if (purchaseBatchSources == PurchaseBatchSources.ReturnsTrxEntry.ToString())
            {
                return "Returns Trx Entry";
            }
            return string.Empty;
        }
        /// <summary>
        /// Maps BatchSource to a fixed table name, for example ReceivingsTrxEntry to "Rcvg Trx
        /// Entry". A value outside the enum returns the empty string.
        /// </summary>
        public override string GetBatchSourceTableName()
        {
            if (BatchSource == PurchaseBatchSources.ManualPayment)
            {
                return "PM_Payment";
            }
            if (BatchSource == PurchaseBatchSources.PayablesTransactionEntry)
            {
                return "PM_Trxent";
            }
            if (BatchSource == PurchaseBatchSources.PurchasingInvoiceEntry)
            {
                return "Rcvg Trx Ivc";
            }
            if (BatchSource == PurchaseBatchSources.ReceivingsTrxEntry)
            {
                return "Rcvg Trx Entry";
            }
            if (BatchSource == PurchaseBatchSources.ReturnsTrxEntry)
            {
                return "Ret Trx Entry";
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns the five names in value order: ManualPayment, PayablesTransactionEntry,
        /// ReceivingsTrxEntry, PurchasingInvoiceEntry, ReturnsTrxEntry.
        /// </summary>
        public override string[] GetBacthSources()
        {
            return Enum.GetNames(typeof(PurchaseBatchSources));
        }
        /// <summary>
        /// Single quotes in source are doubled before it enters the query text. With no stored
        /// match, a new instance is built with only BatchSource set. Enum.Parse is case-sensitive
        /// here: it throws ArgumentException for an unknown name and ArgumentNullException for
        /// null, and accepts a numeric string such as "4" as ReturnsTrxEntry.
        /// </summary>
        public override PostingSetupBase GetByBatchSource(string source)
        {
            PurchasePosting purchasingPosting = GetFirstByQuery<PurchasePosting>(string.Format("from PurchasePosting where BatchSource = '{0}'", EscapeQueryValue(source)));

            if (purchasingPosting == null)
            {
                purchasingPosting = new PurchasePosting
                {
                    BatchSource = (PurchaseBatchSources)Enum.Parse(typeof(PurchaseBatchSources), source)
                };
            }

            return purchasingPosting;
        }
        /// <summary>
        /// True for four sources; ReturnsTrxEntry is the only one that returns false.
        /// </summary>
        public override bool AllowAa()
        {
            if (_batchSource == PurchaseBatchSources.ManualPayment || _batchSource == PurchaseBatchSources.PayablesTransactionEntry || _batchSource == PurchaseBatchSources.ReceivingsTrxEntry || _batchSource == PurchaseBatchSources.PurchasingInvoiceEntry )
            {
                return true;
            }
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
        /// Each of the five sources maps to a name, for example PurchasingInvoiceEntry to
        /// "POPurchaseInvoice.htm". The ifs are separate but at most one matches, and only a value
        /// outside the enum reaches the empty-string return.
        /// </summary>
        public override string GetAaReportName()
        {
            string reportName = string.Empty;

            if (_batchSource == PurchaseBatchSources.ManualPayment)
            {
                reportName = "POManualPayment";
            }
            if (_batchSource == PurchaseBatchSources.PayablesTransactionEntry)
            {
                reportName = "POPayablesTransaction";
            }
            if (_batchSource == PurchaseBatchSources.PurchasingInvoiceEntry)
            {
                reportName = "POPurchaseInvoice";
            }
            if (_batchSource == PurchaseBatchSources.ReceivingsTrxEntry)
            {
                reportName = "POReceivingsTrx";
            }
            if (_batchSource == PurchaseBatchSources.ReturnsTrxEntry)
            {
                reportName = "POReturnsTrx";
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
