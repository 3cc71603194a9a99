/*
 * Reports the progress or result of an asynchronous instrument procedure for one serial number.
 * The short constructor wraps a single status code into a one-item list. The full constructor
 * stores the given codes, messages and report data as they are. IsErrorsOrWarnings then checks
 * whatever codes were stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    public class InstrumentProcedureEventArgs : EventArgs
    {

        public InstrumentProcedureEventArgs(string serial, InstrumentAsyncProcedures procedure,
            InstrumentProcedureStatus status, bool isError = false, int completionStatusCode = 0, IEnumerable<String> messages = null)
        {
            SerialNumber = serial;
            Procedure = procedure;
            Status = status;
            IsError = isError;
            // A single code still becomes a list: the default 0 makes IsErrorsOrWarnings false,
            // while 5 makes it true.
            CompletionStatusCodes = new List<int>() { completionStatusCode };
            Messages = messages;
        }

        public InstrumentProcedureEventArgs(string serial, InstrumentAsyncProcedures procedure,
            InstrumentProcedureStatus status, bool isError, IEnumerable<int> completionStatusCodes, 
            IEnumerable<String>messages, IList<ReportData> reportDatas )
        {
            SerialNumber = serial;
            Procedure = procedure;
            Status = status;
            IsError = isError;
            CompletionStatusCodes = completionStatusCodes;
            Messages = messages;
            ReportDatas = reportDatas;
        }

        public string SerialNumber { get; set; }
        public InstrumentAsyncProcedures Procedure { get; set; }
        public InstrumentProcedureStatus Status { get; set; }
        public Boolean IsError { get; set; }
        /// <summary>
        /// Does not depend on IsError. It is true when any stored code is non-zero and false for
        /// null or empty codes; for example, {0, 0, 3} gives true.
        /// </summary>
        public bool IsErrorsOrWarnings
        {
            get
            {
                if (CompletionStatusCodes != null)
                {
                    if (CompletionStatusCodes.Any(s => s != 0))
                        return true;
                }
                return false;
            }
        }
        public IEnumerable<int> CompletionStatusCodes { get; set; }
        public IEnumerable<String> Messages { get; set; }
        public IList<ReportData> ReportDatas { get; set; }
    }
}
