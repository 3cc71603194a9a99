namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class for return to indicate a boolean and a message, i.e. shows valid/invalid and a reason for the notification.
    /// </summary>
    public class RetValBoolString
    {
        /// <summary>
        /// Gets or sets a value indicating whether the evaluation was a success.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets the message to display to the user.
        /// </summary>
        public string Message { get; set; }
    }
}
