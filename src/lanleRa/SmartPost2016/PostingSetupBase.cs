using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Base class for storing setup specific to a Posting job.
    /// </summary>
    public abstract class PostingSetupBase : EntityBase
    {
        /// <summary>
        /// Report file name format.
        /// </summary>
        public const string REPORT_VALUE = @"TTFFT  12:{0}{1} - {2} - ";

        public enum Series
        {
            Financial,
            Sales,
            Purchasing,
            Inventory
        }

        private PostingSetupBase.Series _batchSeries;
        private string _name;
        private IList<Report> _reports;
        private bool _includeAa;
        private bool _includeAaGl;
        private Guid _id;

        public virtual Guid Id
        {
            get => _id;
            set => _id = value;
        }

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
        /// Batch series that is being setup.
        /// </summary>
        public PostingSetupBase.Series BatchSeries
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

        /// <summary>
        /// Reports of this posting setup.
        /// </summary>
        public IList<Report> Reports
        {
            get { return _reports; }
            set { _reports = value; }
        }

        /// <summary>
        /// HandleDerivedSetup needs to be implemented by all Service Plugins as a way to incorporate
        /// their custom properties into the framework's setup configuration.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            _batchSeries = PostingSetupBase.Series.Financial;
            _name = string.Empty;
            _reports = new List<Report>();
            _includeAa = false;
            _includeAaGl = false;
        }

        public override bool CheckRequired()
        {
            return true;
        }

        /// <summary>
        /// Returns the Setup dialog for this setup.
        /// </summary>
        /// <param name="uiAssembly">Into which assembly to search for the Setup UI.</param>
        /// <returns>Setup dialog for this setup.</returns>
        public virtual System.Windows.Forms.Form GetSetupUI(Assembly uiAssembly)
        {
            // The form type is found by naming convention: a setup class FinancialPosting needs a
            // form class "lanleRa.SmartPost2016.Forms.FormFinancialPosting" in uiAssembly, whose
            // constructor takes that setup type.
            Type t = uiAssembly.GetType("lanleRa.SmartPost2016.Forms.Form" + this.GetType().Name);
            ConstructorInfo ci = t.GetConstructor(new Type[] { this.GetType() });

            // The form receives this setup instance itself, so edits made in the dialog land on
            // this object.
            object uiObj = ci.Invoke(new Object[] { this });
            return uiObj as System.Windows.Forms.Form;
        }

        public static PostingSetupBase CreatePostingSetup(string type)
        {
            // Type.GetType needs a name it can resolve from here; a name it cannot resolve returns
            // null instead of throwing.
            Type t = Type.GetType(type);
            if (t == null)
            {
                return null;
            }
            else
            {
                // The type must have a public parameterless constructor, and the result is null if
                // the type is not a PostingSetupBase.
                ConstructorInfo ci = t.GetConstructor(new Type[] { });

                object postingObj = ci.Invoke(new object[] { });
                return postingObj as PostingSetupBase;
            }
        }

        /// <summary>
        /// The argument only selects which subclass to load; the instance that is returned replaces
        /// it and comes from storage or is a new default.
        /// </summary>
        public static PostingSetupBase GetByBatchSource(PostingSetupBase postingBase, string source)
        {
            if (postingBase is SalesPosting) postingBase = new SalesPosting().GetByBatchSource(source);
            if (postingBase is InventoryPosting) postingBase = new InventoryPosting().GetByBatchSource(source);
            if (postingBase is FinancialPosting) postingBase = new FinancialPosting().GetByBatchSource(source);
            if (postingBase is PurchasePosting) postingBase = new PurchasePosting().GetByBatchSource(source);

            // A new default, or a stored setup with no reports, gets the built-in report list for
            // its batch source.
            if (postingBase.Reports.Count == 0) postingBase.SetupReports();
            return postingBase;

        }

        /// <summary>
        /// Builds a two-column table of raw enum names and their display names, one row per batch
        /// source, for binding to a list.
        /// </summary>
        public DataTable BuildBatchSourceTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("BatchSource");
            dt.Columns.Add("DisplayName");

            string[] enumList = GetBacthSources();
            foreach (string batchSource in enumList)
            {
                dt.Rows.Add(new object[] { batchSource, GetBatchSourceDisplayName(batchSource) });
            }

            return dt;
        }
    }
}
