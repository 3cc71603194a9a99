using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Instrument-dependent limits and options, read by the protocol rules through
    /// IProtocolRules.InstrumentCapability.
    /// </summary>
    public interface IInsturmentCapability
    {
        /// <summary>
        /// Read-only like every property here, so the values can change only through the
        /// implementation, for example on Refresh.
        /// </summary>
        System.Boolean IsCuvetteInstalled
        {
            get;
        }


        /// <summary>
        /// Per-dispenser settings; GetDispensers and GetDispenserParameters give keyed access to
        /// the same kind of data.
        /// </summary>
        IEnumerable<IDispenserParameters> DispenserParameters
        {
            get;
        }

        /// <summary>
        /// Available Measurement methods depend on the instrument model and its configuration
        /// </summary>
        MeasurementMethods AvailableMeasurementMethods
        {
            get;
        }

        /// <summary>
        /// Multipoint measurement is available when the instrument configuration supports it
        /// </summary>
        System.Boolean IsMultipointMeasurementCapability
        {
            get;
        }

        /// <summary>
        /// Multipoint measurement is 'selected' by default according to the protocol defaults
        /// </summary>
        System.Boolean IsMultipointSelectedByDefault
        {
            get;
        }

        /// <summary>
        /// Bottom measurements capability
        /// </summary>
        System.Boolean IsBottomOpticsInstalled
        {
            get;
        }


        /// <summary>
        /// Filter support for this instrument model.
        /// </summary>
        System.Boolean IsFilterMeasurementCapability
        {
            get;
        }

        /// <summary>
        /// The ability to virtually execute a protocol
        /// </summary>
        System.Boolean IsVirtualExecutionCapability
        {
            get;
        }

        /// <summary>
        /// Reloads the capability values from the given instrument; read the other members again
        /// afterwards, because earlier answers may be stale.
        /// </summary>
        void Refresh(Instrument instrument);
        /// <summary>
        /// Gets the Centi-Celsius values for the monitoring temperature of the instrument.
        /// </summary>
        /// <param name="defaultValue">Centi-Celsius value suggested to default to in the plate temperature settings</param>
        /// <param name="min">Minimum Centi-celsius value supported by the instrument's monitoring temperature</param>
        /// <param name="max">Maximum Centi-celsius value supported by the instrument's monitoring temperature</param>
        /// <returns>true if success</returns>
        bool GetMonitoringTemperatureCentiCelsiusLimits(
            out System.Int32 defaultValue,
            out System.Int32 min,
            out System.Int32 max);

        /// <summary>
        /// True if the instrument supports SynergyMx like adjustable temperature setting, a heater unit in the instrument and the feature is enabled.
        /// </summary>
        /// <returns>true if supported, false otherwise</returns>
        bool IsMonitoringTemperatureAdjustable();

        /// <summary>
        /// Get filters of the given type
        /// </summary>
        /// <param name="moduleType">The optics module type</param>
        /// <param name="containerType">The container type of the optical module</param>
        /// <returns></returns>
        IList<Filter> GetFilters(InstrumentModuleType moduleType, FilterContainerType containerType);


        /// <summary>
        /// Unlike GetFilters, this takes no container type, so it covers every container of the
        /// module.
        /// </summary>
        IList<FilterPair> GetFilterPairs(InstrumentModuleType moduleType);

        /// <summary>
        /// Dispenser numbers come back as int, but GetDispenserParameters takes uint, so a negative
        /// number cannot be passed there without a cast.
        /// </summary>
        IEnumerable<int> GetDispensers();
        /// <summary>
        /// Keyed by the dispenser number from GetDispensers.
        /// </summary>
        IDispenserParameters GetDispenserParameters(uint dispenser);

        /// <summary>
        /// Use with AddMeasurementMethods to rebuild the accepted set; between the two calls
        /// IsValidMeasurementMethod works against whatever is left.
        /// </summary>
        void ClearMeasurementMethods();

        /// <summary>
        /// Adds to the current set without clearing it; call ClearMeasurementMethods first to
        /// replace it.
        /// </summary>
        void AddMeasurementMethods(MeasurementMethods methods);

        /// <summary>
        /// Checks against the set built by ClearMeasurementMethods and AddMeasurementMethods, which
        /// can differ from AvailableMeasurementMethods.
        /// </summary>
        Boolean IsValidMeasurementMethod(MeasurementMethods method);

        /// <summary>
        /// Gets the syringe sizes
        /// </summary>
        /// <returns></returns>
        IList<uint> GetDispencerSyringeSizes();

        /// <summary>
        /// Gets the volumes, given the syringe size
        /// </summary>
        /// <param name="syringeSize"></param>
        /// <returns></returns>
        IList<uint> GetDispencerPullbackVolumes(uint syringeSize);

        /// <summary>
        /// Get the dispenser position label names
        /// </summary>
        /// <param name="f1">only valid if multitip</param>
        /// <param name="l1"></param>
        /// <param name="l2">only valid if multitip</param>
        /// <returns></returns>
        Boolean GetDispenserPositionLabels(out string f1, out string l1, out string l2);

        /// <summary>
        /// Takes the dispenser as int, unlike GetDispenserParameters, which takes uint.
        /// </summary>
        IList<DispenserTipPosition> GetAvailableDispenserPositions(int dispenser);

        /// <summary>
        /// The trailing flag chooses which volume range is returned; read the out values only when
        /// the call returns true.
        /// </summary>
        bool GetDispenserPrimingVolumeRange(out uint min, out uint max, out uint stepSize, out uint defaultValue, Boolean prime);

        /// <summary>
        /// False means no range is known for the dispenser, and min and max should not be used.
        /// </summary>
        bool GetDispensingVolumeRange(int dispenser, out int min, out int max);

        /// <summary>
        /// Same range as above, looked up by syringe size instead of by dispenser.
        /// </summary>
        bool GetDispensingVolumeRangeFromSyringeSize(int syringeSize, out int min, out int max);


        /// <summary>
        /// Report types the instrument can produce; other report types should not be offered.
        /// </summary>
        IList<ReportType> GetSupportedReportTypes();
        /// <summary>
        /// Output order is default, min, max, the same as the monitoring temperature limits and not
        /// the min-first order used elsewhere.
        /// </summary>
        bool GetO2GasAtmosphereRangeAndDefault(out double defaultValue, out double min, out double max);
        /// <summary>
        /// Same order as the O2 call: default first, then min and max.
        /// </summary>
        bool GetCO2GasAtmosphereRangeAndDefault(out double defaultValue, out double min, out double max);

        /// <summary>
        /// Gets all the supported filter technologies by this instrument
        /// </summary>
        /// <returns>Supported filter technologies</returns>
        IEnumerable<FilterTechnologyTypes> GetFilterTechnologies();

        /// <summary>
        /// Gets the default filter descriptor for this instrument
        /// </summary>
        /// <returns>Default filter technology</returns>
        FilterTechnologyTypes GetDefaultFilterTechnology();

        /// <summary>
        /// Gets the default filter bandwidth, if user has input the value. Returns null otherwise
        /// </summary>
        /// <returns>Default filter bandwidth</returns>
        System.Int32? GetFilterDefaultBandwidth();

        /// <summary>
        /// Gets the filter bandwidth capability of this instrument in nm. Returns null if not valid for this instrument
        /// </summary>
        /// <returns>Filter bandwidth capability</returns>
        Range<int> GetFilterBandwidthRange();

        /// <summary>
        /// Gets the filter wavelength capability of this instrument
        /// </summary>
        /// <returns>Filter wavelength capability</returns>
        Range<int> GetFilterWavelengthRange();

        /// <summary>
        /// Gets the filter wavelength capability of this instrument filter container type
        /// </summary>
        /// <returns>Filter wavelength wavelength capability</returns>
        Range<int> GetFilterWavelengthRange(FilterContainerType type);

        /// <summary>
        /// Gets the scaling factor range of this instrument.
        /// </summary>
        /// <returns>Scaling factor range capability</returns>
        Range<decimal> GetScalingFactorRange();

        /// <summary>
        /// Gets the default filter wavelength of this instrument in nm
        /// </summary>
        /// <returns>Default filter wavelength</returns>
        System.Int32 GetFilterDefaultWavelength();

        /// <summary>
        /// Gets the maximum filter name lenght capability of this instrument
        /// </summary>
        /// <returns>Maximum lenght of the filter name</returns>
        System.Int32 GetFilterNameMaximumLength();

        /// <summary>
        /// Gets the Regular Expression supported for model name and serial number validation
        /// </summary>
        /// <returns>The RegExp</returns>
        System.String GetInstrumentStringValidationRegexp();

        /// <summary>
        /// Gets default measurement order value
        /// </summary>
        /// <returns>default measurement order</returns>
        System.Nullable<System.Int32> GetDefaultMeasurementOrder();


        /// <summary>
        /// Gives only upper bounds; lower bounds are not part of this contract. Read the values
        /// only when the call returns true.
        /// </summary>
        bool GetShakeTimingMaximumValues(
            out System.TimeSpan durationMax,
            out System.TimeSpan onTimeMax,
            out System.TimeSpan offTimeMax);

        /// <summary>
        /// Both the error and the warning flag are passed; prefix defaults to true, so pass false
        /// to get the bare text.
        /// </summary>
        string GetErrorMessage(int errorCode, bool isError, bool isWarning, bool prefix = true);

        /// <summary>
        /// The default depends only on the syringe size, so it matches one of the sizes from
        /// GetDispencerSyringeSizes.
        /// </summary>
        UInt32 GetDefaultPullbackVolume(UInt32 syringeSize);
    }
}
