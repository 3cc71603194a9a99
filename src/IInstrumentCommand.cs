using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Command executive interface. Extends the <see cref="IAction"/> interface to handle executing related events and properties.
    /// </summary>
    public interface IInstrumentCommand : IAction
    {
        /// <summary>
        /// Occurs when the command is executing.
        /// </summary>
        event EventHandler Executing;

        /// <summary>
        /// Occurs when the command has been sent successfully to the instrument communicator.
        /// </summary>
        event EventHandler CommandSent;

        /// <summary>
        /// Occurs when the defined time that corresponds to the maximum time in which the instrument reply arrives has been elapsed without receiving a complete reply.
        /// </summary>
        event EventHandler TimeOutElapsed;

        /// <summary>
        /// Occurs when the command has been executed.
        /// </summary>
        event EventHandler Executed;

        /// <summary>
        /// Gets the type of the command.
        /// </summary>
        /// <value>
        /// The type of the command.
        /// </value>
        CommandType CommandType { get; }

        /// <summary>
        /// Gets the command identifier.
        /// </summary>
        /// <value>
        /// The command id.
        /// </value>
        Guid CommandId { get; }

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        ICommandInformation Command { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IInstrumentCommand"/> is last command.
        /// </summary>
        /// <value>
        ///   <c>true</c> if last command; otherwise, <c>false</c>.
        /// </value>
        bool IsLastCommand { get; set; }

        /// <summary>
        /// Gets or sets the first reply action.
        /// </summary>
        /// <value>
        /// The reply action.
        /// </value>
        Action FirstReplyAction { get; set; }    

        /// <summary>
        /// Gets or sets the reply action.
        /// </summary>
        /// <value>
        /// The reply action.
        /// </value>
        Action<IResponse> ReplyAction { get; set; }    

        /// <summary>
        /// Determines the command has been executed, if the command is going to wait for a reply. 
        /// </summary>
        /// <param name="response">The response.</param>
        void ReplyReceived(IResponse response = null);

        /// <summary>
        /// Handles the command execution end.
        /// </summary>
        /// <param name="isError">if set to <c>true</c> if the complete response has an error.</param>
        /// <param name="isWarning">if set to <c>true</c> if the complete response has a warning.</param>
        /// <param name="errorCode">if there a error the error code if provided.</param>
        void HandleEnd(bool isError, bool isWarning, int errorCode);
    }
}
