using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Creator for different domain steps. The created steps are not safe yet.
    /// </summary>
    public interface IDomainStepCreator
    {
        /// <summary>
        /// Creates the measuremnt step.
        /// </summary>
        /// <param name="protocolStepType">Type of the measurement step.</param>
        /// <param name="defaultAreaSelection">The default area selection.</param>
        /// <param name="name">The name of the step. If no name has been set a default name will be set in the protocol step</param>
        /// <param name="measureGroupSize">The measurement group size for the created protocol step</param>
        /// <returns>A not safe measurement step.</returns>
        ProtocolStep CreateProtocolStep(StepType protocolStepType, IEnumerable<WellLocation> defaultAreaSelection, string name = null, int measureGroupSize = 1);

        /// <summary>
        /// Creates the result measurement step.
        /// </summary>
        /// <param name="resultStepType">Type of the measurement step.</param>
        /// <param name="name">The name of the step. If no name has been set a default name will be set in the protocol step</param>
        /// <param name="parent">The parent of the measurement step</param>
        /// <returns>
        /// A not safe measurement step.
        /// </returns>
        ResultStep CreateResultStep(StepType resultStepType, string name = null, Step parent = null);
    }
}
