using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class Step Extension Methods
    /// </summary>
    public static class ProtocolStepExtensionMethods
    {
        /// <summary>
        /// Gets the measurement step types.
        /// </summary>
        public static StepType[] MeasurementStepTypes
        {
            // Each read builds a new array, so a caller that changes the returned array never
            // alters what later calls see.
            get
            {
                return new[]
                {
                    StepType.FluorometricFilterMeasurement, 
                    StepType.FluorometricMultiWLMeasurement, 
                    StepType.FluorometricSpectrumMeasurement, 
                    StepType.LuminometricMeasurement, 
                    StepType.LuminometricSpectrumMeasurement, 
                    StepType.PhotometricFilterMeasurementStep, 
                    StepType.PhotometricMultiWavelengthMeasurement, 
                    StepType.PhotometricSpectrumMeasurement, 
                    StepType.TRFMultiWLMeasurement, 
                    StepType.TRFSpectrumMeasurement, 
                    StepType.TRFFilterMeasurement, 
                    StepType.AlphaFilterMeasurement, 
                    StepType.PLCMeasurement
                };
            }
        }

        /// <summary>
        /// A step is inside a kinetic loop if any of ancestor steps is kinetic loop
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>
        /// True if any ancestor is kinetic loop, false otherwise.
        /// </returns>
        public static bool IsInsideKineticLoop(this ProtocolStep step)
        {
            // Only ancestors are checked; a kinetic loop step itself is not inside a kinetic loop.
            return step.IsAncestor(StepType.KineticLoop);
        }

        /// <summary>
        /// A step is inside a well loop if any of ancestor steps is well loop
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>
        /// True if any ancestor is well loop, false otherwise.
        /// </returns>
        public static bool IsInsideWellLoop(this ProtocolStep step)
        {
            // Only ancestors are checked; a well loop step itself is not inside a well loop.
            return step.IsAncestor(StepType.WellLoop);
        }

        /// <summary>
        /// A step is inside an area if any of ancestor steps is an area
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>
        /// True if any ancestor is an area, false otherwise.
        /// </returns>
        public static bool IsInsideArea(this ProtocolStep step)
        {
            // Only ancestors are checked; an area step itself is not inside an area.
            return step.IsAncestor(StepType.Area);
        }

        /// <summary>
        /// Gets the nearest ancestor step of the given type
        /// </summary>
        /// <typeparam name="T">Generic type argument</typeparam>
        /// <param name="step">The step.</param>
        /// <returns>
        /// the nearest ancestor step of the given type
        /// </returns>
        public static T GetNearestAncestor<T>(this ProtocolStep step) where T : ProtocolStep
        {
            // The walk starts at the parent, so the step itself is never returned even when it is
            // of type T.
            IProtocolStep currentStep = step;
            while (currentStep.ParentStep != null)
            {
                if (currentStep.ParentStep is T)
                {
                    return currentStep.ParentStep as T;
                }

                currentStep = currentStep.ParentStep;
            }

            // Reached when no ancestor up to the root is of type T.
            return null;
        }

        /// <summary>
        /// Returns true if a step is a measurement.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>True if it is a measurement, false otherwise.</returns>
        public static bool IsMeasurementStep(this ProtocolStep step)
        {
            // This list and IsMeasurementStepType name the same thirteen types; adding a
            // measurement type means updating both.
            return MeasurementStepTypes.Contains(step.Type);
        }

        /// <summary>
        /// Checks whether the given step type is a measurement step type or a dispense step
        /// </summary>
        /// <param name="step">The protocol step.</param>
        /// <returns>true if the given step type is a measurement step type or StepType.Dispense, false otherwise.</returns>
        public static bool CanHaveResults(this ProtocolStep step)
        {
            // Dispense is the only non-measurement type that can carry results here.
            return step.IsMeasurementStep() || step.Type == StepType.Dispense;
        }
    }
}
