/*
 * Event arguments for the start of a run: three messages, an UpdateBars flag, a Min/Max range and
 * a DataTable, all set by the constructor.
 */
using System;
using System.Data;

namespace lanleRa.SmartPost2016
{
    public class StartRunEventArgs : EventArgs
    {
        public string Message1;
        public string Message2;
        public bool UpdateBars;
        public int Max;
        public int Min;
        public DataTable Dt;
        public string Message3;

        /// <summary>
        /// Max comes before min in the parameters, so callers pass the upper bound first.
        /// </summary>
        public StartRunEventArgs(string message1, string message2, string message3, bool updateBars, int max, int min, DataTable dt)
        {
            Max = max;
            Min = min;
            Message1 = message1;
            Message2 = message2;
            Message3 = message3;
            UpdateBars = updateBars;
            Dt = dt;
        }
    }
}
