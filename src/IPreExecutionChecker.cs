using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface for Pre-execution stage:
    /// - check before execution and prepare instrument for execution
    /// - fetch protocol, prefill
    /// - restore instrument for use after a failed check
    /// </summary>
    public interface IPreExecutionChecker
    {
        /// <summary>
        /// Do PreCheck sequence in one call. Hides the details of actual implementation.
        /// 
        /// Needed to make some derived classes work.
        /// 
        /// optionally override RestoreAfterFailedCheck in derived classes to
        /// recover from the state of the failed check.
        /// </summary>
        /// <param name="engine">enginge to act on</param>
        /// <param name="session">session to execute</param>
        /// <param name="rules">rules to follow</param>
        /// <param name="checkPlateBeforeExecution">is plate check performed before execution</param>
        /// <param name="information">list of events that happened to be logged</param>
        /// <returns>true if execution can begin</returns>
        bool PreCheck(IExecutionEngine engine, Session session, IProtocolRules rules, bool checkPlateBeforeExecution, out IList<PreExecutionInformation> information);

        /// <summary>
        /// Same signature as PreCheck; takes the protocol in the prefill stage described above.
        /// </summary>
        bool Fetch(IExecutionEngine engine, Session session, IProtocolRules rules, bool checkPlateBeforeExecution, out IList<PreExecutionInformation> information);

        /// <summary>
        /// Check implementation
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="session"></param>
        /// <param name="rules"></param>
        /// <param name="checkPlateBeforeExecution"></param>
        /// <param name="information"></param>
        /// <returns></returns>
        bool Check(IExecutionEngine engine, Session session, IProtocolRules rules, bool checkPlateBeforeExecution, out IList<PreExecutionInformation> information);

        /// <summary>
        /// Called when the pre-execution fails and leaves the host PC and the instrument in unknown stages
        /// Allow the implementing class to help in recovering from failed PreCheck
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="session"></param>
        /// <param name="rules"></param>
        /// <param name="checkPlateBeforeExecution"></param>
        void RestoreAfterFailedCheck(IExecutionEngine engine, Session session, IProtocolRules rules, bool checkPlateBeforeExecution);
    }
}
