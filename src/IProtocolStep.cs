/*
 * Protocol step contract with identifier, type, order number, parent step and nullable duration.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
    public interface IProtocolStep
    {
        Guid Id { get; set; }
        StepType Type { get; set; }
        Int32 OrderNumber { get; set; }
        IProtocolStep ParentStep { get; set; }
        TimeSpan? Duration { get; set; }
    }
}
