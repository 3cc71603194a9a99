using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Holds report section data.
    /// </summary>
    public class ReportSection
    {
        /// <summary>
        /// Initializes a new instance of the ReportSection class.
        /// </summary>
        public ReportSection()
        {
            // Every collection starts empty, never null, so a freshly built section can be filled
            // directly. ErrorLogDatas is keyed by the uint log Id and TableDatas by the int row
            // Id; adding a duplicate key through Add throws, while assigning through the indexer
            // replaces the earlier entry.
            Data = new Dictionary<string, string>();
            GraphDatas = new Dictionary<string, GraphData>();
            ErrorLogDatas = new Dictionary<uint, ErrorLogData>();
            TableHeaders = new List<string>();
            TableDatas = new Dictionary<int, TableData>();
        }

        /// <summary>
        /// Gets or sets report section header.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets report section sub header.
        /// </summary>
        public string SubHeader { get; set; }

        /// <summary>
        /// Gets or sets report data that has been stored as string/value pair.
        /// </summary>
        public IDictionary<string, string> Data { get; set; }

        /// <summary>
        /// Gets or sets section graph data.
        /// </summary>
        public IDictionary<string, GraphData> GraphDatas { get; set; }

        /// <summary>
        /// Gets or sets section error log data.
        /// </summary>
        public IDictionary<uint, ErrorLogData> ErrorLogDatas { get; set; }

        /// <summary>
        /// Gets or sets table header data.
        /// </summary>
        public List<string> TableHeaders { get; set; }

        /// <summary>
        /// Gets or sets the table data that belongs to this section.
        /// </summary>
        public IDictionary<int, TableData> TableDatas { get; set; }
    }
}
