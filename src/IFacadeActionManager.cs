using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface which covers the actions of all facades.
    /// </summary>
    public interface IFacadeActionManager
    {
        /// <summary>
        /// Occurs when the instrument should abort the current procedure. This event is raised in the MIP Facade.
        /// </summary>
        event EventHandler Waiting;

        #region properties

        /// <summary>
        /// Gets the count of actions that are ready to be done.
        /// </summary>
        int AcceptedTasks { get; }

        /// <summary>
        /// Gets the count of actions that are active.
        /// </summary>
        int ActiveTasks { get; }

        /// <summary>
        /// Determines whether facade is waiting for the instrument.
        /// </summary>
        bool IsWaiting { get; }

        #endregion

        #region method

        /// <summary>
        /// Adds a task to the facade action manager.
        /// </summary>
        /// <param name="sender">The facade that calls the action.</param>
        /// <param name="task">The task to be handeld by the action manager.</param>
        void AddTask(IFacade sender, Task task);

        /// <summary>
        /// Removes the task from the given facade.
        /// </summary>
        /// <param name="sender">The facade that wants to remove a task.</param>
        /// <param name="task">The task that has to be removed.</param>
        void RemoveTask(IFacade sender, Task task);

        /// <summary>
        /// Gets all tasks for the given facade.
        /// </summary>
        /// <param name="sender">The facade that wants to get their tasks.</param>
        /// <returns>
        /// List of tasks that are getting for the given facade.
        /// </returns>
        IList<Task> GetTasks(IFacade sender);

        /// <summary>
        /// Determines whether this instance is ready to get sessions.
        /// </summary>
        /// <returns>
        /// True if session browser is ready.
        /// </returns>
        bool IsGetSessionReady();

        /// <summary>
        /// Set Sessions are ready.
        /// </summary>
        void SetGetSessionReady();

        /// <summary>
        /// Removes the facade, if facade has been removed.
        /// </summary>
        /// <param name="facade">The facade.</param>
        void RemoveFacade(IFacade facade);

        #endregion
    }
}
