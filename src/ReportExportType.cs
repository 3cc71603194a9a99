/*
 * Carries one report export's settings: type, result Guid, XML text and three nullable bool flags,
 * which default to null, not false.
 */
using System;


namespace Brimerel.MIP.Platform.Domain
{
    public class ReportExportType
    {
        public ExportReportType Type { get; set; }

        public Guid ResultGuid { get; set; }

        public bool? ExportList { get; set; }

        public bool? ExportTimes { get; set; }

        public bool? ExportRows { get; set; }

        public string XmlData { get; set; }
    }
}
