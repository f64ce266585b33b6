/*
 * Holds the posting setup for purchasing batches, keyed by one of five batch sources. It maps each
 * source to its report templates, display text, table name and Aa report file name.
 * GetByBatchSource returns the stored setup for a source name, or a new unsaved one. SetupReports
 * fills Reports for the current source, and GetReports formats those templates for a batch number.
 * Every instance method reads BatchSource, so it must be set before they are used. Email is reset
 * to empty alongside the base fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Collections;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Unlike the financial and inventory setups, this class declares no Id of its own, so Id comes
    /// from the base class.
    /// </summary>
    [PostingSetup("Purchasing Batches", true)]
    [DataContract]
    public class PurchasePosting : PostingSetupBase
    {
        /// <summary>
        /// The member names are the strings stored and queried as BatchSource. Their default values
        /// 0 to 4 are what Enum.Parse accepts as numeric strings.
        /// </summary>
        public enum PurchaseBatchSources
        {
            ManualPayment,
            PayablesTransactionEntry,
            ReceivingsTrxEntry,
            PurchasingInvoiceEntry,
            ReturnsTrxEntry
        }

        private PurchasePosting.PurchaseBatchSources _batchSource;
        private string _email;


        public virtual PurchasePosting.PurchaseBatchSources BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }

        public virtual string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public PurchasePosting() : base() { }

        public override void HandleDerivedSetup()
        {
            // Email is cleared before the base resets the series, name, report list and both Aa
            // flags.
            this._email = string.Empty;
            base.HandleDerivedSetup();
        }

        public override void SetupReports()
        {
            IList<Report> rpts = new List<Report>();
            Report rpt;
            string reportName;

            // Manual payments get four reports, Sequence 1 to 4, ending with the Checkbook Posting
            // Journal.
            if (this.BatchSource == PurchaseBatchSources.ManualPayment)
            {
                reportName = "Manual Payments Posting Journal";
                // Each template is REPORT_VALUE plus the report name plus .htm. With batch number
                // P9, GetReports yields a name ending in "12:P9 -  - Manual Payments Posting
                // Journal.htm".
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 1, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Distribution Breakdown Register";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "GL Distribution Summary";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Checkbook Posting Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                rpts.Add(rpt);
            }
            // Payables transactions get the manual-payment set with a Transaction Check Register
            // added at Sequence 4. That gives five reports, and the Checkbook Posting Journal
            // moves to Sequence 5.
            if (this.BatchSource == PurchaseBatchSources.PayablesTransactionEntry)
            {
                reportName = "Payables Transaction Posting Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 1, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Distribution Breakdown Register";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "GL Distribution Summary";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Transaction Check Register";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Checkbook Posting Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 5, PostingSetupBase = this };
                rpts.Add(rpt);
            }
            if (this.BatchSource == PurchaseBatchSources.ReceivingsTrxEntry)
            {
                // Receivings use Sequence 2, 3, 4 and 6, skipping 1 and 5. GetReports ignores
                // these values and places the four reports at positions 0 to 3.
                reportName = "Receivings Posting Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Receivings Distribution Detail";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Cost Variance Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Back-Ordered Items Received Report";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 6, PostingSetupBase = this };
                rpts.Add(rpt);
            }
            // Invoice entry follows the receivings pattern with its own journal, detail and
            // variance names. It also ends with the same back-ordered items report at Sequence 6.
            if (this.BatchSource == PurchaseBatchSources.PurchasingInvoiceEntry)
            {
                reportName = "Purchasing Invoice Posting Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Purchasing Invoice Distribution Detail";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Invoice Cost Variance Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Back-Ordered Items Received Report";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 6, PostingSetupBase = this };
                rpts.Add(rpt);
            }
            // Returns get three reports at Sequence 2 to 4 and, unlike receivings and invoices, no
            // back-ordered items report.
            if (this.BatchSource == PurchaseBatchSources.ReturnsTrxEntry)
            {
                reportName = "Returns Posting Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Returns Distribution Detail";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Returns Cost Variance Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                rpts.Add(rpt);
            }
            // The list is replaced on each call; a BatchSource outside the five members leaves it
            // empty.
            this.Reports = rpts;
        }

        public override string[] GetReports(string batchNumber)
        {
            // Reads the reports by position and formats each one with batchNumber in the batch
            // number slot {1} and the other slots empty.
            string[] reportAry = new string[20];
            for (int i = 0; i < this.Reports.Count; i++)
            {
                reportAry[i] = string.Format(this.Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }
            return reportAry;
        }

        /// <summary>
        /// The checks run in a different order from the enum, but each one is an exact,
        /// case-sensitive match. Any other string, null included, gives an empty string.
        /// </summary>
        public override string GetBatchSourceDisplayName(string purchaseBatchSources)
        {
            if (purchaseBatchSources == PurchaseBatchSources.ManualPayment.ToString()) return "Manual Payment";
            if (purchaseBatchSources == PurchaseBatchSources.PayablesTransactionEntry.ToString()) return "Payables Transaction Entry";
            if (purchaseBatchSources == PurchaseBatchSources.PurchasingInvoiceEntry.ToString()) return "Purchasing Invoice Entry";
            if (purchaseBatchSources == PurchaseBatchSources.ReceivingsTrxEntry.ToString()) return "Receivings Trx Entry";
            if (purchaseBatchSources == PurchaseBatchSources.ReturnsTrxEntry.ToString()) return "Returns Trx Entry";
            return string.Empty;
        }

        public override string GetBatchSourceTableName()
        {
            // The three purchasing-order sources map to names containing spaces, while the two
            // payables sources use the PM_ prefix.
            if (this.BatchSource == PurchaseBatchSources.ManualPayment) return "PM_Payment";
            if (this.BatchSource == PurchaseBatchSources.PayablesTransactionEntry) return "PM_Trxent";
            if (this.BatchSource == PurchaseBatchSources.PurchasingInvoiceEntry) return "Rcvg Trx Ivc";
            if (this.BatchSource == PurchaseBatchSources.ReceivingsTrxEntry) return "Rcvg Trx Entry";
            if (this.BatchSource == PurchaseBatchSources.ReturnsTrxEntry) return "Ret Trx Entry";
            return string.Empty;
        }

        public override string[] GetBacthSources()
        {
            // Names come in declaration order and become the rows of BuildBatchSourceTable.
            return Enum.GetNames(typeof(PurchaseBatchSources));
        }

        public override PostingSetupBase GetByBatchSource(string source)
        {
            // Doubling single quotes keeps a name such as a'b inside one literal; null is queried
            // as an empty string.
            lanleRa.SmartPost2016.PurchasePosting pp = EntityBase.GetFirstByQuery<PurchasePosting>(string.Format("from PurchasePosting where BatchSource = '{0}'", (source ?? string.Empty).Replace("'", "''")));

            if (pp == null)
            {
                // With nothing stored, a new unsaved setup is built. For example, "2" parses to
                // ReceivingsTrxEntry. Enum.Parse is case-sensitive and throws on null or unknown
                // names.
                pp = new PurchasePosting { BatchSource = (PurchaseBatchSources)Enum.Parse(typeof(PurchaseBatchSources), source) };
            }

            return pp;
        }

        public override bool AllowAa()
        {
            // ReturnsTrxEntry is the only one of the five sources for which this returns false.
            if (this._batchSource == PurchaseBatchSources.ManualPayment
                || this._batchSource == PurchaseBatchSources.PayablesTransactionEntry
                || this._batchSource == PurchaseBatchSources.ReceivingsTrxEntry
                || this._batchSource == PurchaseBatchSources.PurchasingInvoiceEntry) return true;
            return false;
        }

        public override bool AllowAaGl()
        {
            // Every purchasing setup allows the Aa GL report, whatever its source.
            return true;
        }

        public override string GetAaReportName()
        {
            string rpt = string.Empty;
            if (this._batchSource == PurchaseBatchSources.ManualPayment) rpt = "POManualPayment";
            if (this._batchSource == PurchaseBatchSources.PayablesTransactionEntry) rpt = "POPayablesTransaction";
            if (this._batchSource == PurchaseBatchSources.PurchasingInvoiceEntry) rpt = "POPurchaseInvoice";
            if (this._batchSource == PurchaseBatchSources.ReceivingsTrxEntry) rpt = "POReceivingsTrx";
            // Each of the five sources gets a name here, so the result is empty only for an
            // undefined BatchSource. ReturnsTrxEntry gets POReturnsTrx.htm even though AllowAa
            // returns false for it.
            if (this._batchSource == PurchaseBatchSources.ReturnsTrxEntry) rpt = "POReturnsTrx";
            if (!string.IsNullOrEmpty(rpt)) return rpt + ".htm";
            return string.Empty;
        }
    }
}
