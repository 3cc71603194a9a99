/*
 * Bundles one log write: the target log name, level, message text and an optional exception.
 */
using System;
#pragma warning disable 1591

namespace Brimerel.MIP.Platform.Domain
{
    public class LogInfo
    {
        public String LogName { get; set; }
        public LogLevel LogLevel { get; set; }
        public String Message { get; set; }
        public Exception Exception { get; set; }
    }
}
