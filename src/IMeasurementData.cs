using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Data received from the firmware for a single measurement result. The String representation
    /// does not contain any spacing between fields that are defined by firmware
    /// </summary>
    public interface IMeasurementData
    {
        /// <summary>
        /// This measurement result's unique identifier. Valid only after successful FromString
        /// </summary>
        Guid ResultId { get; set; }

        /// <summary>
        /// This measurement result's unique index. Valid only after successful FromString
        /// </summary>
        UInt64 ResultIndex { get; set; }

        /// <summary>
        /// The plate that this measurement belongs to.
        /// </summary>
        Guid PlateId { get; set; }
        
        // Index of the Plate on instrument
        Int32 PlateIndex { get; set; }

        // Well Coordinate
        Int32 WellX { get; set; }
        /// <summary>
        /// Row of the well, paired with WellX.
        /// </summary>
        Int32 WellY { get; set; }
        /// <summary>
        /// Point inside the well for multipoint reads; see IResultRules.GetWellGridPoint.
        /// </summary>
        Int32 WellPointX { get; set; }
        /// <summary>
        /// Y of the point inside the well.
        /// </summary>
        Int32 WellPointY { get; set; }

        /// <summary>
        /// The step that this measurement belongs to.
        /// </summary>
        Guid StepID { get; set; }
        /// <summary>
        /// Position of the step in the session; StepID is its identifier.
        /// </summary>
        Int32 StepIndex { get; set; }

        // Number of iteration this measurement belongs to if in a kinetic
        Int32 Iteration { get; set; }

        /// <summary>
        /// True when the reading hit the detector limit, so MeasurementValue is not a true value.
        /// </summary>
        Boolean Saturation { get; set; }

        /// <summary>
        /// Raw reading; check Saturation before using it.
        /// </summary>
        Double MeasurementValue { get; set; }

        // Set by the data collector
        Int32 RelativeMeasurementTime { get; set; }

        // Extended attributes for FL, TRF, AlphaScreen

        /// <summary>
        /// Selected wavelength for Fluoresense. Not applicable to others.
        /// </summary>
        Int32 ExcitationWavelength { get; set; }

        /// <summary>
        /// Selected wavelength for Fluoresense. Not applicable to others.
        /// </summary>
        Int32 EmissionWavelength { get; set; }

        /// <summary>
        /// When true, the wavelength fields do not describe a filter used for the reading.
        /// </summary>
        System.Boolean NoFilterUsed { get; set; }

        /// <summary>
        /// Used only by the decay-based methods named above.
        /// </summary>
        System.Int32 DecayTime { get; set; }

        /// <summary>
        /// Used only in polarisation readings.
        /// </summary>
        System.Int32 Polarisation { get; set; }

        /// <summary>
        /// Correction factor for polarisation readings.
        /// </summary>
        System.Double GFactor { get; set; }

        /// <summary>
        /// Must round-trip with FromCsv.
        /// </summary>
        String ToCsv();
        /// <summary>
        /// Returns false on bad input; then ResultId and ResultIndex are not valid.
        /// </summary>
        Boolean FromCsv(String csv);
    }
}
