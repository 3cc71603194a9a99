using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Hold report graph data.
    /// </summary>
    public class GraphData : ReportDataBase
    {
        /// <summary>
        /// Initializes a new instance of the GraphData class.
        /// </summary>
        public GraphData()
        {
            // Both axis lists start empty rather than null, so consumers can add points without a
            // null check. Each X value is presumably paired with the Y value at the same index,
            // but nothing here enforces equal lengths.
            XValues = new List<double>();
            YValues = new List<double>();
        }

        /// <summary>
        /// Gets or sets X axis values.
        /// </summary>
        public IList<double> XValues { get; set; }

        /// <summary>
        /// Gets or sets Y axis values.
        /// </summary>
        public IList<double> YValues { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if X axis is logarithmic.
        /// </summary>
        public bool XLogaritmic { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if Y axis is logarithmic
        /// </summary>
        public bool YLogaritmic { get; set; }

        /// <summary>
        /// Gets or sets logarithm base for X axis.
        /// </summary>
        public double XLogBase { get; set; }

        /// <summary>
        /// Gets or sets logarithm base for Y axis.
        /// </summary>
        public double YLogBase { get; set; }
    }
}
