/*
 * Shared base for the posting setups. It holds the batch series, the Aa report flags and the
 * Reports list, and declares the per-source members each subclass fills in. Static members create
 * a setup from a type name, and route a batch-source lookup to the matching subclass and fill its
 * reports. BuildBatchSourceTable lists a subclass's sources with their display names, and
 * GetSetupUI finds a form in a given assembly by a naming rule.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

namespace lanleRa.SmartPost2016
{
   public abstract class PostingSetupBase : EntityBase
   {

        #region Declarations
        public enum Series
        {
            Financial,
            Sales,
            Purchasing,
            Inventory
        }

        /// <summary>
        /// Format prefix for report file names. GetReports fills {0}, {1} and {2}, with the batch
        /// number in {1}, and subclasses append the report name and ".htm".
        /// </summary>
        public const string REPORT_VALUE = @"TTFFT  12:{0}{1} - {2} - ";
        private Series _batchSeries;
        private string _name;
        private IList<Report> _reports;
        private bool _includeAa;
        private bool _includeAaGl;
        public virtual Guid Id { get; set; }
        #endregion

        #region Properties
        public Series BatchSeries
        {
            get { return _batchSeries; }
            set { _batchSeries = value; }
        }
        public bool IncludeAaReport
        {
            get { return _includeAa; }
            set { _includeAa = value; }
        }
        public bool IncludeAaGlReport
        {
            get { return _includeAaGl; }
            set { _includeAaGl = value; }
        }
        public IList<Report> Reports
        {
            get { return _reports; }
            set { _reports = value; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Each subclass implements these from its own BatchSource field, so their results change
        /// when that field changes.
        /// </summary>
        public abstract void SetupReports();
        public abstract string[] GetReports(string batchNumber);
        public abstract string GetBatchSourceDisplayName(string batchSource);
        public abstract string GetBatchSourceTableName();
        public abstract string[] GetBacthSources();
        public abstract PostingSetupBase GetByBatchSource(string source);
        public abstract bool AllowAa();
        public abstract bool AllowAaGl();
        public abstract string GetAaReportName();
        /// <summary>
        /// Resets every field, including an empty Reports list. BatchSeries becomes Financial
        /// whatever the subclass.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            _batchSeries = Series.Financial;
            _name = string.Empty;
            _reports = new List<Report>();
            _includeAa = false;
            _includeAaGl = false;
        }
        public override bool CheckRequired()
        {
            return true;
        }
        public virtual Form GetSetupUI(Assembly uiAssembly)
        {
            // For InventoryPosting the type looked up is
            // lanleRa.SmartPost2016.Forms.FormInventoryPosting. The assembly must hold that type
            // with a public constructor taking exactly this runtime type; otherwise GetType or
            // GetConstructor returns null and the next call throws NullReferenceException.
            Type uiType = uiAssembly.GetType("lanleRa.SmartPost2016.Forms.Form" + GetType().Name);
            return uiType.GetConstructor(new Type[] { GetType() }).Invoke(new object[] { this }) as Form;
        }
        public static PostingSetupBase CreatePostingSetup(string type)
        {
            // An unknown name returns null. Without an assembly qualifier, Type.GetType searches
            // only the calling assembly and mscorlib.
            Type t = Type.GetType(type);

            if (t == null) { return null; }

            // The type needs a public parameterless constructor, as the three subclasses shown
            // here have. A type that is not a PostingSetupBase gives null.
            return t.GetConstructor(new Type[0]).Invoke(new object[0]) as PostingSetupBase;
        }
        /// <summary>
        /// Only the runtime type of postingBase is used: a fresh instance of that type does the
        /// lookup. A type matching none of the four checks is returned unchanged.
        /// </summary>
        public static PostingSetupBase GetByBatchSource(PostingSetupBase postingBase, string source)
        {

            if (postingBase is SalesPosting)
            {
                postingBase = new SalesPosting().GetByBatchSource(source);
            }

            if (postingBase is InventoryPosting)
            {
                postingBase = new InventoryPosting().GetByBatchSource(source);
            }

            if (postingBase is FinancialPosting)
            {
                postingBase = new FinancialPosting().GetByBatchSource(source);
            }

            if (postingBase is PurchasePosting)
            {
                postingBase = new PurchasePosting().GetByBatchSource(source);
            }

            // A stored or newly built setup may have no reports yet; filling them here lets
            // GetReports run on the result. Reports must be non-null at this point.
            if (postingBase.Reports.Count == 0)
            {
                postingBase.SetupReports();
            }

            return postingBase;
        }
        public DataTable BuildBatchSourceTable()
        {
            var dt = new DataTable();
            dt.Columns.Add("BatchSource");
            dt.Columns.Add("DisplayName");

            // One row per enum name, for example ("TransferEntry", "Transfer Entry") for
            // inventory.
            foreach (string batchSource in GetBacthSources())
            {
                dt.Rows.Add(batchSource, GetBatchSourceDisplayName(batchSource));
            }

            return dt;

        }
        protected static string EscapeQueryValue(string value)
        {
            // Doubles each single quote so the value stays inside a quoted query literal: a'b
            // becomes a''b, and null becomes the empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }
        #endregion
    }
}
