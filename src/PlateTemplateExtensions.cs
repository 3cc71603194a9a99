namespace Brimerel.MIP.Platform.Domain
{
    using System;
    using System.Collections.Generic;
    using System.Linq;


    /// <summary>
    /// Extension methods specific to <see cref="PlateTemplate"/> instance.
    /// </summary>
    public static class PlateTemplateExtensions
    {
        /// <summary>
        /// Determines whether this template can be dispensed onto.
        /// </summary>
        /// <param name="template">The template to be checked.</param>
        /// <returns><see langword="true"/> if the specified template can be dispensed onto; otherwise <see langword="false"/>.</returns>
        public static bool CanDispense(this PlateTemplate template)
        {
            // Small, micro drop, cuvette and tubes cannot be dispensed onto.
            if (template.Type == PlateTemplateType.MicroDropPlate || template.GetWellCount() < 6 || template.GetWellCount() > 384)
            {
                // MicroDropPlate needs its own check because its count of 17 falls inside the
                // 6–384 range. Cuvettes count as 1 and fall below the minimum; a 1536-well plate
                // lies above the maximum. An unknown template type throws from GetWellCount before
                // this line is reached.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Remove the instruments in the specified <see cref="PlateTemplate"/> that are not supported.
        /// </summary>
        /// <param name="template">The template containing instuments that should be checked.</param>
        public static void RemoveUnsupportedInstruments(this PlateTemplate template)
        {
            // A null instrument list is left as null rather than replaced. An unknown template
            // type still throws from GetWellCount inside this block.
            if (template.InstrumentTypes != null)
            {
                var wellCount = template.GetWellCount();
                // The property may end up holding the same list instance it started with when no
                // instrument is unsupported.
                template.InstrumentTypes = template.InstrumentTypes.GetAvailableInstrumentTypes(wellCount);
            }
        }

        /// <summary>
        /// Get the instrument types that are supported based on the specified template type.
        /// </summary>
        /// <param name="instrumentTypes">The collection of instrument types to be filtered.</param>
        /// <param name="template">The template.</param>
        /// <returns>The instrument types that are supported by the specified template or all instrument types if template not defined.</returns>
        public static List<InstrumentType> GetAvailableInstrumentTypes(this List<InstrumentType> instrumentTypes, PlateTemplate template)
        {
            if (template != null)
            {
                var wellCount = template.GetWellCount();
                return instrumentTypes.GetAvailableInstrumentTypes(wellCount);
            }

            // With no template there is no filtering, and the input list itself is returned.
            return instrumentTypes;
        }

        /// <summary>
        /// Get the instrument types that are supported based on the specified number of wells.
        /// </summary>
        /// <param name="instrumentTypes">The collection of instrument types to be filtered.</param>
        /// <param name="numberOfWells">The total number of wells.</param>
        /// <returns>The instrument types that are supported by the specified plate or all instrument types if the number of wells are less than <c>1</c>.</returns>
        public static List<InstrumentType> GetAvailableInstrumentTypes(this List<InstrumentType> instrumentTypes, int numberOfWells)
        {
            if (numberOfWells < 1)
            {
                return instrumentTypes;
            }

            var removeInstrumentIds = new HashSet<Guid>();

            // MultiSkans support plate formats of 96 and 384 wells only.
            switch (numberOfWells)
            {
                case 96:
                case 384:
                    // Support all MultiSkans.
                    break;
                default:
                    // Every other count of wells removes the MultiSkan and AccuSkan ids.
                    removeInstrumentIds.Add(InstrumentIdentification.MULTISKAN_FC_ID);
                    removeInstrumentIds.Add(InstrumentIdentification.MULTISKAN_GO_ID);
                    removeInstrumentIds.Add(InstrumentIdentification.MULTISKAN_SKY_ID);
                    removeInstrumentIds.Add(InstrumentIdentification.ACCUSKAN_SKY_ID);
                    break;
            }

            // FluoroSkan supports plate formats of up to 384 wells only.
            // LuminoSkan supports plate formats of up to 384 wells only.
            // SiLA only supports 96 and 384 wells. 
            if (numberOfWells == 1536)
            {
                // This is added on top of the removals above: a 1536-well plate loses the
                // MultiSkan group and these four ids together.
                removeInstrumentIds.Add(InstrumentIdentification.FLUOROSKAN_ID);
                removeInstrumentIds.Add(InstrumentIdentification.FLUOROSKAN_FL_ID);
                removeInstrumentIds.Add(InstrumentIdentification.LUMINOSKAN_ID);
                removeInstrumentIds.Add(InstrumentIdentification.SiLA_ID);
            }

            // Remove any that do not support this number of wells.
            if (removeInstrumentIds.Count > 0)
            {
                // A new list is built only when something is removed. Otherwise the caller's own
                // list instance is returned, so callers must not assume they get a copy.
                return instrumentTypes.Where(x => !removeInstrumentIds.Contains(x.Id)).ToList();
            }

            return instrumentTypes;
        }

        /// <summary>
        /// Get the well count of a <see cref="PlateTemplate"/>.
        /// </summary>
        /// <param name="template">The template for which to get the number of wells.</param>
        /// <returns>The well count.</returns>
        public static int GetWellCount(this PlateTemplate template)
        {
            switch (template.Type)
            {
                case PlateTemplateType.MicroPlate:
                    // The count is the product of the two dimensions, e.g. 12 × 8 = 96. Only
                    // MicroPlate uses WellCountX and WellCountY; the other types have fixed
                    // counts.
                    return template.WellCountX * template.WellCountY;

                case PlateTemplateType.Cuvette:
                    return 1;

                case PlateTemplateType.MicroDropPlate:
                    return 17; // 16 main wells and one dispensing pin.

                default:
                    throw new ArgumentOutOfRangeException("Unknown plate template type");
            }
        }

        /// <summary>
        /// Get the settle time delay in milliseconds based on the well count.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <returns>The settle time delay in milliseconds.</returns>
        public static TimeSpan GetSettleDelay(this PlateTemplate template)
        {
            switch (template.Type)
            {
                case PlateTemplateType.MicroPlate:
                    var wellCount = template.WellCountX * template.WellCountY;
                    // Larger wells get longer delays, from 1750 ms for 6 wells down to 20 ms for
                    // 1536. A microplate size not listed here gets no delay instead of throwing;
                    // only an unknown template type throws.
                    switch (wellCount)
                    {
                        case 6:
                            return TimeSpan.FromMilliseconds(1750);

                        case 12:
                            return TimeSpan.FromMilliseconds(1300);

                        case 24:
                            return TimeSpan.FromMilliseconds(400);

                        case 48:
                            return TimeSpan.FromMilliseconds(200);

                        case 96:
                            return TimeSpan.FromMilliseconds(100);

                        case 384:
                            return TimeSpan.FromMilliseconds(50);

                        case 1536:
                            return TimeSpan.FromMilliseconds(20);

                        default:
                            return TimeSpan.Zero;
                    }

                case PlateTemplateType.Cuvette:
                    return TimeSpan.Zero;

                case PlateTemplateType.MicroDropPlate:
                    return TimeSpan.FromMilliseconds(100);

                default:
                    throw new ArgumentOutOfRangeException("Unknown plate template type");
            }
        }

        /// <summary>
        /// Get the plate acceleration percentage based on the plate format.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="productId">The product identifier of the instrument.</param>
        /// <returns>The acceleration percentage.</returns>
        public static uint GetPlateAcceleration(this PlateTemplate template, short productId)
        {
            switch (productId)
            {
                case InstrumentIdentification.FLUOROSKAN_PID:
                case InstrumentIdentification.LUMINOSKAN_PID:
                    // For these two product ids, a cuvette is not handled and throws below. Under
                    // any other product id a cuvette returns 0.
                    switch (template.Type)
                    {
                        case PlateTemplateType.MicroPlate:
                            var wellCount = template.WellCountX * template.WellCountY;
                            switch (wellCount)
                            {
                                case 6:
                                case 12:
                                case 24:
                                case 48:
                                    return 1;

                                case 96:
                                case 384:
                                    return 10;

                                default:
                                    // A size not listed here gets the same low value of 1 as the
                                    // small formats, and 1536 wells also falls here. Under other
                                    // product ids an unlisted size returns 0.
                                    return 1;
                            }
                        case PlateTemplateType.MicroDropPlate:
                            return 10;

                        default:
                            throw new ArgumentOutOfRangeException("Unknown plate template type");
                    }

                default:
                    switch (template.Type)
                    {
                        case PlateTemplateType.MicroPlate:
                            var wellCount = template.WellCountX * template.WellCountY;
                            switch (wellCount)
                            {
                                case 6:
                                case 12:
                                case 24:
                                    return 4;

                                case 48:
                                case 96:
                                case 384:
                                case 1536:
                                    // For product ids other than the two above, 48 wells already
                                    // takes the high value, while for those two it takes the low
                                    // one.
                                    return 50;

                                default:
                                    return 0;
                            }

                        case PlateTemplateType.Cuvette:
                            return 0;

                        case PlateTemplateType.MicroDropPlate:
                            return 50;

                        default:
                            throw new ArgumentOutOfRangeException("Unknown plate template type");
                    }
            }
        }

        /// <summary>
        /// Determines whether the two templates specified differ in size.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="other">The other template.</param>
        /// <returns><see langword="true"/> if the templates are a different size; otherwise <see langword="false"/>.</returns>
        public static bool IsDifferentSize(this PlateTemplate template, PlateTemplate other)
        {
            if (template.Type != other.Type)
            {
                // Templates of different types are always treated as different sizes, even when
                // their well counts happen to match.
                return true;
            }

            // Only the dimension fields are compared here, whatever the type, so two cuvettes with
            // different WellCountX or WellCountY values count as different sizes.
            if (template.WellCountX != other.WellCountX || template.WellCountY != other.WellCountY)
            {
                return true;
            }

            if (template.GetWellCount() != other.GetWellCount())
            {
                return true;
            }

            return false;
        }
    }
}
