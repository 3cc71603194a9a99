using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Runlog Information from Firmware
    /// </summary>
    public interface IRunLogData
    {
        /// <summary>
        /// The step identifier
        /// </summary>
        Guid StepId { get; set; }

        // Step index with in the Session
        Int32 StepIndex { get; set; }

        /// <summary>
        /// Gets or sets the severity of the alert
        /// </summary>
        Severity Severity { get; set; }

        /// <summary>
        /// Gets or sets the event type of the alert
        /// </summary>
        MessageType Type { get; set; }

        /// <summary>
        /// The time of the alert occurance
        /// </summary>
        DateTime Time { get; set; }

        /// <summary>
        /// Element indicating that the step is control step or not
        /// </summary>
        Boolean IsControlStep { get; set; }

        /// <summary>
        /// Gets or sets the event of the alert
        /// </summary>
        String Event { get; set; }

        /// <summary>
        /// Gets or sets a message
        /// </summary>
        String Message { get; set; }

        /// <summary>
        /// Gets or sets an alert message
        /// </summary>
        String AlertMessage { get; set; }

        /// <summary>
        /// Converts this instance to CSV string
        /// </summary>
        /// <returns>The CSV string</returns>
        String ToCsv();

        /// <summary>
        /// Initializes this instance from a given CSV string
        /// </summary>
        /// <param name="csv">The CSV string</param>
        /// <returns>true if the given data are valid; otherwise false.</returns>
        Boolean FromCsv(String csv);
    }
}
