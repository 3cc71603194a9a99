using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Holds report table data.
    /// </summary>
    public class TableData : ReportDataBase
    {
        /// <summary>
        /// Initializes a new instance of the TableData class.
        /// </summary>
        public TableData()
        {
            // Values starts as an empty list, so a row with no cells is an empty list rather than
            // null.
            Values = new List<string>();
        }

        /// <summary>
        /// Gets or sets an ID that relates this table row with error logs.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the string value of Id. This is to support Pharma's
        /// Step ID which is a GUID that will not be persisted.
        /// </summary>
        public string IdString { get; set; }

        /// <summary>
        /// Gets or sets table values.
        /// </summary>
        public List<string> Values { get; set; }
    }
}
