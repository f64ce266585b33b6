/*
 * A batch entity with a name (exposed as Id), source, company, posting routine, status, lock flag
 * and start time. HandleDerivedSetup fills in the defaults, and CheckRequired reports whether the
 * fields needed to process the batch are set. MailThread moves the status to Complete and saves
 * the batch once reports are mailed.
 */
using System;

namespace lanleRa.SmartPost2016
{
    public class Batch : EntityBase
    {
        #region ENUMERATIONS

        /// <summary>
        /// States run in declaration order from NewBatch to Complete; MailThread assigns Complete
        /// at the end of its run.
        /// </summary>
        public enum BatchStatus
        {            
            NewBatch,
            MarkedToPost,
            Posting,
            Posted,
            Email,
            Complete
        }

        #endregion


        #region FIELDS

        private string _batchName;
        private string _batchSource;
        private string _company;
        private PostingRoutine _routine;
        private BatchStatus _status;
        private bool _locked;
        private DateTime _startTime;

        #endregion


        #region PROPERTIES

        /// <summary>
        /// Id reads and writes the batch name; no separate key field exists.
        /// </summary>
        public string Id
        {
            get { return _batchName; } 
            set { _batchName = value; }
        }

        public string BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }

        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        public BatchStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public PostingRoutine PostingRoutine
        {
            get { return _routine; }
            set { _routine = value; }
        }

        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        #endregion


        #region CONTRUCTORS

        public Batch() : base() { }

        #endregion


        /// <summary>
        /// Resets the text fields to empty, status to NewBatch and unlocked; _routine is not
        /// touched, so it keeps whatever value it had.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            _batchName = string.Empty;
            _batchSource = string.Empty;
            _company = string.Empty;
            _status = BatchStatus.NewBatch;
            _locked = false;
            // A default DateTime is DateTime.MinValue, which here means no start time recorded.
            _startTime = new DateTime();
        }

        public override bool CheckRequired()
        {
            // Name, source and company must be non-empty and a routine must be set; status, lock
            // and start time are not checked.
            if (string.IsNullOrEmpty(_batchName) ||
                string.IsNullOrEmpty(_batchSource) ||
                string.IsNullOrEmpty(_company) ||
                _routine == null)
                return false;
            else
                return true;
        }
    }
}
