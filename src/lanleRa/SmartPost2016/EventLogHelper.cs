/*
 * Writes messages to the Windows event log under the source "SmartPost", which is registered in a
 * log of the same name. Call Initialise first so the source exists; both methods swallow every
 * exception, so a missing permission or a failed write passes silently.
 */
using System;
using System.Diagnostics;

namespace lanleRa.SmartPost2016
{
   
    public static class EventLogHelper
    {
        const string _source = "SmartPost";
        const string _application = "SmartPost";

        public static void Initialise()
        {
            try
            {
                if (!EventLog.SourceExists(_source))
                {
                    EventLog.CreateEventSource(_source, _application);
                }
            }
            catch (Exception)
            {
            }
        }


        public static void Entry(string message, EventLogEntryType type)
        {
            try
            {
                using (EventLog eventLog = new EventLog())
                {
                    eventLog.Source = _source;
                    eventLog.WriteEntry(message, type);
                }
            }
            catch (Exception)
            {
            }
        }
    }

 
}
