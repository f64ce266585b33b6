/*
 * Holds what every posting setup shares (a series, a report list and two AA flags) and fixes the
 * operations each series-specific subclass must supply for its batch sources. Static helpers
 * create a setup from a type name. They also turn any setup plus a source name into the stored or
 * new setup of the same class, filling its reports when the list is empty. BuildBatchSourceTable
 * and GetSetupUI build UI pieces from the subclass's answers: a table of sources and a form found
 * by naming convention.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Dexterity.Applications;
using Microsoft.Dexterity.Bridge;

namespace lanleRa.SmartPost2016
{
    public abstract class PostingSetupBase : EntityBase
    {
        /// <summary>
        /// Format template: GetReports passes empty strings to {0} and {2} and the batch number to
        /// {1}; subclasses append a report name and .htm.
        /// </summary>
        public const string REPORT_VALUE = "TTFFT  12:{0}{1} - {2} - ";

        public virtual Guid Id { get; set; }

        public enum Series { Financial, Sales, Purchasing, Inventory };

        private Series _batchSeries;

        public Series BatchSeries
        {
            get { return _batchSeries; }
            set { _batchSeries = value; }
        }
        
        private string _name;

        /// <summary>
        /// Filled by SetupReports and read by index in GetReports, whose result array has 20 slots.
        /// </summary>
        private IList<Report> _reports;

        private bool _includeAa;

        public bool IncludeAaReport
        {
            get { return _includeAa; }
            set { _includeAa = value; }
        }

        private bool _includeAaGl;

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

        /// <summary>
        /// Resets the shared state (series, name, reports, AA flags) to defaults when the entity is
        /// constructed. Subclasses set only their own fields and then call this method, which
        /// touches none of them.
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
        /// Finds the form by runtime type name, so InventoryPosting maps to
        /// lanleRa.SmartPost2016.Forms.FormInventoryPosting. It then calls that form's public
        /// constructor taking exactly this type, passing this setup. If the class or the
        /// constructor is absent, the lookup yields null and the call throws.
        /// </summary>
        public virtual Form GetSetupUI(Assembly uiAssembly)
        {
            //We assume the form class name is Form + type name
            Type type = uiAssembly.GetType("lanleRa.SmartPost2016.Forms.Form" + this.GetType().Name);
            Type[] types = new Type[] { this.GetType() };
            object[] objs = new object[] { this };

            ConstructorInfo constructor = type.GetConstructor(types);
            return constructor.Invoke(objs) as Form;
        }


        #region static methods

        /// <summary>
        /// Type.GetType needs an assembly-qualified name unless the type is in the calling assembly
        /// or mscorlib, and returns null when the type is not found. The type also needs a public
        /// parameterless constructor; an instance of an unrelated class comes back as null through
        /// the as cast.
        /// </summary>
        public static PostingSetupBase CreatePostingSetup(string type)
        {
            Type t = Type.GetType(type);

            if (t == null)
            {
                return null;
            }

            Type[] args = new Type[] { };
            Object[] argsVal = new Object[] { };

            ConstructorInfo ci = t.GetConstructor(args);
            return ci.Invoke(argsVal) as PostingSetupBase;

        }

        /// <summary>
        /// The argument serves only for its runtime type: a new instance of that class runs the
        /// instance lookup for the source, and setups of any other class come back unchanged.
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
            // Reports are built only when the list is empty, so a loaded setup keeps the reports
            // it already has.
            if (postingBase.Reports.Count == 0)
            {
                postingBase.SetupReports();
            }
            return postingBase;
        }

        /// <summary>
        /// One row per source name with its label; for inventory this includes TransferEntry with
        /// Transfer Entry.
        /// </summary>
        public DataTable BuildBatchSourceTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("BatchSource");
            table.Columns.Add("DisplayName");
            string[] batchSources = GetBacthSources();
            foreach (string batchSource in batchSources)
            {
                table.Rows.Add(new object[] { batchSource, GetBatchSourceDisplayName(batchSource) });
            }

            return table;
        }
        #endregion
   




    }
}
