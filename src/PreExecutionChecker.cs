using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Base class for all prechecker implementers
    /// </summary>
    /// <typeparam name="TRules">the protocol rules type</typeparam>
    public class PreExecutionChecker<TRules> : IPreExecutionChecker
        where TRules : IProtocolRules
    {
        /// <summary>
        /// Executes a pre execution check for the session.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="session">The session.</param>
        /// <param name="rules">The rules.</param>
        /// <param name="checkPlateBeforeExecution">if set to <c>true</c> [check plate before execution].</param>
        /// <param name="information">The information.</param>
        /// <returns>
        /// true if the check succeeded, false if the system was not ready to execute the protocol.
        /// </returns>
        /// <exception cref="System.ArgumentException">PreExecutionChecker: ProtocolRules is null or not of type ''</exception>
        public bool PreCheck(IExecutionEngine engine, Session session, IProtocolRules rules, bool checkPlateBeforeExecution, out IList<PreExecutionInformation> information)
        {
            // Null rules and rules of the wrong type throw the same ArgumentException.
            if (this.IsDefaultValue(rules) || !(rules is TRules))
            {
                throw new ArgumentException(string.Format("PreExecutionChecker: ProtocolRules is null or not of type '{0}'", typeof(TRules)));
            }

            List<PreExecutionInformation> informations = new List<PreExecutionInformation>();
            // The list is made here, so overrides always get a non-null list to add to.
            bool ret = this.PreCheck(engine, session, (TRules)rules, checkPlateBeforeExecution, informations);

            // Callers always get a list back, empty when the override adds nothing.
            information = informations;
            return ret;
        }

        /// <summary>
        /// Executes the checker specific fetching.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="session">The session.</param>
        /// <param name="rules">The rules.</param>
        /// <param name="checkPlateBeforeExecution">if set to <c>true</c> [check plate before execution].</param>
        /// <param name="information">Some information that can be used for preparing a protocol (optional).</param>
        /// <returns>
        /// true if the check succeeded, false if the system was not ready to execute the protocol
        /// </returns>
        public bool Fetch(IExecutionEngine engine, Session session, IProtocolRules rules, bool checkPlateBeforeExecution, out IList<PreExecutionInformation> information)
        {
            if (this.IsDefaultValue(rules) || !(rules is TRules))
            {
                throw new ArgumentException(string.Format("PreExecutionChecker: ProtocolRules is null or not of type '{0}'", typeof(TRules)));
            }

            List<PreExecutionInformation> informations = new List<PreExecutionInformation>();
            // Each public entry point only checks the rules type and forwards to its protected
            // override.
            bool ret = this.Fetch(engine, session, (TRules)rules, checkPlateBeforeExecution, informations);

            information = informations;
            return ret;
        }

        /// <summary>
        /// Executes the checker specific check.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="session">The session.</param>
        /// <param name="rules">The rules.</param>
        /// <param name="checkPlateBeforeExecution">if set to <c>true</c> [check plate before execution].</param>
        /// <param name="information">The information.</param>
        /// <returns>
        /// true if the check succeeded, false if the system was not ready to execute the protocol.
        /// </returns>
        public bool Check(IExecutionEngine engine, Session session, IProtocolRules rules, bool checkPlateBeforeExecution, out IList<PreExecutionInformation> information)
        {
            if (this.IsDefaultValue(rules) || !(rules is TRules))
            {
                throw new ArgumentException(string.Format("PreExecutionChecker: ProtocolRules is null or not of type '{0}'", typeof(TRules)));
            }

            List<PreExecutionInformation> informations = new List<PreExecutionInformation>();
            // Overrides that return false should add information explaining why.
            bool ret = this.Check(engine, session, (TRules)rules, checkPlateBeforeExecution, informations);

            information = informations;
            return ret;
        }

        /// <summary>
        /// Restores the system after a failed check.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="session">The session.</param>
        /// <param name="rules">The rules.</param>
        /// <param name="checkPlateBeforeExecution">if set to <c>true</c> [check plate before execution].</param>
        /// <exception cref="System.ArgumentException">PreExecutionChecker: ProtocolRules is null or not of type ''</exception>
        public virtual void RestoreAfterFailedCheck(IExecutionEngine engine, Session session, IProtocolRules rules, bool checkPlateBeforeExecution)
        {
            if (this.IsDefaultValue(rules) || !(rules is TRules))
            {
                throw new ArgumentException(string.Format("PreExecutionChecker: ProtocolRules is null or not of type '{0}'", typeof(TRules)));
            }

            // Restore gets the same typed rules as the checks.
            this.Restore(engine, session, (TRules)rules, checkPlateBeforeExecution);
        }

        /// <summary>
        /// Override to add specific check steps implemented in a checker
        /// </summary>
        /// <param name="engine">the execution engine</param>
        /// <param name="session">the session</param>
        /// <param name="rules">the typed protocol rules</param>
        /// <param name="checkPlateBeforeExecution">whether to do a plate check</param>
        /// <param name="information">failure information: if false is returned and you want to consume this, provide it with useful information</param>
        /// <returns>true if the check succeeded</returns>
        protected virtual bool Check(IExecutionEngine engine, Session session, TRules rules, bool checkPlateBeforeExecution, List<PreExecutionInformation> information)
        {
            // The base check always passes; derived checkers override only the stages they need.
            return true;
        }

        /// <summary>
        /// Override to add specific fetch step implemented in a checker
        /// </summary>
        /// <param name="engine">the execution engine</param>
        /// <param name="session">the session</param>
        /// <param name="rules">the typed protocol rules</param>
        /// <param name="checkPlateBeforeExecution">whether to do a plate check</param>
        /// <param name="information">Some information that can be used for preparing a protocol (optional).</param>
        /// <returns>true if the fetch succeeded</returns>
        protected virtual bool Fetch(IExecutionEngine engine, Session session, TRules rules, bool checkPlateBeforeExecution, List<PreExecutionInformation> information)
        {
            return true;
        }

        /// <summary>
        /// Override to add specific precheck steps implemented in a checker
        /// </summary>
        /// <param name="engine">the execution engine</param>
        /// <param name="session">the session</param>
        /// <param name="rules">the typed protocol rules</param>
        /// <param name="checkPlateBeforeExecution">whether to do a plate check</param>
        /// <param name="information">failure information: if false is returned and you want to consume this, provide it with useful information</param>
        /// <returns>true if the check succeeded</returns>
        protected virtual bool PreCheck(IExecutionEngine engine, Session session, TRules rules, bool checkPlateBeforeExecution, List<PreExecutionInformation> information)
        {
            return true;
        }

        /// <summary>
        /// Override to add specific restore steps implemented in a checker
        /// </summary>
        /// <param name="engine">the execution engine</param>
        /// <param name="session">the session</param>
        /// <param name="rules">the typed protocol rules</param>
        /// <param name="checkPlateBeforeExecution">whether to do a plate check</param>
        protected virtual void Restore(IExecutionEngine engine, Session session, TRules rules, bool checkPlateBeforeExecution)
        {
        }

        /// <summary>
        /// Whether the value is a default value
        /// </summary>
        /// <typeparam name="T">the declared type</typeparam>
        /// <param name="value">the value of an instance</param>
        /// <returns>true if it is the default value</returns>
        private bool IsDefaultValue<T>(T value)
        {
            // For a reference type this is a null check.
            return EqualityComparer<T>.Default.Equals(value, default(T));
        }
    }
}
