/*
 * Event carrying a sender object and the affected Curve.
 */
using Brimerel.MIP.Platform.Domain;

public class CurvesUpdatedEvent : IEventPublisherEvent
{
    public object Sender { get; set; }

    public Curve Curve { get; set; }
}
