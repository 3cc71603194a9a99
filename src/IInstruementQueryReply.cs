using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The reply object we get from the query
    /// </summary>
    public interface IInstruementQueryReply
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        double Data { get; set; }

        /// <summary>
        /// Gets the success flag.
        /// </summary>
        /// <value>
        ///   A nullable boolean
        /// </value>
        bool? Success { get; set; }

        /// <summary>
        /// Gets the messages.
        /// </summary>
        /// <remarks>Result error message from instrument</remarks>
        /// <value>
        /// The messages.
        /// </value>
        IEnumerable<string> Messages { get; set; }
    }
}
