/*
 * Event arguments that carry one error message string, set by the constructor.
 */
using System;

namespace lanleRa.SmartPost2016
{
    public class RunErrorEventArgs : EventArgs
    {
        public string Message;

        public RunErrorEventArgs(string message)
        {
            Message = message;
        }
    }
}
