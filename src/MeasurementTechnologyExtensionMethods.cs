/*
 * Answers questions about a MeasurementTechnologyTypes flag set: whether it contains given flags,
 * which FilterTechnologyTypes its filter flags correspond to, and whether any filter or
 * monochromator technology is present. Each method depends only on its enum arguments, with no
 * shared state and no required call order.
 */
namespace Brimerel.MIP.Platform.Domain
{
    public static class MeasurementTechnologyExtensionMethods
    {
        /// <summary>
        /// Returns true if technologies contain the given technology.
        /// </summary>
        public static bool IsMeasurementTechologyIncluded(this MeasurementTechnologyTypes types, MeasurementTechnologyTypes type)
        {
            // Every bit of type must be set in types, so a combined type matches only if all of
            // its flags are present. For example, types = A|B and type = A|C gives A, which is not
            // A|C, so the result is false. A type with no bits set always passes.
            if ((types & type) == type)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns equivalent filter technologies to experiment filter measurement technologies.
        /// </summary>
        public static FilterTechnologyTypes GetFilterTechnologies(this MeasurementTechnologyTypes measurementTechnologyTypes)
        {
            // Starting from None means a set with no filter flags, such as one holding only
            // monochromator flags, maps to None.
            FilterTechnologyTypes technologies = FilterTechnologyTypes.None;

            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.LuminometricFilter))
            {
                technologies |= FilterTechnologyTypes.Luminescence;
            }

            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.PhotometricFilter))
            {
                technologies |= FilterTechnologyTypes.Absorbance;
            }

            // Emission and excitation fluorometric filters both map to FluorescenceIntensity. A
            // set holding both yields that flag once, because OR-ing it a second time changes
            // nothing.
            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FluorometricEmissionFilter))
            {
                technologies |= FilterTechnologyTypes.FluorescenceIntensity;
            }

            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FluorometricExcitationFilter))
            {
                technologies |= FilterTechnologyTypes.FluorescenceIntensity;
            }

            // Polarisation filters follow the same pattern: either direction adds
            // FluorescencePolarization.
            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationExcitationFilter))
            {
                technologies |= FilterTechnologyTypes.FluorescencePolarization;
            }

            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationEmissionFilter))
            {
            technologies |= FilterTechnologyTypes.FluorescencePolarization;
            }

            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.AlphaFilter))
            {
                technologies |= FilterTechnologyTypes.Alpha;
            }

            // Either TRF filter direction adds TimeResolvedFluorescence, so the result cannot tell
            // emission from excitation.
            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.TRFEmissionFilter))
            {
                technologies |= FilterTechnologyTypes.TimeResolvedFluorescence;
            }

            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.TRFExcitationFilter))
            {
                technologies |= FilterTechnologyTypes.TimeResolvedFluorescence;
            }

            // The result combines every matched technology, so a module with luminometric and
            // photometric filters returns Luminescence|Absorbance.
            return technologies;
        }

        /// <summary>
        /// Returns true if there is filter measurement.
        /// </summary>
        public static bool HasFilterMeasurement(this MeasurementTechnologyTypes measurementTechnologyTypes)
        {
            // The nine flags tested here are the same nine that GetFilterTechnologies maps. When a
            // new filter technology is added, both lists must be updated together or the two
            // methods will disagree.
            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.LuminometricFilter)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.PhotometricFilter)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FluorometricEmissionFilter)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FluorometricExcitationFilter)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationEmissionFilter)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationExcitationFilter)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.AlphaFilter)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.TRFEmissionFilter)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.TRFExcitationFilter))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if there is monochromator measurement.
        /// </summary>
        public static bool HasMonochromatorMeasurement(this MeasurementTechnologyTypes measurementTechnologyTypes)
        {
            // These are the monochromator counterparts of the filter flags. A set holding only
            // filter flags returns false here even though HasFilterMeasurement returns true, and a
            // set may satisfy both methods.
            if (measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.AlphaMonochromator)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FluorometricEmissionMonochromator)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FluorometricExcitationMonochromator)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationEmissionMonochromator)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.FPolarisationExcitationMonochromator)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.LuminometricMonochromator)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.PhotometricMonochromator)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.TRFEmissionMonochromator)
                || measurementTechnologyTypes.HasFlag(MeasurementTechnologyTypes.TRFExcitationMonochromator))
            {
                return true;
            }

            return false;
        }
    }
}
