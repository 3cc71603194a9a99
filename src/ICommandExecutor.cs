using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The public interface of a command executor that takes instructions
    /// to ask the instrument for events or to configure instrument settings.
    /// </summary>
    public interface ICommandExecutor 
    {
        /// <summary>
        /// Occurs when the executor ist waiting for the instrument.
        /// </summary>
        event EventHandler Waiting;

        ///<summary>
        /// Executes a command immediately ignoring all queues
        /// <param name="command">The command to be executed.</param>
        ///</summary>        
        void ExcuteImmediately(IAction command);

        /// <summary>
        /// Adds command to run next. Commands are stored in a queue.
        /// </summary>
        /// <param name="command">The command to be added.</param>
        void AddTask(IAction command);

        /// <summary>
        /// Determines whether the command executor has tasks.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this this command executor has tasks; otherwise, <c>false</c>.
        /// </returns>
        bool HasTasks();

        /// <summary>
        /// Sends last command again.
        /// </summary>
        void SendAgain();

        /// <summary>
        /// Stops execution after waiting and current command terminated.
        /// </summary>
        void Stop();

        /// <summary>
        /// Stops executing and deletes all tasks.
        /// </summary>
        void Clear();
    }
}
