using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Complete interface to session and step execution and command sending to the instrument. It abstracts all protocol specific communication and initiates the instrument and session.
    /// </summary>
    public interface IExecutionEngine : IDisposable
    {
        #region Events

        /// <summary>
        /// Occurs when a new command line is received from the instrument.
        /// </summary>
        event EventHandler<ResponseEventArgs> NewResponse;

        /// <summary>
        /// Occurs when a session has been executed.
        /// </summary>
        event EventHandler<SessionExecutedEventArgs> SessionExecuted;

        /// <summary>
        /// A error occured while executing the current step.
        /// </summary>
        event EventHandler<ExecutionErrorEventArgs> ExecutionError;

        /// <summary>
        /// Occurs when a command has been sent.
        /// </summary>
        event EventHandler<StringCommandEventArgs> SentCommand;

        /// <summary>
        /// Occurs if a communication error occured.
        /// </summary>
        event EventHandler<CommunicationMessageEventArgs> CommunicationError;

        /// <summary>
        /// Occurs when a user action is needed.
        /// </summary>
        event EventHandler<UserActionEventArgs> UserAction;

        /// <summary>
        /// Occurs for step log. Has all the run log data to be be logged for an event. 
        /// </summary>
        event EventHandler<RunLogEventArgs> RunLogEvent;

        /// <summary>
        /// Holds the step for duration with additional information.
        /// </summary>
        event EventHandler<DurationWaitEventArgs> DurationWait;

        /// <summary>
        /// The status code has been changed
        /// </summary>
        event EventHandler<StepStartedEventArgs> StepStarted;

        /// <summary>
        /// The status code has been changed.
        /// </summary>
        event EventHandler<StepEndedEventArgs> StepEnded;

        /// <summary>
        /// Occurs when a handshake has been done.
        /// </summary>
        event EventHandler<HandshakeDoneEventArgs> HandshakeDone;

        /// <summary>
        /// Occurs when a session has been aborted.
        /// </summary>
        event EventHandler<SessionAbortedEventArgs> SessionAborted;

        /// <summary>
        /// Occurs when the instrument procedure is called.
        /// </summary>
        event EventHandler<InstrumentProcedureEventArgs> InstrumentProcedure;

        /// <summary>
        /// Occurs when the instrument has quit protocol. Handled is as of abort.
        /// </summary>
        event EventHandler<SessionAbortedEventArgs> QuitFromInstrument;

        /// <summary>
        /// Occurs when the instrument has Aborted protocol. Handled is as of abort.
        /// </summary>
        event EventHandler<SessionAbortedEventArgs> AbortFromInstrument;

        /// <summary>
        /// Occurs when the iteration of the instrument changes
        /// </summary>
        event EventHandler<StepIterationChangedEventArgs> CurrentLoopIteration;

        /// <summary>
        /// Occurs when the instrument has an update on any of the capability data.
        /// </summary>
        event EventHandler<InstrumentDomainModelUpdatedEventArgs> InstrumentDomainModelUpdatedEvent;

        #endregion

        /// <summary>
        /// Gets the intance of protocol runner.
        /// </summary>
        IProtocolRunner ProtocolRunner { get; }

        /// <summary>
        /// Gets the information of the instrument.
        /// </summary>
        /// <returns></returns>
        Instrument GetInstrument();

        /// <summary>
        /// Gets the actual instrument that holds the connection implementation for the engine.
        /// </summary>
        /// <returns>The instance of the instrument that is used in the engine.</returns>
        IInstrument GetActualInstrument();

        /// <summary>
        /// Sets the generate communications log.
        /// </summary>
        /// <param name="onOff">if set to <c>true</c> logging will be done.</param>
        void SetGenerateCommunicationsLog(bool onOff);

        /// <summary>
        /// Initializes the connection and sends a hand shake sequence
        /// </summary>
        /// <returns><c>true</c> if the initialization was succesfull, <c>false</c> otherwise</returns>
        bool InitializeConnection();

        /// <summary>
        /// Disconnect this instance for the handshake sequence.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Closes/ByeBye the connection.
        /// </summary>
        /// <returns></returns>
        bool CloseConnection();

        /// <summary>
        /// Executes the instrument procedure.
        /// </summary>
        /// <param name="procedure">The procedure.</param>
        /// <returns>returns false if the procedure execution fails</returns>
        bool ExecuteInstrumentProcedure(IInstrumentProcedure procedure);

        /// <summary>
        /// Executes a command immediately ignoring all queues.
        /// <param name="command">Command to be executed.</param>
        /// </summary>
        void ExecuteImmediately(IInstrumentCommand command);

        /// <summary>
        /// Executes the session.
        /// </summary>
        /// <param name="session">The session to execute.</param>
        /// <param name="leavePlateInAfterExecution">if set to <c>true</c> plate is leaved in the instrument.</param>
        /// <param name="trayZHeight">The plate adapter height in reader.</param>
        /// <param name="useOpticalResponseCorrection">Optical Response Correction</param>
        /// <param name="checkPlateInserted">Should plate insertion be checked before moving plate in, for plate detection based on SOP</param>
        /// <returns>
        /// Returns <c>false</c> if the execution has been aborted, otherwise <c>true</c>
        /// </returns>
        bool ExecuteSession(Session session, bool leavePlateInAfterExecution, decimal trayZHeight = 0, bool useOpticalResponseCorrection = false, bool checkPlateInserted = false);

        /// <summary>
        /// Determines whether the engine is executing currently.
        /// </summary>
        /// <returns></returns>
        bool Executing();

        /// <summary>
        /// Handles user action.
        /// </summary>
        /// <param name="userActionPackage">The user action package.</param>
        void HandleUserAction(IUserActionPackage userActionPackage);

        /// <summary>
        /// Aborts the execution with the given abort type.
        /// </summary>
        /// <param name="abortType">Type of the abort.</param>
        /// <param name="response">If the abort type is a response, the response is given.</param>
        void Abort(AbortType abortType, IResponse response = null);

        /// <summary>
        /// Handles the connection lost event with the instrument.
        /// </summary>
        void HandleConnectionLost();

        /// <summary>
        /// Determines whether the execution engine has a continues connection with the instrument.
        /// </summary>
        bool IsConnected();

        /// <summary>
        /// Denotes if the currenctly executing step is still sedning commands to the instrument.
        /// </summary>
        /// <returns></returns>
        bool TakingCommands();

        /// <summary>
        /// Gets the current step id.
        /// </summary>
        /// <returns>Unique Id of the current step.</returns>
        Guid GetCurrentStepId();

        /// <summary>
        /// Performs the post handshake model update in the instrumentby merging user recorded data
        /// in file with the default capabilites in the instrument driver mdoel.
        /// </summary>
        /// <param name="instrumentFromDb">The instrument from database.</param>
        void PostHandshakeModelUpdate(Instrument instrumentFromDb);

        /// <summary>
        /// Sends  back-end specific error acknowledge command to connected insturment to aknowledge that Error handling has been done.
        /// </summary>
        void SendEak();

        /// <summary>
        /// process to run incase the MIP app itself is being closed
        /// </summary>
        void AppShutDown();

        /// <summary>
        /// MIP-2027
        /// Determins whether the Instrument needs a special method to reach the state of handhsake during initialization
        /// Eg: Need to open the door after sending command to move to the Hello screen.
        /// </summary>
        /// <returns>True if the insturment needs a special process to reach the handshake state</returns>
        bool HasSpecialShutdown();

        /// <summary>
        /// MIP-2009
        /// Execution is sent into pause if pause is true; if false, the paused execution is continued.
        /// </summary>
        /// <param name="pause">Setting flag for pause</param>
        void PauseExecution(bool pause);

        /// <summary>
        /// MIP-2009
        /// Determines whether the protocol run has been paused.
        /// </summary>
        /// <returns>True if the execution is paused</returns>
        bool HasPauseExecution();

        /// <summary>
        /// Gets triggered after instrument Hanshake has been done
        /// </summary>
        /// <param name="instrumentFromDb">Storrd capability data from the DB</param>
        void InstrumentDomainModelUpdated(Instrument instrumentFromDb);

        /// <summary>
        /// Gets the beam type of the instrument, based on capabilities
        /// </summary>
        /// <returns>A tuple holding the result and the beam type</returns>
        Tuple<bool, BeamType> GetBeamType();

        /// <summary>
        /// Wrties to instrument log file if the property is enabled
        /// </summary>
        /// <param name="msg">the message to write</param>
        /// <param name="direction">the direction of the message; -->PC ; <--Plate</param>
        void WriteInstrumentLog(string msg, string direction = null);
    }
}
