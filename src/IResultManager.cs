using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Manages the result related operations
    /// </summary>
    public interface IResultManager : IStepManager
    {

        /// <summary>
        /// Returns the collection of result steps allowed to be added to the provided parent
        /// </summary>
        /// <returns></returns>
        IEnumerable<StepType> GetAllowedResultSteps(Step parent = null);

    }
}
