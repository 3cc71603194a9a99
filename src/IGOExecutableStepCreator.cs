using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface for GO Executable steps.
    /// </summary>
    public interface IGOExecutableStepCreator : IExecutableStepCreator
    {
        /// <summary>
        /// Sets the protocol for cuvette blanking.
        /// </summary>
        /// <param name="protocol">The protocol.</param>
        void SetProtocolForCuvetteBlanking(Protocol protocol);

        /// <summary>
        /// Create Query Blanking steps
        /// </summary>
        /// <param name="domainStep">The domain step.</param>
        /// <param name="defaultTimer">The default timer.</param>
        /// <returns></returns>
        IEnumerable<IExecutableStep> CreateQueryBlankingStep(IProtocolStep domainStep, uint defaultTimer);

        /// <summary>
        /// Create Blanking steps
        /// </summary>
        /// <param name="domainStep">The domain step.</param>
        /// <param name="defaultTimer">The default timer.</param>
        /// <param name="includeRemoveCuvetteUserAction">Determines whether UserAction should be included after blank an individual cuvette or not.</param>
        /// <returns></returns>
        IEnumerable<IExecutableStep> CreateBlankingStep(IProtocolStep domainStep, uint defaultTimer, bool includeRemoveCuvetteUserAction = true);
    }
}
