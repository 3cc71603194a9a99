using System;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Provides protocol related knowledge about what is available in the protocol.
    /// </summary>
    public interface IProtocolCapabilityKnowledge
    {
        /// <summary>
        /// Gets the available Precision Measurement mode for the instrument
        /// </summary>
        PrecisionMeasurementModeType PrecisionMeasurementModeType { get; }

        /// <summary>
        /// True indicates that user can adjust the type instead of being locked.
        /// </summary>
        Boolean IsExecutionOrderAdjustable { get; }

        /// <summary>
        /// True if the instrument supports multiple SettleDelay values
        /// </summary>
        Boolean IsSettleDelaySelectable { get; }

        /// <summary>
        /// True if the well interval is selectable, false otherwise
        /// </summary>
        Boolean IsWellIntervalAdjustable { get; }

        /// <summary>
        /// Returns a boolean value indicating whether the instrument supports the Shake End Time modification.
        /// </summary>
        Boolean IsShakeEndTimeModifyVisible { get; }

        /// <summary>
        /// The minimum value for the well interval in milliseconds
        /// </summary>
        Int32 WellIntervalMsMin { get; }

        /// <summary>
        /// The Maximum value for the well interval in milliseconds
        /// </summary>
        Int32 WellIntervalMsMax { get; }

        /// <summary>
        /// The default value for the well interval in milliseconds
        /// </summary>
        Int32 WellIntervalMsDefault { get; }

        /// <summary>
        /// The smallest stepping the user can use increase or decrease the Well Interval time
        /// in the protocol Editor
        /// </summary>
        Int32 WellIntervalMsStep { get; }

        /// <summary>
        /// True if the instrument supports the protocol step with the Sampling Time (luminometry) parameter.
        /// </summary>
        Boolean IsSamplingTimeAdjustable { get; }

        /// <summary>
        /// Indicates whether Dynamic Range is available. E.g. Luminometry only.
        /// </summary>
        Boolean IsDynamicRangeAdjustable { get; }

        /// <summary>
        /// Indicates whether the Measurement Interval is available. E.g. TRF only.
        /// </summary>
        Boolean IsMeasurementIntervalAdjustable { get; }

        /// <summary>
        /// Should the Percision measurement Lag time controls be available? E.g. Photometric
        /// Reads or Fluorescence intensity only.
        /// </summary>
        Boolean IsLagTimeAdjustable { get; }

        /// <summary>
        /// Indicates if the technical checking of gas atmosphere options is permitted.
        /// </summary>
        Boolean IsGasAtmosphereCheckSelectable { get; }

        /// <summary>
        /// True to indicate the SpeedPresets list should be shown in shake step. Instead of custom RPM.
        /// This is a function of the instrument mode (basic, standard, advanced, etc...).
        /// </summary>
        Boolean AreShakeSpeedPresetsAvailable { get; }

        /// <summary>
        /// Whether Frequency can be selected
        /// </summary>
        Boolean IsShakeFrequencySelectable { get; }

        /// <summary>
        /// The instrument default shake speed
        /// </summary>
        Int32 DefaultShakeSpeedRPM { get; }
        
        /// <summary>
        /// Should be shown for the move step? Appjet only.
        /// </summary>
        Boolean IsShakingForceSelectable { get; }

        /// <summary>
        /// Default value for shaking force. Appjet only.
        /// </summary>
        Int32 DefaultShakingForce { get; }

        /// <summary>
        /// Indicates if the Measurement Group Size is available for the move step.
        /// </summary>
        Boolean IsMeasurementGroupSizeSelectable { get; }

        /// <summary>
        /// If set to true, users are allowed to select Smaller Aperture for UV spectrophotometry.
        /// </summary>
        Boolean IsSmallerApertureSelectable { get; }

        /// <summary>
        /// Value for the Well Max Fill limit of the instrument.
        /// E.g. For Appjet: 440 microlitres.
        /// </summary>
        UInt32 WellMaxFillLimit { get; }

        /// <summary>
        /// Indicates whether Filter Pair capability is supported
        /// Sublcass will override this property to have specific value based on their support capability.
        /// </summary>
        Boolean IsFilterPairs { get; }

        /// <summary>
        /// True if the Path Length Correction is enabled or not for the given step
        /// </summary>
        /// <returns>is path length correction selectable</returns>
        bool IsPathLengthCorrectionSelectable(IProtocolStep step);
    }
}
