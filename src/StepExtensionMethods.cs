using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class Step Extension Methods
    /// </summary>
    public static class StepExtensionMethods
    {
        /// <summary>
        /// Step has ancestor and is root.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="type">type of step to look for in chain of parents.</param>
        /// <returns>true if ancestor found; false if not.</returns>
        public static bool HasStepTypeAsAncestorOrSelf(this Step step, Type type)
        {
            // IsAssignableFrom also matches subclasses of the given type.
            Func<Step, bool> func = s =>
            {
                if (type.IsAssignableFrom(s.GetType()))
                {
                    return true;
                }

                return false;
            };

            // WalkToRootStep gives null for a null step; that counts as no match.
            bool? result = step.WalkToRootStep(func);
            return result.HasValue && result.Value;
        }

        /// <summary>
        /// Walks to root step representing all 
        /// ancestors.
        /// </summary>
        /// <param name="step">
        /// step whose ancestors are checked.
        /// </param>
        /// <param name="task">delegate to determine match.</param>
        /// <returns>true if there is a match with ancestor.</returns>
        public static bool? WalkToRootStep(this Step step, Func<Step, bool> task)
        {
            // Null means no step was given, which callers can tell apart from a walk that found
            // nothing.
            if (step == null)
            {
                return null;
            }

            Step currentStep = step;

            do
            {
                // The step itself is tested first, then each parent up to the root.
                bool resultOk = task(currentStep);
                if (resultOk)
                {
                    return true;
                }

                currentStep = currentStep.Parent;
            }
            while (currentStep != null);

            return false;
        }

        /// <summary>
        /// Gets the root step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>
        /// the root step (follows the parent relationship up until the root is found)
        /// </returns>
        public static Step GetRootStep(this Step step)
        {
            if (step == null)
            {
                return null;
            }

            Step currentStep = step;
            // A step with no parent is its own root.
            while (currentStep.Parent != null)
            {
                currentStep = currentStep.Parent;
            }

            return currentStep;
        }

        /// <summary>
        /// Determines whether or not a certain step type is an ancestor
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="type">The type of the step.</param>
        /// <returns>True if any ancestor is of the given step type, false otherwise.</returns>
        public static bool IsAncestor(this Step step, StepType type)
        {
            // iterate until the root of the step tree
            Step currentStep = step;
            // The step's own type is not checked, only its parents.
            while (currentStep.Parent != null)
            {
                if (currentStep.Parent.Type == type)
                {
                    return true;
                }

                currentStep = currentStep.Parent;
            }

            return false;
        }

        /// <summary>
        /// Gets the nearest ancestor of the provided type
        /// </summary>
        /// <param name="step">Query ancestor for this step</param>
        /// <param name="type">Type to look for</param>
        /// <param name="includeSelf">True to include the step itself, false to exclude it.</param>
        /// <returns>the found step, or null if not found</returns>
        public static Step GetAncestor(this Step step, StepType type, bool includeSelf = true)
        {
            // With includeSelf a matching step is returned before any parent is looked at.
            if (includeSelf && step.Type == type)
            {
                return step;
            }

            Step currentStep = step;
            while (currentStep.Parent != null)
            {
                if (currentStep.Parent.Type == type)
                {
                    return currentStep.Parent;
                }

                currentStep = currentStep.Parent;
            }

            return null;
        }

        /// <summary>
        /// Does the query ancestor tree include the list of step types
        /// </summary>
        /// <param name="step">step to check</param>
        /// <param name="types">list of step types</param>
        /// <param name="includeSelf">False to exclude the step itself, true to include it.</param>
        /// <returns>true if the check was successfull; false if not.</returns>
        public static bool HasOneOfThoseAsAncestor(this Step step, List<StepType> types, bool includeSelf = true)
        {
            // With includeSelf the step's own type counts before any parent is checked.
            if (includeSelf && types.Contains(step.Type))
            {
                return true;
            }

            Step currentStep = step;
            while (currentStep.Parent != null)
            {
                if (types.Contains(currentStep.Parent.Type))
                {
                    return true;
                }

                currentStep = currentStep.Parent;
            }

            return false;
        }

        /// <summary>
        /// Gets the parent step types recursively up to the root of the step hierarchy.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>
        /// get all the step types of the parent steps (recursively up until the root)
        /// </returns>
        public static List<StepType> GetParentStepTypes(this Step step)
        {
            // Entry 0 is always the step's own type, then parents in order up to the root.
            var types = new List<StepType>();

            types.Add(step.Type);

            // iterate until the root of the step tree
            Step currentStep = step;
            while (currentStep.Parent != null)
            {
                types.Add(currentStep.Parent.Type);
                currentStep = currentStep.Parent;
            }

            return types;
        }

        /// <summary>
        /// Determines whether this step is a result step.
        /// </summary>
        /// <param name="step">the step</param>
        /// <returns>True if it is a result step, false otherwise</returns>
        public static bool IsResultStep(this Step step)
        {
            // Dispense is a leaf result type but IsResultStepType excludes it, so a dispense step
            // is not a result step.
            return step.Type.IsResultStepType();
        }

        /// <summary>
        /// Determines whether this step is a protocol step.
        /// </summary>
        /// <param name="step">the step</param>
        /// <returns>True if it is a protocol step, false otherwise</returns>
        public static bool IsProtocolStep(this Step step)
        {
            return step.Type.IsProtocolStepType();
        }

        /// <summary>
        /// Gets the measurement step type ancestor of this step or null.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>the measurement step type ancestor of this step or null</returns>
        public static Step GetMeasurementStepTypeAncestor(this Step step)
        {
            // The step itself is skipped even when it is a measurement.
            Step currentStep = step;
            while (currentStep.Parent != null)
            {
                if (currentStep.Parent.Type.IsMeasurementStepType())
                {
                    return currentStep.Parent;
                }

                currentStep = currentStep.Parent;
            }

            return null;
        }

        /// <summary>
        /// This is a bit of a hack to determine the technology type for a measurement step based on the measurement.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>The super technology type for the step.</returns>
        public static MeasurementSuperTechnologyType GetTechnologyType(this Step step)
        {
            Step measurement = step;
            // A step that is a measurement is used directly; any other step takes its nearest
            // measurement ancestor.
            if (!step.Type.IsMeasurementStepType())
            {
                measurement = step.GetMeasurementStepTypeAncestor();
                if (measurement == null)
                {
                    return MeasurementSuperTechnologyType.None;
                }
            }

            switch (measurement.Type)
            {
                case StepType.PhotometricMultiWavelengthMeasurement:
                case StepType.PhotometricSpectrumMeasurement:
                case StepType.PhotometricFilterMeasurementStep:
                // A PLC measurement counts as photometric, matching IsPhotometricStepType.
                case StepType.PLCMeasurement:
                    return MeasurementSuperTechnologyType.Photometric;

                case StepType.LuminometricSpectrumMeasurement:
                case StepType.LuminometricMeasurement:
                    return MeasurementSuperTechnologyType.Lumino;

                case StepType.TRFSpectrumMeasurement:
                case StepType.TRFMultiWLMeasurement:
                case StepType.TRFFilterMeasurement:
                    return MeasurementSuperTechnologyType.TRF;

                case StepType.FluorometricSpectrumMeasurement:
                case StepType.FluorometricMultiWLMeasurement:
                case StepType.FluorometricFilterMeasurement:
                    return MeasurementSuperTechnologyType.Fluorometric;

                // Only AlphaFilterMeasurement reaches here among the measurement types, so a newly
                // added measurement type falls into Alpha unless listed above.
                default:
                    return MeasurementSuperTechnologyType.Alpha;
            }
        }
    }
}
