/*
 * Reports how an instrument command finished: error and warning flags plus a completion status
 * code, which default to false, false and 0.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
    public class InstrumentCmdEventArgs : EventArgs
    {
        public InstrumentCmdEventArgs(Boolean isError = false, bool isWarning = false, int completionStatusCode = 0)
        {
            IsError = isError;
            IsWarning = isWarning;
            CompletionStatusCode = completionStatusCode;
        }

        public Boolean IsError { get; set; }
        public Boolean IsWarning { get; set; }
        public int CompletionStatusCode { get; set; }
    }
}
