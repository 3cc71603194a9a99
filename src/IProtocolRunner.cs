using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Execution service interface for executing sessions on the instrument
    /// </summary>
    public interface IProtocolRunner
    {
        /// <summary>
        /// Raised when a session starts running.
        /// </summary>
        event EventHandler<SessionStartedEventArgs> SessionStarted;
        /// <summary>
        /// Raised when a session finishes.
        /// </summary>
        event EventHandler<SessionExecutedEventArgs> SessionExecuted;
        /// <summary>
        /// Raised on an execution error.
        /// </summary>
        event EventHandler<ExecutionErrorEventArgs> ExecutionError;
        /// <summary>
        /// Raised when a step starts.
        /// </summary>
        event EventHandler<StepStartedEventArgs> StepStarted;
        /// <summary>
        /// Raised when a step ends.
        /// </summary>
        event EventHandler<StepEndedEventArgs> StepEnded;
        /// <summary>
        /// Raised while waiting for a duration to pass.
        /// </summary>
        event EventHandler<DurationWaitEventArgs> DurationWait;
        /// <summary>
        /// Raised when a session is aborted.
        /// </summary>
        event EventHandler<SessionAbortedEventArgs> SessionAborted;
        /// <summary>
        /// Raised when the loop iteration changes.
        /// </summary>
        event EventHandler<StepIterationChangedEventArgs> CurrentLoopIteration;

        /// <summary>
        /// Layout used while running.
        /// </summary>
        PlateLayout PlateLayout { set; get; }

        /// <summary>
        /// Gets the current executing step
        /// </summary>
        /// <returns>Current executing step, can't be null</returns>
        IExecutableStep GetCurrentStep();

        /// <summary>
        /// Gets the next step to execute
        /// </summary>
        /// <returns>Next step to execute, can be null if there is no step left to execute</returns>
        IExecutableStep GetNextStep();

        /// <summary>
        /// requestId ties the command to the IResponse.RequestId of its reply.
        /// </summary>
        ICommandInformation GetNextCommand(int requestId);

        /// <summary>
        /// Call before GetNextCommand.
        /// </summary>
        Boolean HasNextCommand();

        /// <summary>
        /// Determines if the execution engine is waiting for a user action or not
        /// </summary>
        /// <returns>True if a user action is required, false otherwise</returns>
        Boolean IsWaitingUserAction();

        /// <summary>
        /// Gets the different used defined actions accepted by the execution engine
        /// </summary>
        /// <returns></returns>
        IUserActionPackage GetUserActionPackage();

        /// <summary>
        /// Handles the user action sent from the GUI
        /// </summary>
        void HandleUserAction(IUserActionPackage userActionPackage);

        /// <summary>
        /// Adds a collection to the first (head) of the StepsToExecute
        /// </summary>
        /// <param name="steps">The list to be put in position 0 (first)</param>
        void AddFirst(IEnumerable<IExecutableStep> steps);

        /// <summary>
        /// Adds a step to the first (head) of the StepsToExecute
        /// </summary>
        /// <param name="step">The step to be put in position 0 (first)</param>
        void AddFirst(IExecutableStep step);

        /// <summary>
        /// Adds a collection to the last (tail) of the StepsToExecute
        /// </summary>
        /// <param name="steps">The list to be put in the last position</param>
        void AddLast(IEnumerable<IExecutableStep> steps);

        /// <summary>
        /// Adds a step to the last (tail) of the StepsToExecute
        /// </summary>
        /// <param name="step">The step to be put in the last position</param>
        void AddLast(IExecutableStep step);

        /// <summary>
        /// Handles the reply received from the instrument.
        /// Once reply from host reaches here, it is evaluated and handled appropriately
        /// by the Execution Engine.
        /// </summary>
        /// <param name="response">The response received from the instrument</param>
        /// <returns>true if successful</returns>
        bool HandleReply(IResponse response);

        /// <summary>
        /// Prepares the Execution Engine for executing a new session.
        /// </summary>
        /// <param name="session">The session to be executed</param>
        /// <param name="leavePlateInAfterExecution">True if the plate should remain in the protocol after execution stops, false otherwise</param>
        /// <param name="trayZHeight">A trayZHeight override for a pre-run to get the runtime z height</param>
        /// <param name="useOpticalResponseCorrection">Flag to indicate whether OpticalResponseCorrection is to be disabled for verification</param>
        /// <returns>True if the initialization is successful. False otherwise</returns>
        bool InitializeExecution(
            Session session,
            bool leavePlateInAfterExecution,
            Decimal trayZHeight = 0,
            bool useOpticalResponseCorrection = false,
            bool checkPlateInserted = false);

        /// <summary>
        /// True if some the execution engine is currently running
        /// </summary>
        /// <returns></returns>
        Boolean IsRunning();

        /// <summary>
        /// Aborts the current execution
        /// </summary>
        /// <param name="abortType">Mechanical or software abort</param>
        /// <param name="response">The response that caused the abort if any</param>
        void Abort(AbortType abortType, IResponse response = null);

        /// <summary>
        /// Handles the event when host system's connection is lost with the instrument.
        /// </summary>
        void HandleConnectionLost();
    }
}
