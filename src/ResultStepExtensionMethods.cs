using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class ResultStepExtensionMethods
    /// </summary>
    public static class ResultStepExtensionMethods
    {
        /// <summary>
        /// Gets the parent step types recursively up to non-result parent steps.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>the parent step types recursively up to non-result parent steps</returns>
        public static IEnumerable<StepType> GetParentStepTypes(this ResultStep step)
        {
            // The list starts with the step's own type, so callers that want ancestors only must
            // skip the first entry.
            var types = new List<StepType>();

            types.Add(step.Type);

            // iterate until the root of the result tree
            Step currentStep = step;
            // A protocol step parent does not end the walk; its own parents are still visited.
            while (currentStep.Parent != null)
            {
                if (currentStep.Parent is ResultStep)
                {
                    // Parents that are neither result nor protocol steps add nothing, so the list
                    // can be shorter than the chain.
                    types.Add(((ResultStep)currentStep.Parent).Type);
                }
                else if (currentStep.Parent is ProtocolStep)
                {
                    // note: we don't have this information at hand, but Raw will work fine for current use cases (checking whether a certain StepType is an ancestor)
                    types.Add(StepType.Raw);
                }

                currentStep = currentStep.Parent;
            }

            return types;
        }

        /// <summary>
        /// Determines whether the result step has a certain type as ancestor
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="type">The type to check for.</param>
        /// <param name="includeSelf">true to include the step itself in the checking</param>
        /// <returns>true if the step has one ancestor of the same step type, false otherwise</returns>
        public static bool HasThisTypeAsAncestor(this ResultStep step, StepType type, bool includeSelf)
        {
            var stepTypes = step.GetParentStepTypes();
            if (includeSelf)
            {
                return stepTypes.Contains(type);
            }

            // Skip(1) drops the step's own type, which GetParentStepTypes always puts first.
            return stepTypes.Skip(1).Contains(type);
        }
    }
}
