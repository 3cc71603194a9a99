namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Defines a ChartDataModel.
    /// </summary>
    public class ChartDataModel
    {
        /// <summary>
        /// Gets or sets the YValue.
        /// </summary>
        public double YValue { get; set; }

        /// <summary>
        /// Gets or sets the XValue.
        /// </summary>
        public double XValue { get; set; }

        /// <summary>
        /// Values which are not plotted but show the order
        /// </summary>
        public int SeriesId { get; set; }
    }

    /// <summary>
    /// Chart point whose X axis is a text category rather than a number. SeriesId only conveys
    /// order and is not plotted.
    /// </summary>
    public class ChartDataStringModel
    {

        /// <summary>
        /// Gets or sets the YValue.
        /// </summary>
        public double YValue { get; set; }

        /// <summary>
        /// Gets or sets the XValue.
        /// </summary>
        public string XValue { get; set; }

        /// <summary>
        /// Values which are not plotted but show the order
        /// </summary>
        public int SeriesId { get; set; }

    }
}
