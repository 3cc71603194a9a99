using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Publisher for events.
    /// </summary>
    /// <remarks>Injected</remarks>
    public interface IEventPublisher
    {
        /// <summary>
        /// Publish the event to all subscribers.
        /// </summary>
        /// <typeparam name="TEvent">The type of the event that has to be published.</typeparam>
        /// <param name="sampleEvent">The event to publish.</param>
        void Publish<TEvent>(TEvent sampleEvent) where TEvent : IEventPublisherEvent;

        /// <summary>
        /// Gets an event aggregator subscribtion point.
        /// </summary>
        /// <typeparam name="TEvent">The type of the event to get the subscribe point</typeparam>
        /// <returns>
        /// The subscribe point
        /// </returns>
        IObservable<TEvent> GetEvent<TEvent>() where TEvent : IEventPublisherEvent;
    }

    /// <summary>
    /// Interface to unify senders to EventAggregator
    /// </summary>
    public interface IEventPublisherEvent
    {
        /// <summary>
        /// Gets or sets the sender.
        /// </summary>
        /// <value>
        /// The sender.
        /// </value>
        object Sender { get; set; }
    }
}
