using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Public interface for execution of protocols.
    /// </summary>
    public interface IExecutionFacade : IFacade, IDisposable
    {
        #region Events

        /// <summary>
        /// Occurs when pre execution check should be done.
        /// </summary>
        event EventHandler<GenericEvent<IList<PreExecutionInformation>>> PreExecutionCheckEvent;

        /// <summary>
        /// Occurs when instrument should abort the session.
        /// </summary>
        event EventHandler<GenericEvent<bool>> AbortEvent;

        /// <summary>
        /// A error occured while executing the current step.
        /// </summary>
        event EventHandler<ExecutionErrorEventArgs> ExecutionError;

        /// <summary>
        /// Occurs when user has interacted with session.
        /// </summary>
        event EventHandler<GenericEvent<bool>> HandlerUserActionEvent;

        /// <summary>
        /// Occurs when new response from instrument occurs.
        /// </summary>
        event EventHandler<ResponseEventArgs> NewResponse;

        /// <summary>
        /// Occurs when session is executed.
        /// </summary>
        event EventHandler<SessionExecutedEventArgs> SessionExecuted;

        /// <summary>
        /// Occurs when user should do interaction.
        /// </summary>
        event EventHandler<UserActionEventArgs> UserActionRequired;

        /// <summary>
        /// Occurs when session is aborted.
        /// </summary>
        event EventHandler<SessionAbortedEventArgs> SessionAborted;

        /// <summary>
        /// Occurs when communication error has been occured.
        /// </summary>
        event EventHandler<CommunicationMessageEventArgs> CommunicationError;

        /// <summary>
        /// The status code has been changed2.
        /// </summary>
        event EventHandler<StepStartedEventArgs> StepStarted;

        /// <summary>
        /// The status code has been changed2.
        /// </summary>
        event EventHandler<StepEndedEventArgs> StepEnded;

        /// <summary>
        /// Occurs when a new loop iteration starts.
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
        /// Handlers the user action.
        /// </summary>
        /// <param name="actionPackage">The action package.</param>
        /// <returns>Could we handle the user action.</returns>
        Task<bool> HandlerUserAction(IUserActionPackage actionPackage);

        /// <summary>
        /// Runs the pre execution checks.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="rules">The protocol rules.</param>
        /// <returns>Pre execution checks.</returns>
        Task<IList<PreExecutionInformation>> RunPreExecutionChecks(Session session, IProtocolRules rules);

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
        /// Aborts the session.
        /// </summary>
        /// <param name="abortType">Type of the abort.</param>
        /// <returns>Could we abort.</returns>
        Task<bool> Abort(AbortType abortType);

        /// <summary>
        /// Gets the current step id.
        /// </summary>
        /// <returns>current step id</returns>
        Task<Guid> GetCurrentStepId();

        /// <summary>
        /// Sends command to pause or continue execution, forwarded to instrument
        /// </summary>
        /// <param name="pause">Setting flag for pause</param>
        /// <returns>Task to indicate the command has been sent</returns>
        Task Pause(bool pause);

        /// <summary>
        /// Determines whether the engine is executing.
        /// </summary>
        /// <returns>true if the engine is executing</returns>
        bool IsEngineExecuting();

        /// <summary>
        /// Determines whether the instrument execution is paused.
        /// </summary>
        /// <returns>true if the current execution is set to pause</returns>
        bool HasPause();

        /// <summary>
        /// Sets the engine.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        /// <returns>Task to init the connection to be done.</returns>
        Task<bool> SetEngine(string serial);


        /// <summary>
        /// Release the engine.
        /// </summary>
        /// <returns>Could we release the engine.</returns>
        Task<bool> ReleaseEngine();

        /// <summary>
        /// Determines whether this instance has a valid engine.
        /// </summary>
        /// <returns>
        /// determines whether this instance has a valid engine.
        /// </returns>
        bool HasEngine();
        #endregion
    }
}
