using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Base class for instrument capability methods.
    /// </summary>
    public class InstrumentCapabilityBase : IInsturmentCapability
    {
        /// <summary>
        /// A flag set built up by AddMeasurementMethods and reset by ClearMeasurementMethods.
        /// </summary>
        private MeasurementMethods _measurementMethods;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentCapabilityBase"/> class.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        public InstrumentCapabilityBase(Instrument instrument)
        {
            // The instrument must not be null, because Refresh calls it at once to collect the
            // measurement methods.
            Refresh(instrument);
        }

        /// <summary>
        /// Specifies whether a cuvette is installed in the instrument.
        /// </summary>
        /// <value>
        /// <c>true</c> if a cuvette is installed in the instrument; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsCuvetteInstalled => this.Instrument.IsCuvetteInstalled();

        /// <summary>
        /// Specifies whether a photometric transfer optics is installed in the instrument.
        /// </summary>
        /// <value>
        /// <c>true</c> if a photometric transfer optics is installed in the instrument; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsBottomOpticsInstalled => this.Instrument.IsBottomOpticsInstalled();

        /// <summary>
        /// Specifies whether the instrument has filter measurement capabillities.
        /// </summary>
        /// <value>
        /// <c>true</c> if the instrument has filter measurement capabillities; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsFilterMeasurementCapability => false;

        /// <summary>
        /// Specifies whether the instrument support virutal execuation.
        /// </summary>
        /// <value>
        /// <c>true</c> if virtual execution supported; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsVirtualExecutionCapability => false;

        /// <summary>
        /// Gets the available measurement methods.
        /// </summary>
        /// <value>
        /// The measurement methods.
        /// </value>
        public MeasurementMethods AvailableMeasurementMethods => _measurementMethods;

        /// <summary>
        /// Specifies whether the instrument has multipoint measurement capabillities.
        /// </summary>
        /// <value>
        /// <c>true</c> if the multipoint measurement is available, <c>false</c> otherwise.
        /// </value>
        public virtual bool IsMultipointMeasurementCapability => false;

        /// <summary>
        /// Specifies whether <see cref="IsMultipointMeasurementCapability"/> is selected by default."/>.
        /// </summary>
        /// <value>
        ///   <c>true</c> if by default selected; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsMultipointSelectedByDefault => true;

        /// <summary>
        /// Gets the dispenser parameters.
        /// </summary>
        /// <value>
        /// The dispenser parameters.
        /// </value>
        /// <exception cref="Exception">Session has no instrument.</exception>
        public IEnumerable<IDispenserParameters> DispenserParameters
        {
            // Each read asks the instrument again, so the values follow the current instrument
            // after Refresh.
            get
            {
                if (this.Instrument == null)
                {
                    throw new Exception("Session has no instrument.");
                }

                return this.Instrument.GetDispenserParameters();
            }
        }

        /// <summary>
        /// Gets the instrument.
        /// </summary>
        /// <value>
        /// The instrument.
        /// </value>
        protected Instrument Instrument { get; private set; }

        #region Measurement methods
		
        /// <summary>
        /// Swaps the instrument and lets it register its methods through ClearMeasurementMethods
        /// and AddMeasurementMethods. Previously collected flags are not cleared here.
        /// </summary>
        public virtual void Refresh(Instrument instrument)
        {
            this.Instrument = instrument;

            this.Instrument.CollectMeasurementMethods(this);
        }

        /// <summary>
        /// Clears the measurement methods.
        /// </summary>
        public void ClearMeasurementMethods()
        {
            _measurementMethods = MeasurementMethods.None;
        }

        /// <summary>
        /// Adds the measurement methods.
        /// </summary>
        /// <param name="methods">The methods.</param>
        public void AddMeasurementMethods(MeasurementMethods methods)
        {
            // Flags are OR-ed together, so adding a method twice has no further effect.
            _measurementMethods |= methods;
        }

        /// <summary>
        /// Checks against the flags collected so far; before any collection the set is whatever the
        /// field defaults to.
        /// </summary>
        public bool IsValidMeasurementMethod(MeasurementMethods method)
        {
            return _measurementMethods.IsMeasurementMethodIncluded(method);
        }

        #endregion

        /// <summary>
        /// Gets the filters.
        /// </summary>
        /// <param name="moduleType">Type of the module.</param>
        /// <param name="containerType">Type of the container.</param>
        /// <returns></returns>
        /// <exception cref="System.NullReferenceException">Session or instrument is null</exception>
        public IList<Filter> GetFilters(InstrumentModuleType moduleType, FilterContainerType containerType)
        {
            if (this.Instrument == null)
            {
                throw new NullReferenceException("Session or instrument is null");
            }

            return this.Instrument.GetFilters(moduleType, containerType);
        }

        public IList<FilterPair> GetFilterPairs(InstrumentModuleType moduleType)
        {
            if (this.Instrument == null)
            {
                throw new NullReferenceException("Session or instrument is null");
            }

            return this.Instrument.GetFilterPairs(moduleType);
        }

        /// <summary>
        /// Get available dispenser ids
        /// </summary>
        /// <returns></returns>
        public IEnumerable<int> GetDispensers()
        {
            // Dispenser numbers are unsigned; Convert.ToInt32 throws OverflowException for values
            // above int.MaxValue.
            return DispenserParameters.Select(s => Convert.ToInt32(s.Dispenser));
        }

        /// <summary>
        /// Returns null when no dispenser matches; throws if there is no instrument.
        /// </summary>
        public IDispenserParameters GetDispenserParameters(uint dispenser)
        {
            return DispenserParameters.FirstOrDefault(s => s.Dispenser == dispenser);
        }

        /// <summary>
        /// The base class has no labels, so all three are null and the result is false. Derived
        /// classes override this to supply them.
        /// </summary>
        public virtual bool GetDispenserPositionLabels(out string f1, out string l1, out string l2)
        {
            f1 = l1 = l2 = null;

            return false;
        }

        public virtual IList<DispenserTipPosition> GetAvailableDispenserPositions(int dispenser)
        {
            return new List<DispenserTipPosition>();
        }

        /// <summary>
        /// The range comes from the syringe size. An unknown dispenser gives min = max = 0 and
        /// false.
        /// </summary>
        public bool GetDispensingVolumeRange(int dispenser, out int min, out int max)
        {
            bool retval = false;

            IDispenserParameters dispenserParameters = GetDispenserParameters((uint)dispenser);
            if (dispenserParameters != null)
            {
                // The cast to int goes negative for syringe sizes above int.MaxValue.
                retval = GetDispensingVolumeRangeFromSyringeSize((int)dispenserParameters.SyringeSize, out min, out max);
            }
            else
            {
                // Not available; set to zero.
                min = max = 0;
            }
            return retval;
        }

        public virtual bool GetDispenserPrimingVolumeRange(out uint min, out uint max, out uint stepSize, out uint defaultValue, bool prime)
        {
            throw new NotImplementedException("Not implemented in base class");
        }
		
		/// <summary>
        /// Returns available dispensing volume range in nL for a given syringe size.
        /// </summary>
        /// <param name="min">On return, contains minimum value of range.</param>
        /// <param name="max">On return, contains maximum value of range.</param>
        public virtual bool GetDispensingVolumeRangeFromSyringeSize(int syringeSize, out int min, out int max)
        {
            // No syringe size available; set to zero.
            min = max = 0;

            return false;
        }

        /// <summary>
        /// Values are in hundredths of a degree, so 3700 means 37.00 °C. The base class reports
        /// none, with all values zero and false.
        /// </summary>
        public virtual bool GetMonitoringTemperatureCentiCelsiusLimits(out int defaultValue, out int min, out int max)
        {
            defaultValue = 0;
            min = 0;
            max = 0;

            return false;
        }

        public virtual IList<uint> GetDispencerSyringeSizes()
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual IList<uint> GetDispencerPullbackVolumes(uint syringeSize)
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual uint GetDefaultPullbackVolume(uint syringeSize)
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual IList<ReportType> GetSupportedReportTypes()
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual int? GetFilterDefaultBandwidth()
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual int GetFilterDefaultWavelength()
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        /// <summary>
        /// Requires an instrument; throws NullReferenceException when Instrument is null.
        /// </summary>
        public virtual bool IsMonitoringTemperatureAdjustable()
        {
            return this.Instrument.IsIncubatorInstalled();
        }
        public virtual IEnumerable<FilterTechnologyTypes> GetFilterTechnologies()
        {
            throw new NotImplementedException();
        }

        public virtual FilterTechnologyTypes GetDefaultFilterTechnology()
        {
            throw new NotImplementedException();
        }

        public virtual Range<int> GetFilterBandwidthRange()
        {
            throw new NotImplementedException();

        }

        /// <summary>
        /// A zero-width range in the base class means no wavelengths are available for this
        /// container type.
        /// </summary>
        public virtual Range<int> GetFilterWavelengthRange(FilterContainerType type)
        {
            return new Range<int>(0, 0);
        }

        public virtual Range<int> GetFilterWavelengthRange()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A zero-width range means no scaling is offered.
        /// </summary>
        public virtual Range<decimal> GetScalingFactorRange()
        {
            return new Range<decimal>(decimal.Zero, decimal.Zero);
        }

        public virtual int GetFilterNameMaximumLength()
        {
            throw new NotImplementedException();
        }

        public virtual string GetInstrumentStringValidationRegexp()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Null means there is no default measurement order.
        /// </summary>
        public virtual int? GetDefaultMeasurementOrder()
        {
            return null;
        }

        /// <summary>
        /// The base class has no gas control; false signals that the zero values are not
        /// meaningful.
        /// </summary>
        public virtual bool GetO2GasAtmosphereRangeAndDefault(out double defaultValue, out double min, out double max)
        {
            defaultValue = 0;
            min = 0;
            max = 0;

            return false;
        }

        public virtual bool GetCO2GasAtmosphereRangeAndDefault(out double defaultValue, out double min, out double max)
        {
            defaultValue = 0;
            min = 0;
            max = 0;

            return false;
        }

        public virtual bool GetShakeTimingMaximumValues(out TimeSpan durationMax, out TimeSpan onTimeMax, out TimeSpan offTimeMax)
        {
            throw new NotImplementedException();
        }

        public virtual string GetErrorMessage(int errorCode, bool isError, bool isWarning, bool prefix = true)
        {
            throw new NotImplementedException();
        }
    }
}
