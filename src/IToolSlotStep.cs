using System.Threading;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Domain.Models;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Area Step interface. An area step has one or more well locations
    /// </summary>
    public interface IAreaStep : IProtocolStep
    {
        /// <summary>
        /// Gets/Sets the list of well location the step is applied to
        /// </summary>
        List<WellLocation> WellLocations { get; set; }
    }

    /// <summary>
    /// Syringe action interface
    /// </summary>
    public interface IAction
    {
        /// <summary>
        /// Gets the specific blocker instance if the action is blocking
        /// Gets null if the action is not blocking
        /// </summary>
        AutoResetEvent Blocker { get; }

        /// <summary>
        /// Determines whether teh action is blocked or not.
        /// </summary>
        bool IsBlocking { get; }

        /// <summary>
        /// Executes an action
        /// </summary>
        void Execute();
    }
}
