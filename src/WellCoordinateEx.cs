using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The coordinate of one well.
    /// </summary>
    public class WellCoordinateEx
    {
        /// <summary>
        /// Initializes a new instance of the WellCoordinateEx class.
        /// </summary>
        public WellCoordinateEx()
        {
        }

        /// <summary>
        /// Initializes a new instance of the WellCoordinateEx class.
        /// </summary>
        /// <param name="plateId">Indicate which plate.</param>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public WellCoordinateEx(Guid plateId, int x, int y)
        {
            // No range check is made here, so negative coordinates or an empty plate Guid are
            // stored as given. Any bounds rule belongs to whoever consumes the coordinate.
            PlateId = plateId;
            X = x;
            Y = y;
        }

        /// <summary>
        /// Gets or sets id of plate that this well belongs to.
        /// </summary>
        public Guid PlateId { get; set; }

        /// <summary>
        /// Gets or sets well x coordinate.
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Gets or sets well y coordinate.
        /// </summary>
        public int Y { get; set; }
    }
}
