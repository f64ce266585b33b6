/*
 * Describes how inventory batches are posted for three batch sources: transaction entry, transfer
 * entry and assembly entry. The BatchSource value drives every answer here: which reports
 * SetupReports lists, which table name and AA report name belong to the source, and whether AA
 * reports are allowed. GetByBatchSource turns a source name into a stored setup or a fresh one.
 * After that, SetupReports fills Reports and GetReports formats each entry with a batch number.
 * DisplayName and GetBatchSourceDisplayName share one source-to-label mapping: the first reads the
 * field, the second a source name string.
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
	[PostingSetup("Inventory Batches", true)]
    public class InventoryPosting: PostingSetupBase
    {
      
        #region constructor and destructor

        public InventoryPosting()
        {

        }

        #endregion

        #region base method overrides

        /// <summary>
        /// Backs BatchSource and is read directly by DisplayName, AllowAa and GetAaReportName.
        /// HandleDerivedSetup here does not reset it, so until it is set it holds TransactionEntry,
        /// the enum's zero value.
        /// </summary>
        private InventoryBatchSources _batchSource;

        /// <summary>
        /// Member names double as stored text: GetBacthSources lists them and GetByBatchSource
        /// parses them back into the lookup query. Renaming a member changes the text that query
        /// compares against.
        /// </summary>
        public enum InventoryBatchSources
        {
            TransactionEntry,
            TransferEntry,
            AssemblyEntry
        }

        /// <summary>
        /// Declared again here, so it hides PostingSetupBase.Id instead of overriding it; code
        /// holding a PostingSetupBase reference reads the base property.
        /// </summary>
        public virtual Guid Id { get; set; }

        public virtual InventoryBatchSources BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }

        /// <summary>
        /// Label for the current BatchSource; a value outside the three members gives an empty
        /// string.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (_batchSource == InventoryBatchSources.TransactionEntry)
                    return "Transaction Entry";
                if (_batchSource == InventoryBatchSources.TransferEntry)
                    return "Transfer Entry";
                if (_batchSource == InventoryBatchSources.AssemblyEntry)
                    return "Assembly Entry";
                return string.Empty;
            }
        }

        public override void HandleDerivedSetup()
        {
            base.HandleDerivedSetup();
        }

        /// <summary>
        /// Builds a fresh list for the current source and then replaces Reports with it, so calling
        /// it again discards the earlier entries. Each ReportValue is REPORT_VALUE followed by the
        /// report name and .htm.
        /// </summary>
        public override void SetupReports()
        {
            //get the reports
            IList<Report> reports = new List<Report>();

            if (BatchSource == InventoryBatchSources.TransactionEntry)
            {
                string reportName = "Inventory Posting Journal";
                Report r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Distribution Breakdown Register";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Cost Variance Journal";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

            }
            if (BatchSource == InventoryBatchSources.TransferEntry)
            {
                string reportName = "Transfer Posting Journal";
                Report r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 1, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Distribution Breakdown Register";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Cost Variance Journal";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);
            }
            // Assembly entries are numbered 2, 3 and 4; GetReports ignores Sequence and formats
            // entries in list order.
            if (BatchSource == InventoryBatchSources.AssemblyEntry)
            {
                string reportName = "Assembly posting journal";
                Report r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Assembly Distribution Detail";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                reports.Add(r);

                reportName = "Cost Variance Journal";
                r = new Report { ReportName = reportName, ReportValue = REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                reports.Add(r);
            }

            Reports = reports;
        }

        /// <summary>
        /// Each ReportValue is used as a format string with the batch number in its batch-number
        /// slot {1}; slots past the existing reports stay null.
        /// </summary>
        public override string[] GetReports(string batchNumber)
        {
            string[] reports = new string[20];
            for (int i = 0; i < Reports.Count; i++)
            {
                // Example: batch number B7 with the Cost Variance Journal entry gives the constant
                // prefix followed by B7 -  - Cost Variance Journal.htm, because slots {0} and {2}
                // receive empty strings. Each source here has three entries, well within the
                // 20-slot array.
                reports[i] = string.Format(Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }
            return reports;
        }

        /// <summary>
        /// Compares exactly and case-sensitively against member names; null or any other text falls
        /// through to an empty string.
        /// </summary>
        public override string GetBatchSourceDisplayName(string inventoryBatchSources)
        {
            if (inventoryBatchSources == InventoryBatchSources.TransactionEntry.ToString())
                return "Transaction Entry";
            else if (inventoryBatchSources == InventoryBatchSources.TransferEntry.ToString())
                return "Transfer Entry";
            else if (inventoryBatchSources == InventoryBatchSources.AssemblyEntry.ToString())
                return "Assembly Entry";
            return string.Empty;
        }
        /// <summary>
        /// Table name tied to the current source; each of the three members has one, and any other
        /// value gives an empty string.
        /// </summary>
        public override string GetBatchSourceTableName()
        {

            if (BatchSource == InventoryBatchSources.TransactionEntry)
                return "IV_Trxent";
            else if (BatchSource == InventoryBatchSources.TransferEntry)
                return "IV_Trans";
            else if (BatchSource == InventoryBatchSources.AssemblyEntry)
                return "ASMENT";
            return string.Empty;
        }

        /// <summary>
        /// Names come back in declaration order, so BuildBatchSourceTable lists transaction,
        /// transfer, then assembly entry.
        /// </summary>
        public override string[] GetBacthSources()
        {
            return Enum.GetNames(typeof(InventoryBatchSources));
        }

        /// <summary>
        /// Enum.Parse accepts a member name or a numeric string and throws ArgumentException for
        /// anything else, before any lookup runs. The parsed value is written into the query as its
        /// member name. When the query finds nothing, a new InventoryPosting carrying the parsed
        /// source is returned instead of null.
        /// </summary>
        public override PostingSetupBase GetByBatchSource(string source)
        {
            InventoryBatchSources batchSource = (InventoryBatchSources)Enum.Parse(typeof(InventoryBatchSources), source);
            //check if exists
            InventoryPosting ip = GetFirstByQuery<InventoryPosting>(string.Format("from InventoryPosting where BatchSource = '{0}'", batchSource));
            if (ip == null)
            {
                ip = new InventoryPosting();
                ip.BatchSource = batchSource;
            }
            return ip;
        }

        /// <summary>
        /// AA reports are allowed for transaction and transfer entry only. Assembly entry returns
        /// false, matching GetAaReportName, which gives it an empty name.
        /// </summary>
        public override bool AllowAa()
        {
            if (this._batchSource == InventoryBatchSources.TransactionEntry ||
                _batchSource == InventoryBatchSources.TransferEntry)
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
        /// Picks a base name per source and appends .htm only when one was chosen. For example,
        /// TransferEntry gives IVTransferEntry.htm and AssemblyEntry an empty string.
        /// </summary>
        public override string GetAaReportName()
        {
            string report = string.Empty;
            if (this._batchSource == InventoryBatchSources.TransactionEntry)
                report = "IVTransactionEntry";
            if (_batchSource == InventoryBatchSources.TransferEntry)
                report = "IVTransferEntry";

            if (!string.IsNullOrEmpty(report))
                return report + ".htm";
            return string.Empty;
        }


        #endregion

    }
}
