using System;
using lanleRa.SmartPost2016.TaskScheduler;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// The schedule of a posting routine: its trigger, whether it is active and when it runs next.
    /// </summary>
    public class ScheduleMaster : EntityBase
    {
        private Guid _id;
        private Trigger _trigger;
        private DateTime _nextRunDateTime;
        private bool _active;

        #region PROPERTIES

        public virtual Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual Trigger Trigger
        {
            get { return _trigger; }
            set { _trigger = value; }
        }

        public virtual DateTime NextRunDateTime
        {
            get { return _nextRunDateTime; }
            set { _nextRunDateTime = value; }
        }

        public virtual bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        #endregion

        /// <summary>
        /// Moves NextRunDateTime on from the run just made to the trigger's next run. An immediate
        /// trigger has no next run, so it is left as it is.
        /// </summary>
        public virtual void SetNextRunDateTime()
        {
            if (_trigger == null || _trigger is ImmediateTrigger) return;
            _nextRunDateTime = new GetNextDateTime(_trigger, false).CalculateNextRunTime(_nextRunDateTime);
        }

        /// <summary>
        /// A new schedule is inactive with no trigger; 1900-01-01 stands for no next run.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            _trigger = null;
            _nextRunDateTime = new DateTime(1900, 1, 1);
            _active = false;
        }

        public override bool CheckRequired()
        {
            return _trigger != null;
        }
    }
}
