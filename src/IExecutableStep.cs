using System;
using System.Collections.Generic;
using System.Threading;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Additional information for instthe backend to execute a protocol step
    /// </summary>
    public interface IExecutableStep
    {
        #region Event handlers

        /// <summary>
        /// Occurs when a step has started.
        /// </summary>
        event EventHandler<StepStartedEventArgs> StepStarted;

        /// <summary>
        /// Occurs when a step has ended.
        /// </summary>
        event EventHandler<StepEndedEventArgs> StepEnded;

        /// <summary>
        /// Duration wait event
        /// </summary>
        event EventHandler<DurationWaitEventArgs> DurationWait;

        /// <summary>
        /// A error occured while executing the current step.
        /// </summary>
        event EventHandler<ExecutionErrorEventArgs> ExecutionError;

        /// <summary>
        /// The iteration changed event
        /// </summary>
        event EventHandler<StepIterationChangedEventArgs> StepIterationChanged;
        #endregion

        /// <summary>
        /// Gets the unique id of the step.
        /// </summary>
        /// <value>
        /// The unique id of the step.
        /// </value>
        Guid Id { get; }

        /// <summary>
        /// Gets the domain step.
        /// </summary>
        /// <value>
        /// The domain step.
        /// </value>
        IProtocolStep DomainStep { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is executed.
        /// </summary>
        /// <value><c>true</c> if this instance is executed; otherwise, <c>false</c>.</value>
        bool IsExecuted { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is user action.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is user action; otherwise, <c>false</c>.
        /// </value>
        bool IsUserAction { get; }

        /// <summary>
        /// Gets a value indicating whether this instance requires action.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance requires action; otherwise, <c>false</c>.
        /// </value>
        bool RequireAction { get; set; }

        /// <summary>
        /// Attach the commands belongs to this step to the given list.
        /// </summary>
        /// <param name="commands">The commands.</param>
        /// <returns>True if steps that should be added; otherwise, false</returns>
        bool GetCommands(List<ICommandInformation> commands);

        /// <summary>
        /// Callback to handle the reply of the previous command. For steps with only one command this is the beginend reply.
        /// </summary>
        /// <param name="response">The reply.</param>
        /// <param name="token">The cancelation token</param>
        /// <returns>True if we have to clear the commands; otherwise, false</returns>
        bool HandleReply(IResponse response, CancellationToken token);

        /// <summary>
        /// Determines whether the step has optional steps and returns them.
        /// </summary>
        /// <param name="steps">The steps.</param>
        /// <returns>
        /// <c>true</c> if the step has optional steps; otherwise, <c>false</c>.
        /// </returns>
        bool HasOptionalSteps(out Queue<IExecutableStep> steps);

        /// <summary>
        /// Creates the error acknowledge command.
        /// </summary>
        /// <returns>EAK command</returns>
        ICommandInformation CreateErrorAcknowledgeCmd();

        /// <summary>
        /// Gets the user action if the step is a user action step. In any other case returns null.
        /// </summary>
        /// <returns>The user action package.</returns>
        IUserActionPackage GetUserAction();

        /// <summary>
        /// Handles the user action and determines whether the step has been handled by the user.
        /// </summary>
        /// <param name="userActionPackage">The user action package.</param>
        /// <returns><c>true</c> if the step can be continued otherwise returns <c>false</c></returns>
        bool HandleUserAction(IUserActionPackage userActionPackage);
    }
}
