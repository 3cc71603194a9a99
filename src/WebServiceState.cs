namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Web service state.
    /// </summary>
    public class WebServiceState
    {
        /// <summary>
        /// Gets or sets the current PMS version.
        /// </summary>
        /// <value>
        /// The PMS.
        /// </value>
        public string PMS { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the instrument is locked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is locked; otherwise, <c>false</c>.
        /// </value>
        public bool IsLocked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the instrument is in error state
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is in error state; otherwise, <c>false</c>.
        /// </value>
        public bool IsInErrorState { get; set; }

        /// <summary>
        /// Gets or sets the silaState.
        /// </summary>
        /// <value>
        /// The sila state.
        /// </value>
        public SiLAState SiLAState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the instrument is locked from the MIP instance.
        /// </summary>
        public bool IsLockedToUs { get; set; }

    }
}
