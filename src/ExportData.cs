namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Session export data that should be exported.
    /// </summary>
    public class ExportData
    {
        /// <summary>
        /// Gets or sets session data as a byte array.
        /// </summary>
        public byte[] SessionExportData { get; set; }

        /// <summary>
        /// Success indicator.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Return error message in cade of error.
        /// </summary>
        public string Message { get; set; }
    }
}
