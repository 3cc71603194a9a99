/*
 * Carry the data sent with execution events: session start, initialization, abort and end, step
 * start and end, loop iteration changes, errors and warnings, timed waits, user actions, run-log
 * entries, handshake outcome and pre-execution results. Each class holds only properties. Only the
 * step and iteration classes set defaults in their constructors.
 */
using System;
#pragma warning disable 1591

namespace Brimerel.MIP.Platform.Domain
{
    public class SessionExecutedEventArgs : EventArgs
    {
        public Boolean Success { get; set; }
        public DateTime EndTime { get; set; }
    }

    public class SessionAbortedEventArgs : EventArgs
    {
        public DateTime Time { get; set; }
        public IResponse Reponse { get; set; }
    }

    public class SessionStartedEventArgs : EventArgs
    {
        public DateTime StartTime { get; set; }
    }

    public class SessionInitializedEventArgs : EventArgs
    {
        public Instrument Instrument { get; set; }
    }

    public class InstrumentDomainModelUpdatedEventArgs : EventArgs
    {
        public Instrument Instrument { get; set; }
    }

    public class StepStartedEventArgs : EventArgs
    {
        /// <summary>
        /// The defaults describe a step with no time limit and a zero TimeLeft, so a sender only
        /// assigns the fields that differ.
        /// </summary>
        public StepStartedEventArgs()
        {
            IsControlStep = false;
            IsTimeLimited = false;
            TimeLeft = TimeSpan.Zero;
        }

        public DateTime StartTime { get; set; }
        public Guid DomainStepId { get; set; }
        public bool IsControlStep { get; set; }
        public bool IsTimeLimited { get; set; }
        public TimeSpan TimeLeft { get; set; }
    }

    public class StepEndedEventArgs : EventArgs
    {
        public StepEndedEventArgs()
        {
            IsControlStep = false;
        }

        public DateTime EndTime { get; set; }
        public Guid DomainStepId { get; set; }
        public bool IsControlStep { get; set; }
    }

    public class StepIterationChangedEventArgs : EventArgs
    {
        public const int NO_MORE_ITERATIONS = -1;

        /// <summary>
        /// The defaults assume a kinetic-loop change outside any well loop.
        /// IsKineticIterationChanged starts true, both well-loop flags start false, both loop step
        /// ids start as the empty Guid and TimeLeft starts at zero. The nullable counts stay null.
        /// </summary>
        public StepIterationChangedEventArgs()
        {
            IsKineticIterationChanged = true;
            IsWellLoopIterationChanged = false;
            IsInsideWellLoop = false;
            KineticLoopStepId = new Guid();
            WellLoopStepId = new Guid();
            TimeLeft = TimeSpan.Zero;
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the loop defaults are in place before
        /// the step id and iteration are assigned. For example, (id, 3) gives Iteration 3 with
        /// IsKineticIterationChanged still true.
        /// </summary>
        public StepIterationChangedEventArgs(Guid domainStepId, int iteration)
            :this()
        {
            this.DomainStepId = domainStepId;
            this.Iteration = iteration;
        }

        public int Iteration { get; set; }
        public Guid DomainStepId { get; set; }

        public Guid KineticLoopStepId { get; set; }
        public bool IsKineticIterationChanged { get; set; }
        public bool IsKineticLoopTimeLimited { get; set; }
        /// <summary>
        /// Nullable, and left null by both constructors until a sender assigns it; the well-loop
        /// counters below behave the same way.
        /// </summary>
        public int? KineticLoopCount { get; set; }

        public bool IsInsideWellLoop { get; set; }
        public bool IsWellLoopIterationChanged { get; set; }
        public Guid WellLoopStepId { get; set; }
        public int? WellLoopIteration { get; set; }
        public int? WellLoopCount { get; set; }

        public TimeSpan TimeLeft { get; set; }
    }

    public class ExecutionErrorEventArgs : EventArgs
    {
        public string ErrorMessage { get; set; }    // may or not be empty string
        public Guid DomainStepId { get; set; }
        public DateTime Time { get; set; }
        public bool IsOnlyWarning { get; set; }
        public IResponse Response { get; set; }

    }

    public class DurationWaitEventArgs : EventArgs
    {
        public TimeSpan Wait { get; set; }
        public Guid DomainStepId { get; set; }
    }

    public class UserActionEventArgs : EventArgs
    {
        public IUserActionPackage UserActionPackage { get; set; }
    }

    public class RunLogEventArgs : EventArgs
    {
        public IRunLogData RunLogData { get; set; }
    }

    public class HandshakeDoneEventArgs : EventArgs
    {
        public bool Success { get; set; }
        public bool HasError { get; set; }
        public bool StartupChecksOk { get; set; }
        public InstrumentCompatibility Compatibility { get; set; }
        public bool TimeOut { get; set; }
        /// <summary>
        /// The handshake result is described by independent flags. Success, HasError, TimeOut and
        /// StartupChecksOk are not tied together here, so a reader checks each one.
        /// </summary>
        public System.Collections.Generic.IList<StartupCheckItem> CheckItems { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class PreExecutionRequestDoneEventArgs : EventArgs
    {
        public bool Success { get; set; }
    }


}
