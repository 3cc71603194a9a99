using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Intrument reply.
    /// </summary>
    public class InstrumentQueryReply : IInstruementQueryReply
    {
        /// <summary>
        /// Gets or sets data.
        /// </summary>
        public double Data { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether query is successful.
        /// </summary>
        public bool? Success { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether data is hold by reply.
        /// </summary>
        public bool IsDataSet { get; set; }

        /// <summary>
        /// Gets or sets messages.
        /// </summary>
        public IEnumerable<string> Messages { get; set; }
    }
}
