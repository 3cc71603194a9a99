/*
 * Flattens a plate template or a sample group into a dictionary that maps each property name to
 * its value as text, with one entry per property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Brimerel.MIP.Platform.Domain
{
    public static class PropertyExtensions
    {
        public static IDictionary<string, string> PropertyValues(this PlateTemplate entity)
        {
            // Numeric values are formatted with the invariant culture, so 12.5 is written as
            // "12.5" even on a machine whose culture uses a decimal comma. The adapter collection
            // is reduced to its count, not its items.
            return new Dictionary<string, string>
            {
                {"Id", entity.Id.ToString()},
                {"Name", entity.Name},
                {"PhysicalSizeX", entity.PhysicalSizeX.ToString(CultureInfo.InvariantCulture)},
                {"PhysicalSizeY", entity.PhysicalSizeY.ToString(CultureInfo.InvariantCulture)},
                {"PhysicalSizeZ", entity.PhysicalSizeZ.ToString(CultureInfo.InvariantCulture)},
                {"Type", entity.Type.ToString()},
                {"WellA1PositionX", entity.WellA1PositionX.ToString(CultureInfo.InvariantCulture)},
                {"WellA1PositionY", entity.WellA1PositionY.ToString(CultureInfo.InvariantCulture)},
                {"WellSpacing", entity.WellSpacing.ToString(CultureInfo.InvariantCulture)},
                {"WellTopDiameter", entity.WellTopDiameter.ToString(CultureInfo.InvariantCulture)},
                {"WellBottomDiameter", entity.WellBottomDiameter.ToString(CultureInfo.InvariantCulture)},
                {"WellCountX", entity.WellCountX.ToString(CultureInfo.InvariantCulture)},
                {"WellCountY", entity.WellCountY.ToString(CultureInfo.InvariantCulture)},
                {"WellDepth", entity.WellDepth.ToString(CultureInfo.InvariantCulture)},
                {"WellVolume", entity.WellVolume.ToString(CultureInfo.InvariantCulture)},
                {"PlateAdaptersCount", entity.PlateAdapters.Count.ToString(CultureInfo.InvariantCulture)},
            };
        }

        /// <summary>
        /// Only Id and Name are exposed, and Name goes in unchanged, so a null name becomes a null
        /// value.
        /// </summary>
        public static IDictionary<string, string> PropertyValues(this SampleGroup entity)
        {
            return new Dictionary<string, string>
            {
                {"Id", entity.Id.ToString()},
                {"Name", entity.Name},
            };
        }
    }
}
