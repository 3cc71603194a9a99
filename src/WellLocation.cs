/*
 * Pairs a plate with a well coordinate. It exposes both for property extraction and compares them
 * with another WellLocation. Diff rejects objects of other types and then leaves the comparison to
 * EntityDiff.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// WellLocation combines well adress with corresponding plate.
    /// </summary>
    public class WellLocation : Entity, IExtendedEntity<WellLocation>
    {
        /// <summary>
        /// Coordinate.ToString() is called directly, so reading Name while Coordinate is null
        /// throws NullReferenceException.
        /// </summary>
        public string Name => $"WellLocation {Coordinate.ToString()}";

        public IList<IProperty> Extract()
        {
            return new List<IProperty>
            {
                Property.Create("Plate", Plate),
                Property.Create("Coordinate", Coordinate)
            };
        }

        public IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // A null other passes; any non-null object that is not a WellLocation throws
            // ArgumentException naming both types.
            if (other != null && other as WellLocation == null)
            {
                throw new ArgumentException($"Parameter type {other.GetType().Name} is not supported, {typeof(WellLocation).Name} required.", nameof(other));
            }
            return EntityDiff(other as WellLocation);
        }

        public IList<IDiffProperty> EntityDiff(WellLocation other)
        {
            // When other is null no entries are added, so the result is an empty list.
            IList<IDiffProperty> diffs = new RejectNullList();
            if (other != null)
            {
                // Plate is the only property compared with the extra true argument; Coordinate
                // uses the plain overload.
                diffs.Add(DiffProperty.Create("Plate", Plate, other.Plate, true));
                diffs.Add(DiffProperty.Create("Coordinate", Coordinate, other.Coordinate));
            }

            return diffs;
        }

        /// <summary>
        /// Gets or sets the plate.
        /// </summary>
        /// <value>
        /// The plate.
        /// </value>
        public virtual Plate Plate { get; set; }

        /// <summary>
        /// Gets or sets the coordinate.
        /// </summary>
        /// <value>
        /// The coordinate.
        /// </value>
        public virtual WellCoordinate Coordinate { get; set; }
    }
}
