using System.Collections.Generic;
using System;
#pragma warning disable 1591

namespace Brimerel.MIP.Platform.Domain
{
    public class ResponseEventArgs : EventArgs
    {
        public IResponse Response { get; set; }
    }

    public class SentCommandEventArgs : EventArgs
    {
        public CommandType CommandType { get; set; }
    }

    public class StringCommandEventArgs : EventArgs
    {
        public string Command { get; set; }
    }

    /// <summary>
    /// Message raised from instrument communication, with optional startup check results and the
    /// raw response.
    /// </summary>
    public class CommunicationMessageEventArgs : EventArgs
    {
        public string SerialNumber { get; set; }
        public string Message { get; set; }
        public int Code { get; set; }
        public int InstrumentErrorCode { get; set; }
        public bool IsPopup { get; set; }
        public CommunicationMessageType Type { get; set; }
        public IList<StartupCheckItem> StartupChecks { get; set; }
        public IResponse Response { get; set; }
    }

    /// <summary>
    /// Event for informing UI about a situation when firmware update is needed in order to be able to communicate with the instrument at all.
    /// </summary>
    public class FirmwareUpdateRequiredEventArgs : EventArgs
    {
        public string SerialNumber { get; set; }
        /// <summary>
        /// PID from message header (WORD/Short type 2b)
        /// </summary>
        public short ProductId { get; set; }
        public string CurrentVersion { get; set; }
        /// <summary>
        /// Parsed current FW version
        /// </summary>
        public Version CurrentFwVersion { get; set; }
        /// <summary>
        /// Minimum required FW version so the instrument can be communicated by the system.
        /// </summary>
        public Version MinimumRequiredFwVersion { get; set; }
        /// <summary>
        /// Indicator of the version compatibility as per the result of the compartion with the expected versions.
        /// </summary>
        public InstrumentCompatibility CurrentCompatibility { get; set; }

        /// <summary>
        /// The list of update packages currently loaded in the system.
        /// </summary>
        public System.Collections.Generic.IEnumerable<UpdateInfo> AvailableUpdates { get; set; }
        
    }
}
