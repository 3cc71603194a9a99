using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Polls for connected instruments.
    /// </summary>
    public interface IInstrumentPoller : IDisposable
    {
        /// <summary>
        /// Occurs when a new instrument has been found.
        /// </summary>
        event EventHandler<InstrumentInfoEventArgs> NewInstrument;

        /// <summary>
        /// Occurs when an instrument has been lost.
        /// </summary>
        event EventHandler<InstrumentInfoEventArgs> LostInstrument;

        /// <summary>
        /// Gets the found instruments.
        /// </summary>
        IEnumerable<InstrumentInfo> FoundInstruments { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        bool Disposed { get; }

        /// <summary>
        /// Sets the supported instruments.
        /// </summary>
        /// <param name="instruments">The supported instruments by product id.</param>
        void SetSupportedInstruments(Dictionary<short, string> instruments);

        /// <summary>
        /// Starts polling.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops polling.
        /// </summary>
        void Stop();

        /// <summary>
        /// Ignores the given instrument for the given time.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        /// <param name="waitTimeInMs">The time to ignore in milliseconds.</param>
        void TemporaryIgnore(string serial, int waitTimeInMs);

        /// <summary>
        /// Polls immediately.
        /// </summary>
        void PollNow();
    }
}
