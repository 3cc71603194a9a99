using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Represents a filter.
    /// </summary>
    public class FilterDefinition
    {
        /// <summary>
        /// Gets or sets filter position.
        /// </summary>
        public uint FilterPosition { get; set; }

        /// <summary>
        /// Gets or sets wavelength of the filter.
        /// </summary>
        public uint Wavelength { get; set; }

        /// <summary>
        /// Gets or sets bandwidth.
        /// </summary>
        public uint Bandwidth { get; set; }

        /// <summary>
        /// Gets or sets description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets timestamp.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets filter container.
        /// </summary>
        public FilterContainerType FilterContainerType { get; set; }
    }
}
