/*
 * Holds one batch's name, source, company, posting routine, status, lock flag and start time as
 * plain get/set properties; HandleDerivedSetup puts defaults in place and CheckRequired reports
 * whether the required values are present.
 */
using System;

namespace lanleRa.SmartPost2016
{
    public class Batch : EntityBase
    {
        /// <summary>
        /// Values run 0 to 5 in declared order, and NewBatch (0) is also the field's default before
        /// any setup runs.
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

        private string _batchName;
        private string _batchSource;
        private string _company;
        private PostingRoutine _routine;
        private BatchStatus _status;
        private bool _locked;
        private DateTime _startTime;

        /// <summary>
        /// Id reads and writes _batchName, so an empty Id makes CheckRequired fail.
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

        public Batch() { }

        public override void HandleDerivedSetup()
        {
            _batchName = string.Empty;
            _batchSource = string.Empty;
            _company = string.Empty;
            _status = BatchStatus.NewBatch;
            _locked = false;
            // new DateTime() is 0001-01-01 00:00, not the 1900-01-01 that UpgradeColumns writes
            // for null StartTime rows.
            _startTime = new DateTime();
        }

        /// <summary>
        /// Returns false if any of the three strings is null or empty or no routine is set;
        /// HandleDerivedSetup leaves _routine unchanged, so a routine must be assigned separately.
        /// </summary>
        public override bool CheckRequired()
        {
            if ((string.IsNullOrEmpty(_batchName))
                || (string.IsNullOrEmpty(_batchSource))
                || (string.IsNullOrEmpty(_company))
                || (_routine == null))
            {
                return false;
            }

            return true;
        }
    }
}
