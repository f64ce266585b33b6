/*
 * Holds one posting batch's name (exposed as Id), source, company, posting routine, lifecycle
 * status, lock flag and start time behind plain read-write properties. Its two EntityBase
 * overrides reset these fields to empty defaults and report whether the identifying fields and a
 * routine are all set.
 */
using System;
using Microsoft.Dexterity.Applications;
using Microsoft.Dexterity.Applications.DynamicsDictionary;

namespace lanleRa.SmartPost2016
{
    public class Batch : EntityBase
    {
        private String _batchName;
        private String _batchSource;
        private String _company;
        private PostingRoutine _routine;
        private BatchStatus _status;
        private bool _locked;
        private DateTime _startTime;

        /// <summary>
        /// NewBatch is the first member, so it is also the default value of an unset BatchStatus
        /// field.
        /// </summary>
        public enum BatchStatus {NewBatch, MarkedToPost, Posting, Posted, Email, Complete };

        public string Id
        {
            get { return _batchName; }
            set { _batchName = value; }
        }
        
        public String BatchSource
        {
            get { return _batchSource; }
            set { _batchSource = value; }
        }
        
        public String Company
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

        /// <summary>
        /// Until HandleDerivedSetup runs, the string fields stay null.
        /// </summary>
        public Batch()
        {           
        }

        public override void HandleDerivedSetup()
        {
            _batchName = String.Empty;
            _batchSource = String.Empty;
            _company = String.Empty;
            _status = BatchStatus.NewBatch;
            _locked = false;
            // This equals DateTime.MinValue, standing for "not started".
            _startTime = new DateTime();
        }

        /// <summary>
        /// Returns true only when name, source and company are non-empty (whitespace passes) and a
        /// routine is assigned; status, lock and start time are not checked.
        /// </summary>
        public override bool CheckRequired()
        {
            if (!String.IsNullOrEmpty(_batchName) && !String.IsNullOrEmpty(_batchSource) 
                && !String.IsNullOrEmpty(_company)&&_routine!=null)
                return true;

            return false;
        }
    }
}
