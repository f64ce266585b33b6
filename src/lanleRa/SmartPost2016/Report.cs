using System;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// One report that GP prints when a batch of its posting setup is posted. ReportValue is the
    /// report destination: a format string whose {0} is the path, {1} the batch number, {2} the
    /// run number and {3} the intercompany id.
    /// </summary>
    public class Report : EntityBase
    {
        private Guid _id;
        private string _reportName;
        private string _reportValue;
        private int _sequence;
        private bool _enabled;
        private PostingSetupBase _postingSetupBase;

        #region PROPERTIES

        public virtual Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual string ReportName
        {
            get { return _reportName; }
            set { _reportName = value; }
        }

        public virtual string ReportValue
        {
            get { return _reportValue; }
            set { _reportValue = value; }
        }

        /// <summary>
        /// Print order within the setup, 1 to 10.
        /// </summary>
        public virtual int Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        /// <summary>
        /// Only enabled reports are printed, mailed and cleaned up. New reports start disabled.
        /// </summary>
        public virtual bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public virtual PostingSetupBase PostingSetupBase
        {
            get { return _postingSetupBase; }
            set { _postingSetupBase = value; }
        }

        #endregion

        public override void HandleDerivedSetup()
        {
            _reportName = string.Empty;
            _reportValue = string.Empty;
            _sequence = 0;
            _enabled = false;
        }

        public override bool CheckRequired()
        {
            return _reportValue != string.Empty && _postingSetupBase != null;
        }
    }
}
