namespace lanleRa.SmartPost2016.TaskScheduler
{
    using System;
    using System.Collections; // For ICollection
    using System.Globalization; // For CultureInfo
    using System.Diagnostics; // For Debug
    using System.Text; // For StringBuilder
    using System.Runtime.InteropServices; // For Guid
    using System.Runtime.InteropServices.ComTypes;
    using System.Security; // For SecureString

    /// <summary>The Scheduler that provides access to the Task Scheduler service.</summary>
    public class Scheduler
    {
        /// <summary>
        /// Created by each constructor; Scheduler only forwards to it.
        /// </summary>
        private readonly TaskList tasks = null;
        public Scheduler()
        {
            tasks = new TaskList();
        }
        public Scheduler(string computer)
        {
            tasks = new TaskList();
            TargetComputer = computer;
        }

        /// <summary>Gets or sets the name of the computer on which to schedule and administer tasks.
        ///</summary>
        public string TargetComputer
        {
            get { return tasks.TargetComputer; }
            // TargetComputer is held by the task list, so setting it here changes which computer
            // Tasks works against.
            set { tasks.TargetComputer = value; }
        }
        /// <summary>Gets the tasks currently scheduled on the target computer.</summary>
        public TaskList Tasks { get { return tasks; } }
    }

    /// <summary>
    /// Skips the runtime stack walk for unmanaged-code permission on calls from this class.
    /// </summary>
    [SuppressUnmanagedCodeSecurity()]
    internal class CoTaskMem
    {
        /// <summary>Converts an unmanaged Unicode string to a managed string and frees the unmanaged memory.</summary>
        /// <param name="lpwstr">IntPtr handle to the unmanaged memory to read and free.</param>
        public static string LPWStrToString(IntPtr lpwstr)
        {
            // The string has to be copied before the memory is freed, and the caller must not use
            // or free the pointer afterward.
            string str = Marshal.PtrToStringUni(lpwstr);
            Marshal.FreeCoTaskMem(lpwstr);
            return str;
        }
    }
}
