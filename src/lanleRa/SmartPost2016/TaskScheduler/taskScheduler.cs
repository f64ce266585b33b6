using System;
using System.Data.OracleClient;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;



namespace lanleRa.SmartPost2016.TaskScheduler
{
    #region - Scheduler Object -

    /// <summary>
    /// Returns a list of tasks associated with the currently running operating system.
    /// </summary>
    public class Scheduler
    {
        private readonly TaskList tasks = null;

        #region -  Constructors -

        /// <summary>
        /// Constructs a Scheduler object
        /// </summary>
        public Scheduler()
        {
            tasks = new TaskList();
        }

        /// <summary>
        /// Constructs a Scheduler object
        /// </summary>
        /// <param name="computer">Name of the computer</param>
        public Scheduler(String computer)
        {
            tasks = new TaskList();
            // The computer name is stored only on the task list. This class keeps no copy of its
            // own.
            TargetComputer = computer;
        }

        #endregion
        #region -  Properties  -

        /// <summary>
        /// Get and set the name of the computer running the TaskScheduler server.
        /// </summary>
        public String TargetComputer
        {
            // Both accessors pass straight through to the task list.
            get { return tasks.TargetComputer; }
            set { tasks.TargetComputer = value; }
        }

        /// <summary>
        /// A collection of Task objects
        /// </summary>
        public TaskList Tasks
        {
            get { return tasks; }
        }

        #endregion
    }
    #endregion

    #region - CoTaskMem -

    /// <summary>
    /// Converts a pointer to a LPWStr into a string and frees the memory
    /// </summary>
    internal class CoTaskMem
    {
        public static string LPWStrToString(IntPtr lpwstr)
        {
            string retVal = Marshal.PtrToStringUni(lpwstr);
            // The memory is freed after it is copied, so the pointer must come from the COM task
            // allocator and must not be used or freed again.
            Marshal.FreeCoTaskMem(lpwstr);
            return retVal;
        }
    }
    #endregion

}
