/*
 * Holds a report's sections and its report type, adding both to what ReportDataBase carries.
 */
using System.Collections.Generic;


namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class ReportData
    /// </summary>
    public class ReportData : ReportDataBase
    {
        public ReportData()
        {
            // Starts as an empty list, so sections can be added without first creating one.
            this.Sections = new List<ReportSection>();
        }

        public IList<ReportSection> Sections { get; set; }

        public ReportType ReportType { get; set; }
    }
}
