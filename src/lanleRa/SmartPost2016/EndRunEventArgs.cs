/*
 * Event arguments that carry one message string, set by the constructor.
 */
using System;

namespace lanleRa.SmartPost2016
{
    public class EndRunEventArgs : EventArgs
    {
        public string _message;

        public EndRunEventArgs(string message)
        {
            _message = message;
        }
    }
}
