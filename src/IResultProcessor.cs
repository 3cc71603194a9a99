using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Result processor interface allowing to add and to stop handling measurement reults
    /// </summary>
    public interface IResultProcessor
    {
        /// <summary>
        /// Event raised when a result is handled
        /// </summary>
        event EventHandler<ResponseEventArgs> NewResponse;

        /// <summary>
        /// Gets the size of the queue
        /// </summary>
        Int32 QueueSize { get; }

        /// <summary>
        /// Adds a result to the queue to be processed
        /// </summary>
        /// <param name="response">The result to add in the queue</param>
        void AddResponse(String response);

        /// <summary>
        /// Stops the result processing
        /// </summary>
        void Stop();
    }
}
