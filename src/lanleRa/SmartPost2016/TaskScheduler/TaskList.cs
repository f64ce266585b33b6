using System;

namespace lanleRa.SmartPost2016.TaskScheduler
{
    /// <summary>
    /// The tasks of a Scheduler, kept for the computer that runs them.
    /// </summary>
    public class TaskList
    {
        /// <summary>
        /// Gets or sets the name of the computer on which to schedule and administer tasks.
        /// </summary>
        public String TargetComputer { get; set; }
    }
}
