using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Plate geometry: grid size, corner positions and, for the full constructor, well and plate
    /// measures.
    /// </summary>
    public class PlateDimensions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlateDimensions"/> class.
        /// </summary>
        /// <param name="columns">The columns.</param>
        /// <param name="rows">The rows.</param>
        /// <param name="rearLeft">The rear left.</param>
        /// <param name="rearTop">The rear top.</param>
        /// <param name="frontRight">The front right.</param>
        /// <param name="frontBottom">The front bottom.</param>
        public PlateDimensions(uint columns, uint rows, uint rearLeft, uint rearTop, uint frontRight, uint frontBottom)
        {
            // Note the order: columns come first in the parameters, rows first here; swapping
            // arguments gives a transposed grid.
            this.Rows = rows;
            this.Columns = columns;
            this.RearLeft = rearLeft;
            this.RearTop = rearTop;
            this.FrontRight = frontRight;
            this.FrontBottom = frontBottom;
        }

        /// <summary>
        /// Runs the short constructor first for the grid and corners, then sets the type and well
        /// measures.
        /// </summary>
        public PlateDimensions(PlateTemplateType plateType, uint columns, uint rows, uint rearLeft, uint rearTop, uint frontRight, uint frontBottom, uint wellDiameterFluoroSpotLux5nmPointCount, uint wellDiameterFluoroSpotLux12nmPointCount, uint wellDiameterPointCount, uint wellBottomDiameter, uint plateHeight, uint wellDepth, TimeSpan settleDelay)
            : this(columns, rows, rearLeft, rearTop, frontRight, frontBottom)
        {
            this.PlateType = plateType;
            this.WellDiameterFluoroSpotLux5nmPointCount = wellDiameterFluoroSpotLux5nmPointCount;
            this.WellDiameterFluoroSpotLux12nmPointCount = wellDiameterFluoroSpotLux12nmPointCount;
            this.WellDiameterPointCount = wellDiameterPointCount;
            this.WellBottomDiameter = wellBottomDiameter;
            this.PlateHeight = plateHeight;
            this.WellDepth = wellDepth;
            this.SettleDelay = settleDelay;
        }

        /// <summary>
        /// Gets the type of the plate.
        /// </summary>
        /// <value>
        /// The type of the plate.
        /// </value>
        public PlateTemplateType PlateType { get; private set; }

        /// <summary>
        /// Gets the rear left.
        /// </summary>
        public uint RearLeft { get; private set; }

        /// <summary>
        /// Gets the rear top.
        /// </summary>
        public uint RearTop { get; private set; }

        /// <summary>
        /// Gets the front right.
        /// </summary>
        public uint FrontRight { get; private set; }

        /// <summary>
        /// Gets the front bottom.
        /// </summary>
        public uint FrontBottom { get; private set; }
        
        /// <summary>
        /// Gets the rows.
        /// </summary>
        public uint Rows { get; private set; }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        public uint Columns { get; private set; }

        /// <summary>
        /// Gets or sets the well diameter for fluorescence point count with lux 5 nm.
        /// </summary>
        /// <value>
        /// The well diameter fluorescence point count lux5nm.
        /// </value>
        public uint WellDiameterFluoroSpotLux5nmPointCount { get; set; }

        /// <summary>
        /// Gets or sets the well diameter for fluorescence point count with lux 12 nm.
        /// </summary>
        /// <value>
        /// The well diameter fluorescence point count lux12nm.
        /// </value>
        public uint WellDiameterFluoroSpotLux12nmPointCount { get; set; }

        /// <summary>
        /// Gets the well diameter point count.
        /// </summary>
        public uint WellDiameterPointCount { get; private set; }

        /// <summary>
        /// Gets or sets the diameter of the well bottom.
        /// </summary>
        public uint WellBottomDiameter { get; set; }

        /// <summary>
        /// Gets or sets the height of the plate.
        /// </summary>
        public uint PlateHeight { get; set; }

        /// <summary>
        /// Gets or sets the depth of the well.
        /// </summary>
        public uint WellDepth { get; set; }

        /// <summary>
        /// Gets or sets the settle delay.
        /// </summary>
        /// <value>
        /// The settle delay.
        /// </value>
        public TimeSpan SettleDelay { get; set; }
    }
}
