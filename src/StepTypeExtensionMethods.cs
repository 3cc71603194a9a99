namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class StepType Extension methods
    /// </summary>
    public static class StepTypeExtensionMethods
    {
        /// <summary>
        /// Is the StepType a control step type
        /// A control step type is defined by its ability to contain other steps.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>True if it is a control step, false otherwise.</returns>
        public static bool IsControlStepType(this StepType type)
        {
            // Only these three types can hold child steps.
            switch (type)
            {
                case StepType.Area:
                case StepType.KineticLoop:
                case StepType.WellLoop:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Is the step a measurement step?
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>True if it is, False if not</returns>
        public static bool IsMeasurementStepType(this StepType type)
        {
            switch (type)
            {
                case StepType.PhotometricMultiWavelengthMeasurement:
                case StepType.PhotometricSpectrumMeasurement:
                case StepType.LuminometricMeasurement:
                case StepType.LuminometricSpectrumMeasurement:
                case StepType.FluorometricMultiWLMeasurement:
                case StepType.FluorometricSpectrumMeasurement:
                case StepType.TRFMultiWLMeasurement:
                case StepType.TRFSpectrumMeasurement:
                case StepType.PhotometricFilterMeasurementStep:
                case StepType.TRFFilterMeasurement:
                case StepType.AlphaFilterMeasurement:
                case StepType.PLCMeasurement:
                case StepType.FluorometricFilterMeasurement:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines if a step can interact with a cuvette.
        /// </summary>
        /// <param name="type"> Step Type to check. </param>
        /// <returns> True if it's a cuvette step, false if not. </returns>
        public static bool IsCuvetteStepType(this StepType type)
        {
            // Anything not listed counts as a cuvette step, so a new step type is one unless it is
            // added here.
            switch (type)
            {
                case StepType.Area:
                case StepType.OpenDrawer:
                case StepType.CloseDrawer:
                case StepType.Shake:
                case StepType.Dispense:
                case StepType.PLCMeasurement:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// determines if a StepType is a leaf result step type (these are the lowest level step types that can be added in results step tree)
        /// </summary>
        /// <param name="type">the step type</param>
        /// <returns>true if the type is a leaf result step type, false otherwise.</returns>
        public static bool IsLeafResultStepType(this StepType type)
        {
            // Dispense is a leaf here but IsResultStepType removes it, so a dispense leaf is not a
            // result step.
            switch (type)
            {
                case StepType.Dispense:
                case StepType.Classification:
                case StepType.AlphaResult:
                case StepType.FluorometricResult:
                case StepType.LuminometricResult:
                case StepType.PhotometricResult:
                case StepType.TrfResult:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// determines if a StepType is a result root step type (these can be added directly to the result root step)
        /// </summary>
        /// <param name="type">the step type</param>
        /// <returns>true if the type is a root result step type, false otherwise.</returns>
        public static bool IsResultRootStepType(this StepType type)
        {
            switch (type)
            {
                case StepType.ParallelLineAnalysis:
                case StepType.BasicCalculation:
                case StepType.KineticReduction:
                case StepType.MultipointReduction:
                case StepType.SpectralReduction:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// determines whether or not a step can be added to the results tree as a DIRECT child of a required parent step type.
        /// </summary>
        /// <param name="type">the step type.</param>
        /// <returns>true if the type can be added directly, false otherwise.</returns>
        public static bool IsAllowedAsDirectResultStepParent(this StepType type)
        {
            // Every type but Area may be a direct parent of a result step.
            return type != StepType.Area;
        }

        /// <summary>
        /// Check if the step type is a result step type.
        /// </summary>
        /// <param name="type">the step type.</param>
        /// <returns>True if it's a result step, false otherwise.</returns>
        public static bool IsResultStepType(this StepType type)
        {
            // Dispense is removed because it is also a protocol step type.
            return type != StepType.Dispense && (type.IsLeafResultStepType() || type.IsResultRootStepType());
        }

        /// <summary>
        /// Returns true if the parameter step is a valid "protocol step".
        /// </summary>
        /// <param name="step">the parameter step.</param>
        /// <returns>true when it is a protocol step type; if result step type return false.</returns>
        public static bool IsProtocolStepType(this StepType step)
        {
            // NotSet counts as a protocol step type; Dispense is the only type here also listed as
            // a leaf result type.
            switch (step)
            {
                case StepType.NotSet:
                case StepType.OpenDrawer:
                case StepType.CloseDrawer:
                case StepType.Shake:
                case StepType.Area:
                case StepType.WellLoop:
                case StepType.KineticLoop:
                case StepType.PhotometricMultiWavelengthMeasurement:
                case StepType.Pause:
                case StepType.PhotometricSpectrumMeasurement:
                case StepType.LuminometricMeasurement:
                case StepType.LuminometricSpectrumMeasurement:
                case StepType.FluorometricMultiWLMeasurement:
                case StepType.FluorometricSpectrumMeasurement:
                case StepType.TRFMultiWLMeasurement:
                case StepType.TRFSpectrumMeasurement:
                case StepType.PhotometricFilterMeasurementStep:
                case StepType.TRFFilterMeasurement:
                case StepType.AlphaFilterMeasurement:
                case StepType.Dispense:
                case StepType.PLCMeasurement:
                case StepType.FluorometricFilterMeasurement:
                case StepType.Tip:
                case StepType.PickUp:
                case StepType.LeaveStep:
                case StepType.Mix:
                case StepType.CollectBeads:
                case StepType.ReleaseBeads:
                case StepType.Dry:
                case StepType.PauseDispense:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// is it a photometric measurement step type
        /// </summary>
        /// <param name="type">to test step type</param>
        /// <returns>true if the type is a photometric measurement step</returns>
        public static bool IsPhotometricStepType(this StepType type)
        {
            // PLCMeasurement counts as photometric, matching the grouping in GetTechnologyType.
            return type == StepType.PhotometricFilterMeasurementStep
                || type == StepType.PhotometricMultiWavelengthMeasurement
                || type == StepType.PhotometricSpectrumMeasurement
                || type == StepType.PLCMeasurement;
        }

        /// <summary>
        /// Determines whether the step type is a reduction step (kinetic or multipoint)
        /// </summary>
        /// <param name="type">the step type</param>
        /// <returns>true if the step type is one of the reduction step types, false otherwise</returns>
        public static bool IsReductionStep(this StepType type)
        {
            // SpectralReduction is a reduction step too, besides the kinetic and multipoint kinds.
            return type == StepType.KineticReduction
                   || type == StepType.MultipointReduction
                   || type == StepType.SpectralReduction;
        }
    }
}
