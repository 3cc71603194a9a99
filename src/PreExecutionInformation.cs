namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class for communicating pre execution information
    /// </summary>
    public class PreExecutionInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreExecutionInformation" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public PreExecutionInformation(PreExecutionInformationType type)
        {
            // Type is fixed at construction; Message can be set later and may stay null.
            this.Type = type;
        }

        /// <summary>
        /// Gets the type of the information.
        /// </summary>
        /// <value>The type of the information.</value>
        public PreExecutionInformationType Type { get; private set; }

        /// <summary>
        /// Gets or sets tha actual information message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
