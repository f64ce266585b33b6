/*
 * Progress event arguments holding four message strings, the related Batch and a Step flag, all
 * set only through the constructor.
 */
using System;

namespace lanleRa.SmartPost2016
{
    public class RunProgressEventArgs : EventArgs
    {
        public string Message1;
        public string Message2;
        public string Message3;
        public string Message4;
        public Batch Batch;
        public bool Step;

        /// <summary>
        /// Each argument is copied unchanged into the public field of the same name.
        /// </summary>
        public RunProgressEventArgs(string message1, string message2, string message3, string message4, Batch batch, bool step)
        {
            Message1 = message1;
            Message2 = message2;
            Message3 = message3;
            Message4 = message4;
            Step = step;
            Batch = batch;
        }
    }
}
