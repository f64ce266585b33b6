/*
 * Mutable result data for a send: error text, long error text, document text, and Success and
 * RunPostTasks flags.
 */
using System;

namespace lanleRa.SmartPost2016
{
    public class SendEventArgs : EventArgs
    {
        public string Error;
        public string LongError;
        public string Document;
        public bool Success;
        public bool RunPostTasks;

        /// <summary>
        /// The strings start empty rather than null, and both flags default to false.
        /// </summary>
        public SendEventArgs()
        {
            Error = string.Empty;
            LongError = string.Empty;
            Document = string.Empty;
        }
    }
}
