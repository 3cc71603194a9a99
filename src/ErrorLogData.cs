using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Holds an error log that happened while performing experiment.
    /// </summary>
    public class ErrorLogData : ReportDataBase
    {
        /// <summary>
        /// Log id.
        /// </summary>
        public uint Id { get; set; }

        /// <summary>
        /// Date and time stamp when log originated.
        /// </summary>
        public DateTime ErrorDate { get; set; }

        /// <summary>
        /// Explanation of the log.
        /// </summary>
        public string Description { get; set; }
    }
}
