/*
 * Event arguments that carry one information message string, set by the constructor.
 */
using System;

namespace lanleRa.SmartPost2016
{
    public class RunInformationEventArgs : EventArgs
    {
        public string Message;

        public RunInformationEventArgs(string message)
        {
            Message = message;
        }
    }
}
