using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Protocol step that represents the Kinetics step.
    /// </summary>
    public interface IKineticLoopStep : IProtocolStep
    {
        /// <summary>
        /// Kinetics repeat count, expected value 0 or more.
        /// </summary>
        System.Nullable<System.Int32> LoopCount { get; set; }

        /// <summary>
        /// Interval between the kinetic loop iterations.
        /// </summary>
        System.TimeSpan? IterationInterval { get; set; }

        /// <summary>
        /// Total duration of the kinetic loop.
        /// </summary>
        System.TimeSpan? TotalDuration { get; set; }

        /// <summary>
        /// Shake during the kinetic loop.
        /// </summary>
        System.Nullable<System.Boolean> BackGroundShake { get; set; }
    }
}
