/*
 * Logging contract; Write defaults every argument except the level.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
    public interface ILog
    {
        void Write(LogLevel level, String toLog = "", Exception ex = null, String logName = "");
        string GetLogPath();
    }
}
