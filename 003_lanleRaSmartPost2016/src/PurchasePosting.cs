/*
 * Describes how purchasing batches are posted for five batch sources, from manual payments to
 * returns. BatchSource selects the report list SetupReports builds, the table name, the AA report
 * name and whether AA reports are allowed. GetByBatchSource turns a source name into a stored or
 * fresh setup. After SetupReports fills Reports, GetReports formats each entry with a batch number
 * in list order. Each setup also keeps an Email value, which HandleDerivedSetup resets.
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
    /// <summary>
    /// Uses the inherited Id, unlike the inventory and sales setups, which declare their own.
    /// </summary>
    [DataContract]
	[PostingSetup("Purchasing Batches", true)]
    public class PurchasePosting: PostingSetupBase
    {
      
        #region constructor and destructor

        public PurchasePosting()
        {

        }

        #endregion

        #region base method overrides

        /// <summary>
        /// Member names are the stored and listed form: GetBacthSources returns them in this order
        /// and GetByBatchSource parses them back into the lookup query. Renaming one changes the
        /// text that query compares.
        /// </summary>
        public enum PurchaseBatchSources
        {
            ManualPayment,
            PayablesTransactionEntry,
            ReceivingsTrxEntry,
            PurchasingInvoiceEntry,
            ReturnsTrxEntry
        };

        /// <summary>
        /// Backs BatchSource and is read directly by AllowAa and GetAaReportName.
        /// HandleDerivedSetup does not reset it, so an unset setup holds ManualPayment, the enum's
        /// zero value.
        /// </summary>
        private PurchaseBatchSources _batchSource;

        public virtual PurchaseBatchSources BatchSource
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

        /// <summary>
        /// Clears the email, then lets the base reset the shared fields; the batch source is not
        /// given a default here, unlike in the sales setup.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            _email = string.Empty;
            base.HandleDerivedSetup();
        }

        /// <summary>
        /// Replaces Reports with a new list for the current source, so repeated calls do not pile
        /// up entries. Manual payment gets four reports and payables transaction entry five, both
        /// numbered from 1.
        /// </summary>
        public override void SetupReports()
        {
            //get the reports
            IList<Report> reports = new List<Report>();

            if (BatchSource == PurchaseBatchSources.ManualPayment)
            {
                string reportName = "Manual Payments Posting Journal";
                Report r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Distribution Breakdown Register";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                reportName = "GL Distribution Summary";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Checkbook Posting Journal";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(r);
            }
            if (BatchSource == PurchaseBatchSources.PayablesTransactionEntry)
            {
                string reportName = "Payables Transaction Posting Journal";
                Report r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Distribution Breakdown Register";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                reportName = "GL Distribution Summary";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Transaction Check Register";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Checkbook Posting Journal";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 5, PostingSetupBase = this };
                reports.Add(r);
            }
            // Receivings and purchasing invoice entries are numbered 2, 3, 4 and then 6 for the
            // back-ordered report, while returns entries run 2 to 4. GetReports ignores Sequence
            // and places entries in list order, so these gaps leave no empty slots in its result.
            if (BatchSource == PurchaseBatchSources.ReceivingsTrxEntry)
            {
                string reportName = "Receivings Posting Journal";
                Report r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Receivings Distribution Detail";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Cost Variance Journal";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(r);
   
                reportName = "Back-Ordered Items Received Report";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 6, PostingSetupBase = this };
                reports.Add(r);
            }
            if (BatchSource == PurchaseBatchSources.PurchasingInvoiceEntry)
            {
                string reportName = "Purchasing Invoice Posting Journal";
                Report r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Purchasing Invoice Distribution Detail";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Invoice Cost Variance Journal";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Back-Ordered Items Received Report";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 6, PostingSetupBase = this };
                reports.Add(r);
            }
            if (BatchSource == PurchaseBatchSources.ReturnsTrxEntry)
            {
                string reportName = "Returns Posting Journal";
                Report r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Returns Distribution Detail";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Returns Cost Variance Journal";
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
                // Example: batch number P12 with the Returns Posting Journal entry gives the
                // constant prefix, then P12 -  - Returns Posting Journal.htm. Payables transaction
                // entry has the longest list, five entries, well within the 20-slot array.
                reports[i] = string.Format(Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }
            return reports;
        }

        /// <summary>
        /// The parameter takes PurchaseBatchSources member names. The
        /// match is exact and case-sensitive, and unknown text gives an empty string.
        /// </summary>
        public override string GetBatchSourceDisplayName(string purchaseBatchSources)
        {
            // Null also falls through every comparison to the empty string. Each label is the
            // member name split into words; for example, ReceivingsTrxEntry becomes Receivings Trx
            // Entry.
            if (purchaseBatchSources == PurchaseBatchSources.ManualPayment.ToString())
                return "Manual Payment";
            else if (purchaseBatchSources == PurchaseBatchSources.PayablesTransactionEntry.ToString())
                return "Payables Transaction Entry";
            else if (purchaseBatchSources == PurchaseBatchSources.PurchasingInvoiceEntry.ToString())
                return "Purchasing Invoice Entry";
            else if (purchaseBatchSources == PurchaseBatchSources.ReceivingsTrxEntry.ToString())
                return "Receivings Trx Entry";
            else if (purchaseBatchSources == PurchaseBatchSources.ReturnsTrxEntry.ToString())
                return "Returns Trx Entry";
            return string.Empty;
        }
        /// <summary>
        /// Each source has its own table name, and purchasing invoice entry maps to Rcvg Trx Ivc,
        /// next to Rcvg Trx Entry for receivings. The mix of if and else if changes nothing,
        /// because every branch returns.
        /// </summary>
        public override string GetBatchSourceTableName()
        {
            if (BatchSource == PurchaseBatchSources.ManualPayment)
                return "PM_Payment";
            if (BatchSource == PurchaseBatchSources.PayablesTransactionEntry)
                return "PM_Trxent";
            if (BatchSource == PurchaseBatchSources.PurchasingInvoiceEntry)
                return "Rcvg Trx Ivc";
            if (BatchSource == PurchaseBatchSources.ReceivingsTrxEntry)
                return "Rcvg Trx Entry";
            else if (BatchSource == PurchaseBatchSources.ReturnsTrxEntry)
                return "Ret Trx Entry";
            return string.Empty;
        }

        public override string[] GetBacthSources()
        {
            return Enum.GetNames(typeof(PurchaseBatchSources));
        }

        /// <summary>
        /// Enum.Parse accepts a member name or a numeric string and throws ArgumentException
        /// otherwise, before any lookup runs. The parsed value is written back into the query as
        /// its member name. Without a match, a new PurchasePosting carrying that source is returned
        /// instead of null.
        /// </summary>
        public override PostingSetupBase GetByBatchSource(string source)
        {
            PurchaseBatchSources batchSource = (PurchaseBatchSources)Enum.Parse(typeof(PurchaseBatchSources), source);
            //check if exists
            PurchasePosting pp = GetFirstByQuery<PurchasePosting>(string.Format("from PurchasePosting where BatchSource = '{0}'", batchSource));
            if (pp == null)
            {
                pp = new PurchasePosting();
                pp.BatchSource = batchSource;
            }
            return pp;
        }

        /// <summary>
        /// Allows AA reports for every source except ReturnsTrxEntry.
        /// </summary>
        public override bool AllowAa()
        {
            if (this._batchSource == PurchaseBatchSources.ManualPayment ||
                _batchSource == PurchaseBatchSources.PayablesTransactionEntry ||
                _batchSource == PurchaseBatchSources.ReceivingsTrxEntry||
                _batchSource == PurchaseBatchSources.PurchasingInvoiceEntry)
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
        /// Picks a base name per source and appends .htm. Unlike in AllowAa, returns entry also
        /// gets a name here, POReturnsTrx.htm. A value outside the enum leaves the name empty and
        /// yields an empty string.
        /// </summary>
        public override string GetAaReportName()
        {
            string report = string.Empty;
            if (this._batchSource == PurchaseBatchSources.ManualPayment)
                report = "POManualPayment";
            if (_batchSource == PurchaseBatchSources.PayablesTransactionEntry)
                report = "POPayablesTransaction";
            if (_batchSource == PurchaseBatchSources.PurchasingInvoiceEntry)
                report = "POPurchaseInvoice";
            if (_batchSource == PurchaseBatchSources.ReceivingsTrxEntry)
                report = "POReceivingsTrx";
            if (_batchSource == PurchaseBatchSources.ReturnsTrxEntry)
                report = "POReturnsTrx";

            if (!string.IsNullOrEmpty(report))
                return report + ".htm";
            return string.Empty;
        }

     
        #endregion

    }


 
   
}
