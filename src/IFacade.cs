using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Facade to access the client for frist level information about states or cancel operations
    /// </summary>
    public interface IFacade : IDisposable
    {
        /// <summary>
        /// Gets  a value indicating whether this instance is active.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is working.
        /// Working means that the action of the facade is still running on another thread. 
        /// </summary>
        bool IsWorking { get; }

        /// <summary>
        /// Cancel the tasks that are running in the current facade.
        /// </summary>
        void CancelTasks();

        #region Events

        /// <summary>
        /// Occurs when the state of the facade changed.
        /// </summary>
        event EventHandler<ExceptionEvent> ExceptionCaught;

        /// <summary>
        /// Occurs when the state of the facade changed from active to inactive or vice versa.
        /// </summary>
        event EventHandler<bool> IsActiveChanged;

        #endregion Events
    }
}
