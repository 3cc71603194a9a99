using System;
using System.ComponentModel.DataAnnotations;


namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// One raw reading for a well and protocol step. Most fields apply only to some technologies.
    /// </summary>
    public class Result : Entity
    {
        /// <summary>
        /// Parameterless constructor lets serializers and persistence create empty instances.
        /// </summary>
        public Result()
        {
        }

        /// <summary>
        /// ResultIndex in the result XML file
        /// </summary>
        public UInt64 ResultIndex { get; set; }

        /// <summary>
        /// Which well the result is associated with.
        /// </summary>
        public virtual Well Well { get; set; }

        /// <summary>
        /// Which protocol step generated the result (photometric, fluo....)
        /// </summary>
        public virtual ProtocolStep ProtocolStep { get; set; }

        /// <summary>
        /// The emission/detection wavelength expressed in nanometer
        /// </summary>
        public Int32 EmissionWavelength { get; set; }

        /// <summary>
        /// Whether or not filter was used.
        /// </summary>
        public bool NoFilterUsed { get; set; }

        /// <summary>
        /// The excitation wave length expressed in nanometer
        /// </summary>
        /// <remarks>Available following Padua server module software V24</remarks>
        public Int32 ExcitationWavelength { get; set; }


        /// <summary>
        /// The raw result value.
        /// </summary>
        public Double MeasurementValue { get; set; }

        /// <summary>
        /// What point in the well the Assay Manager used to acquire the result. OldName : XPosition
        /// </summary>
        public Int32 WellPointX { get; set; }

        /// <summary>
        /// What point in the well the Assay Manager used to acquire the result. OldName : YPosition
        /// </summary>
        public Int32 WellPointY { get; set; }

        /// <summary>
        /// Relative measurement time expressed in µs
        /// </summary>
        public Int32 RelativeMeasurementTime { get; set; }

        /// <summary>
        /// Iteration index used for systole.
        /// </summary>
        public Int32 Iteration { get; set; }

        /// <summary>
        /// Indicates whether or not this result caused the detector to saturate.
        /// </summary>
        public bool Saturation { get; set; }

        /// <summary>
        /// Indicates whether or not this result point is disabled/not considered in underlying systole calculations
        /// done on the instrument.
        /// </summary>
        public bool Disabled { get; set; }

        /// <summary>
        /// In µs, For TRF only.
        /// </summary>
        /// <remarks>From PML</remarks>
        public Int32 DecayTime { get; set; }

        /// <summary>
        /// In mP, For Polarisation only
        /// </summary>
        /// <remarks>From PML</remarks>
        public Int32 Polarisation { get; set; }

        /// <summary>
        /// For Polarisation only
        /// </summary>
        /// <remarks>From PML</remarks>
        public double GFactor { get; set; }
    }
}
