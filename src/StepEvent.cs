using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// This class a step event that can be send to outside users
    /// or stored in local storage.
    /// </summary>
    public class StepEvent
    {
        /// <summary>
        /// Type of a step event.
        /// </summary>
        public enum StepEventType
        {
            /// <summary>
            /// Invalid or undefined type of event.
            /// </summary>
            None = 0,

            /// <summary>
            /// This event indicates the start of each step.
            /// </summary>
            StepStarted = 1,

            /// <summary>
            /// This event indicates the end of each step.
            /// </summary>
            StepEnded = 2,

            /// <summary>
            /// This event indicates the end of each iteration in a step that has iterations.
            /// </summary>
            IterationChanged = 3,
        }

        /// <summary>
        /// Gets or sets step ID.
        /// </summary>
        public Guid StepId { get; set; }

        /// <summary>
        /// Gets or sets the event type of this step event.
        /// </summary>
        public StepEventType Type { get; set; }

        /// <summary>
        /// Gets or sets the timestamp of the step event.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the value of the event, which is specific to each
        /// event type.
        /// </summary>
        public string EventValue { get; set; }
    }
}
