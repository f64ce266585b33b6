/*
 * Describes how inventory batches are posted for three batch sources held in one enum field. For
 * each source it gives the reports produced and their file names for a batch number, the source's
 * table and display names, and whether Aa reports apply. SetupReports builds the Reports list from
 * BatchSource, and GetReports later formats that list for one batch number. So BatchSource must be
 * set before SetupReports runs, and SetupReports must run before GetReports. GetByBatchSource
 * loads a stored setup for a source name or builds a new one, and the base class's static
 * GetByBatchSource fills its reports when the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Reflection;

namespace lanleRa.SmartPost2016
{
    [DataContract]
    [PostingSetup("Inventory Batches", true)]
    public class InventoryPosting : PostingSetupBase
    {
        #region Declarations
        public virtual Guid Id { get; set; }
        /// <summary>
        /// Backing field read by every source-dependent member. A new object holds the enum's zero
        /// value, TransactionEntry, because HandleDerivedSetup here does not set it.
        /// </summary>
        private InventoryBatchSources _batchSource;
        #endregion

        #region Constructors
        public InventoryPosting() { }

        #endregion

        #region Enumerations
        /// <summary>
        /// Member names are the strings GetByBatchSource puts in its query and parses, and the ones
        /// GetBatchSourceDisplayName compares against, so renaming a member changes what they
        /// match.
        /// </summary>
        public enum InventoryBatchSources
        {
            TransactionEntry,
            TransferEntry,
            AssemblyEntry
        }
        #endregion

        #region Properties
        public virtual InventoryBatchSources BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }
        /// <summary>
        /// Same labels as GetBatchSourceDisplayName, but read from the field instead of a name. A
        /// value cast from an integer outside the enum falls through to the empty string.
        /// </summary>
        public string DisplayName
        {
            get
            {
                switch (_batchSource)
                {
                    case InventoryBatchSources.TransactionEntry:
                        return "Transaction Entry";
                    case InventoryBatchSources.TransferEntry:
                        return "Transfer Entry";
                    case InventoryBatchSources.AssemblyEntry:
                        return "Assembly Entry";
                    default:
                        return String.Empty;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds nothing to the base reset, so BatchSource keeps whatever value it already had.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            base.HandleDerivedSetup();
        }
        /// <summary>
        /// Each call replaces Reports with a new list for the current source, and a BatchSource
        /// outside the three members leaves an empty list. Every ReportValue is REPORT_VALUE plus
        /// the report name and ".htm", so it still holds the placeholders that GetReports fills.
        /// </summary>
        public override void SetupReports()
        {
            IList<Report> reports = new List<Report>();

            // Three reports with Sequence 1 to 3.
            if (BatchSource == InventoryBatchSources.TransactionEntry)
            {
                string reportName = "Inventory Posting Journal";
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

                reportName = "Cost Variance Journal";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 3,
                    PostingSetupBase = this
                };
                reports.Add(report);

            }
            // Same three-report layout as TransactionEntry, with a transfer journal first.
            if (BatchSource == InventoryBatchSources.TransferEntry)
            {
                string reportName = "Transfer Posting Journal";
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

                reportName = "Cost Variance Journal";
                report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 3,
                    PostingSetupBase = this
                };
                reports.Add(report);
            }
            // Sequence runs 2 to 4 here. GetReports ignores Sequence and orders its output by list
            // position, so the assembly journal still becomes the first entry.
            if (BatchSource == InventoryBatchSources.AssemblyEntry)
            {
                string reportName = "Assembly posting journal";
                Report report = new Report
                {
                    ReportName = reportName,
                    ReportValue = REPORT_VALUE + reportName + ".htm",
                    Sequence = 2,
                    PostingSetupBase = this
                };
                reports.Add(report);

                reportName = "Assembly Distribution Detail";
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
            }


            // Assigned only after the list is complete, so Reports never holds a half-built list.
            Reports = reports;
        }
        /// <summary>
        /// Fills one of the 20 entries from each report in Reports, by position, with batchNumber
        /// in the batch number slot {1} and the other slots empty.
        /// </summary>
        public override string[] GetReports(string batchNumber)
        {
            // The array always has 20 entries, and slots past Reports.Count stay null. More than
            // 20 reports would throw IndexOutOfRangeException. Reports must be non-null, which
            // HandleDerivedSetup or SetupReports ensures.
            var reports = new string[20];

            for (int i = 0; i < Reports.Count; i++)
            {
                // Example: batch "B100" with "Cost Variance Journal" gives the REPORT_VALUE prefix
                // up to its colon, then "B100 -  - Cost Variance Journal.htm". {0} and {2} get
                // empty strings, and the fourth argument has no placeholder and is ignored.
                reports[i] = string.Format(Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
            }

            return reports;
        }
        /// <summary>
        /// Compares by exact, case-sensitive string equality against the enum member names, so
        /// "transactionentry" or null returns the empty string. BuildBatchSourceTable calls it once
        /// per name from GetBacthSources.
        /// </summary>
        public override string GetBatchSourceDisplayName(string inventoryBatchSources)
        {
            if (inventoryBatchSources == InventoryBatchSources.TransactionEntry.ToString())
            {
                return "Transaction Entry";
            }
            if (inventoryBatchSources == InventoryBatchSources.TransferEntry.ToString())
            {
                return "Transfer Entry";
            }
            if (inventoryBatchSources == InventoryBatchSources.AssemblyEntry.ToString())
            {
                return "Assembly Entry";
            }
            return string.Empty;
        }
        /// <summary>
        /// Maps the current BatchSource to a fixed table name; any value outside the enum returns
        /// the empty string.
        /// </summary>
        public override string GetBatchSourceTableName()
        {
            if (BatchSource == InventoryBatchSources.TransactionEntry)
            {
                return "IV_Trxent";
            }
            if (BatchSource == InventoryBatchSources.TransferEntry)
            {
                return "IV_Trans";
            }
            if (BatchSource == InventoryBatchSources.AssemblyEntry)
            {
                return "ASMENT";
            }
            return string.Empty;
        }
        /// <summary>
        /// Names come back in value order (TransactionEntry, TransferEntry, AssemblyEntry), which
        /// sets the row order of BuildBatchSourceTable.
        /// </summary>
        public override string[] GetBacthSources()
        {
            return Enum.GetNames(typeof(InventoryBatchSources));
        }
        /// <summary>
        /// EscapeQueryValue doubles single quotes before the source goes into the query text. When
        /// the query yields null, a new instance is built with only BatchSource set. Enum.Parse is
        /// case-sensitive here: it throws ArgumentException for an unknown name and
        /// ArgumentNullException for null, and it parses a numeric string such as "1" to
        /// TransferEntry.
        /// </summary>
        public override PostingSetupBase GetByBatchSource(string source)
        {
            InventoryPosting inventoryPosting = GetFirstByQuery<InventoryPosting>(string.Format("from InventoryPosting where BatchSource = '{0}'", EscapeQueryValue(source)));

            if (inventoryPosting == null)
            {
                inventoryPosting = new InventoryPosting
                {
                    BatchSource = (InventoryBatchSources)Enum.Parse(typeof(InventoryBatchSources), source)
                };
            }

            return inventoryPosting;
        }
        /// <summary>
        /// True for TransactionEntry and TransferEntry only. AssemblyEntry, the one source that
        /// returns false, also gets no name from GetAaReportName.
        /// </summary>
        public override bool AllowAa()
        {
            if (_batchSource == InventoryBatchSources.TransactionEntry || _batchSource == InventoryBatchSources.TransferEntry)
            {
                return true;
            }
            return false;
        }
        public override bool AllowAaGl()
        {
            return true;
        }
        /// <summary>
        /// The ifs are separate, but the sources are distinct, so at most one matches;
        /// TransferEntry, for example, gives "IVTransferEntry.htm". AssemblyEntry gets the empty
        /// string rather than ".htm" alone because of the IsNullOrEmpty check.
        /// </summary>
        public override string GetAaReportName()
        {
            string reportName = string.Empty;

            if (_batchSource == InventoryBatchSources.TransactionEntry)
            {
                reportName = "IVTransactionEntry";
            }
            if (_batchSource == InventoryBatchSources.TransferEntry)
            {
                reportName = "IVTransferEntry";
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
