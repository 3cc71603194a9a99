using System;
using System.Collections.Generic;
using Brimerel.MIP.Common.Modularity;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Public interface for execution of sessions.
    /// </summary>
    public interface IExecutionService : IApplicationService, IDisposable
    {
        #region Events

        /// <summary>
        /// Occurs when new response from instrument occurs.
        /// </summary>
        event EventHandler<ResponseEventArgs> NewResponse;

        /// <summary>
        /// Occurs when session is executed.
        /// </summary>
        event EventHandler<SessionExecutedEventArgs> SessionExecuted;

        /// <summary>
        /// A error occured while executing the current step.
        /// </summary>
        event EventHandler<ExecutionErrorEventArgs> ExecutionError;

        /// <summary>
        /// Occurs when user should do interaction.
        /// </summary>
        event EventHandler<UserActionEventArgs> UserAction;

        /// <summary>
        /// Occurs when session is aborted.
        /// </summary>
        event EventHandler<SessionAbortedEventArgs> SessionAborted;

        /// <summary>
        /// Occurs when communication error has been occured.
        /// </summary>
        event EventHandler<CommunicationMessageEventArgs> CommunicationError;

        /// <summary>
        /// The status code has been changed.
        /// </summary>
        event EventHandler<StepStartedEventArgs> StepStarted;

        /// <summary>
        /// The status code has been changed.
        /// </summary>
        event EventHandler<StepEndedEventArgs> StepEnded;

        /// <summary>
        /// Holds the step for duration with additional information.
        /// </summary>
        event EventHandler<StepIterationChangedEventArgs> CurrentLoopIteration;

        /// <summary>
        /// Occurs when the instrument has quit protocol. Handled is as of abort.
        /// </summary>
        event EventHandler<SessionAbortedEventArgs> QuitFromInstrument;

        /// <summary>
        /// Occurs when application is finished writing Results, qc, dump and signay data.
        /// </summary>
        event EventHandler AllDataSaved;
        #endregion

        #region Observables

        /// <summary>
        /// Gets the instrument responses.
        /// </summary>
        IObservable<IResponse> Responses { get; }

        /// <summary>
        /// Gets the step wise errors
        /// </summary>
        IObservable<ExecutionLog> RunLogDatas { get; }

        #endregion

        #region methods

        /// <summary>
        /// Runs the pre execution checks.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="rules">The protocol rules.</param>
        /// <param name="information">The pre execution informations.</param>
        /// <returns>Could all pre execution checks be done.</returns>
        bool RunPreExecutionChecks(Session session, IProtocolRules rules, out IList<PreExecutionInformation> information);

        /// <summary>
        /// Prepares the session for execution.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="protocolStepsInOrder">The measurement steps in order. </param>
        /// <returns>Could the session be prepared.</returns>
        Task<bool> ExecuteSessionPrepare(Session session, List<Guid> protocolStepsInOrder = null);

        /// <summary>
        /// Executes the session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>Could we execute the session.</returns>
        bool ExecuteSession(Session session);

        /// <summary>
        /// Handlers the user action.
        /// </summary>
        /// <param name="userActionPackage">The user action package.</param>
        void HandleUserAction(IUserActionPackage userActionPackage);

        /// <summary>
        /// Aborts the session.
        /// </summary>
        /// <param name="abortType">Type of the abort.</param>
        void Abort(AbortType abortType);

        /// <summary>
        /// Determines whether the engine is executing.
        /// </summary>
        /// <returns>True if the engine is executing</returns>
        bool IsEngineExecuting();

        /// <summary>
        /// Gets the current step id.
        /// </summary>
        /// <returns>Unique id of the current executing step.</returns>
        Guid GetCurrentStepId();

        /// <summary>
        /// Sets the engine
        /// </summary>
        /// <param name="engine">The instance of Execution Engine to be set.</param>
        void SetEngine(IExecutionEngine engine);

        /// <summary>
        /// Gets the serial number from connection to force setup the service and engine.
        /// </summary>
        /// <returns>Instrument serial number.</returns>
        string SerialNumber();

        /// <summary>
        /// Sends command to pause or continue execution, forwarded to instrument
        /// </summary>
        /// <param name="pause">Setting flag for pause</param>
        void Pause(bool pause);

        /// <summary>
        /// Determines whether the instrument execution is paused.
        /// </summary>
        /// <returns>True if the instrument execution is paused.</returns>
        bool HasPause();

        #endregion
    }
}
