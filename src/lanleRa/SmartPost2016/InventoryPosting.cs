/*
 * Holds the posting setup for inventory batches, keyed by one of three batch sources. It gives
 * each source its report templates, display text, table name and Aa report file name. A setup is
 * fetched by source name through GetByBatchSource, which builds an unsaved one when none is
 * stored. SetupReports then fills Reports, and GetReports formats them for a batch number. All of
 * these read BatchSource, so it must be set first. Unlike the financial setup, it keeps no Email.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections;

namespace lanleRa.SmartPost2016
{
    [PostingSetup("Inventory Batches", true)]
    [DataContract]
    public class InventoryPosting : PostingSetupBase
    {
        /// <summary>
        /// The member names are the strings stored and queried as BatchSource and matched by
        /// GetBatchSourceDisplayName.
        /// </summary>
        public enum InventoryBatchSources
        {
            TransactionEntry,
            TransferEntry,
            AssemblyEntry
        }

        private InventoryPosting.InventoryBatchSources _batchSource;

        private Guid _id;
        public virtual Guid Id
        {
            get => _id;
            set => _id = value;
        }

        public virtual InventoryPosting.InventoryBatchSources BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }

        /// <summary>
        /// Gives the same text as GetBatchSourceDisplayName, but reads the current BatchSource
        /// value instead of taking a name string.
        /// </summary>
        public string DisplayName
        {
            get 
            {
                if (_batchSource == InventoryBatchSources.TransactionEntry) return "Transaction Entry";
                if (_batchSource == InventoryBatchSources.TransferEntry) return "Transfer Entry";
                if (_batchSource == InventoryBatchSources.AssemblyEntry) return "Assembly Entry";
                return string.Empty;
            }
        }

        public InventoryPosting() : base() { }

        public override void HandleDerivedSetup()
        {
            // The class adds no fields of its own to reset, so setup is only the base reset of
            // series, name, reports and Aa flags.
            base.HandleDerivedSetup();
        }

        public override void SetupReports()
        {
            IList<Report> rpts = new List<Report>();
            Report rpt;

            string reportName;
            // Transaction and transfer batches each get three reports with Sequence 1 to 3. They
            // share the Distribution Breakdown Register and the Cost Variance Journal; only the
            // first journal differs.
            if (this.BatchSource == InventoryBatchSources.TransactionEntry)
            {
                reportName = "Inventory Posting Journal";
                // Each template is REPORT_VALUE plus the report name plus .htm. With batch number
                // 42, GetReports gives a name ending in "12:42 -  - Inventory Posting
                // Journal.htm".
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 1, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Distribution Breakdown Register";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Cost Variance Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                rpts.Add(rpt);
            }
            if (this.BatchSource == InventoryBatchSources.TransferEntry)
            {
                reportName = "Transfer Posting Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 1, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Distribution Breakdown Register";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Cost Variance Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                rpts.Add(rpt);

            }
            if (this.BatchSource == InventoryBatchSources.AssemblyEntry)
            {
                // Assembly reports carry Sequence 2 to 4, yet GetReports still places them at
                // positions 0 to 2 of its result.
                reportName = "Assembly posting journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 2, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Assembly Distribution Detail";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 3, PostingSetupBase = this };
                rpts.Add(rpt);

                reportName = "Cost Variance Journal";
                rpt = new Report() { ReportName = reportName, ReportValue = PostingSetupBase.REPORT_VALUE + reportName + ".htm", Sequence = 4, PostingSetupBase = this };
                rpts.Add(rpt);
            }
            // The list is replaced on each call; a BatchSource outside the three members leaves it
            // empty.
            this.Reports = rpts;
        }

        public override string[] GetReports(string batchNumber)
        {
            // Reports are read by position, whatever their Sequence values are, with batchNumber
            // in the batch number slot {1} and the other slots empty.
            string[] reportAry = new string[20];

            for (int i = 0; i < this.Reports.Count; i++)
            {
                reportAry[i] = string.Format(this.Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }
            return reportAry;
        }

        public override string GetBatchSourceDisplayName(string inventoryBatchSources)
        {
            // The comparison is exact and case-sensitive, so "transferentry" or null falls through
            // to an empty string.
            if (inventoryBatchSources == InventoryBatchSources.TransactionEntry.ToString()) return "Transaction Entry";
            if (inventoryBatchSources == InventoryBatchSources.TransferEntry.ToString()) return "Transfer Entry";
            if (inventoryBatchSources == InventoryBatchSources.AssemblyEntry.ToString()) return "Assembly Entry";
            return string.Empty;
        }

        public override string GetBatchSourceTableName()
        {
            // Assembly entries map to ASMENT, without the IV_ prefix of the other two sources.
            if (this.BatchSource == InventoryBatchSources.TransactionEntry) return "IV_Trxent";
            if (this.BatchSource == InventoryBatchSources.TransferEntry) return "IV_Trans";
            if (this.BatchSource == InventoryBatchSources.AssemblyEntry) return "ASMENT";
            return string.Empty;
        }

        public override string[] GetBacthSources()
        {
            // Names come in declaration order and become the rows that BuildBatchSourceTable pairs
            // with display names.
            return Enum.GetNames(typeof(InventoryBatchSources));
        }

        public override PostingSetupBase GetByBatchSource(string source)
        {
            // Doubling single quotes keeps a name such as a'b inside one literal; null is queried
            // as an empty string.
            lanleRa.SmartPost2016.InventoryPosting ip = EntityBase.GetFirstByQuery<InventoryPosting>(string.Format("from InventoryPosting where BatchSource = '{0}'", (source ?? string.Empty).Replace("'", "''")));

            if (ip == null)
            {
                // With nothing stored, a new unsaved setup is built. Enum.Parse is case-sensitive,
                // accepts numeric strings such as "2" (AssemblyEntry), and throws on null or
                // unknown names.
                ip = new InventoryPosting { BatchSource = (InventoryBatchSources)Enum.Parse(typeof(InventoryBatchSources), source) };
            }

            return ip;
        }

        public override bool AllowAa()
        {
            // Transaction and transfer entries allow the Aa report, while assembly entries do not.
            if (this._batchSource == InventoryBatchSources.TransactionEntry || this._batchSource == InventoryBatchSources.TransferEntry) return true;
            return false;
        }

        public override bool AllowAaGl()
        {
            // Every inventory setup allows the Aa GL report, whatever its source.
            return true;
        }

        public override string GetAaReportName()
        {
            string rpt = string.Empty;
            // AssemblyEntry gets no name here and so returns an empty string, as does an undefined
            // BatchSource.
            if (this._batchSource == InventoryBatchSources.TransactionEntry) rpt = "IVTransactionEntry";
            if (this._batchSource == InventoryBatchSources.TransferEntry) rpt = "IVTransferEntry";
            if (!string.IsNullOrEmpty(rpt)) return rpt + ".htm";
            return string.Empty;
        }

    }
}
