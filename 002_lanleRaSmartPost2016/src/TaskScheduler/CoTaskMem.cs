/*
 * Copies a UTF-16 string out of a COM task-memory pointer, then frees that pointer with
 * FreeCoTaskMem before returning the copy.
 */
using System;

namespace lanleRa.SmartPost2016.TaskScheduler
{
    internal class CoTaskMem
    {
        public static string LPWStrToString(IntPtr lpwstr)
        {
            string retVal = System.Runtime.InteropServices.Marshal.PtrToStringUni(lpwstr);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(lpwstr);
            return retVal;
        }
    }
}
