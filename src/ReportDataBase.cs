namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Base class for report data.
    /// </summary>
    public class ReportDataBase
    {
        /// <summary>
        /// Gets or sets x axis title.
        /// </summary>
        public string XAxisTitle { get; set; }

        /// <summary>
        /// Gets or sets y axis title.
        /// </summary>
        public string YAxisTitle { get; set; }
    }
}
