using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Represents a filter pair.
    /// </summary>
    public class FilterPairDefinition
    {
        /// <summary>
        /// Gets or sets EX position.
        /// </summary>
        public uint ExPosition { get; set; }

        /// <summary>
        /// Gets or sets EX wave length.
        /// </summary>
        public uint ExWavelength { get; set; }

        /// <summary>
        /// Gets or sets EM position.
        /// </summary>
        public uint EmPosition { get; set; }

        /// <summary>
        /// Gets or sets EM wave length.
        /// </summary>
        public uint EmWavelength { get; set; }

        /// <summary>
        /// Gets or sets normal scaling factor.
        /// </summary>
        public decimal ScalingFactorNormal { get; set; }

        /// <summary>
        /// Gets or sets small scaling factor.
        /// </summary>
        public decimal ScalingFactorSmall { get; set; }
        
        /// <summary>
        /// Gets or sets time stamp.
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }
}
