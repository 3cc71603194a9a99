/*
 * Node contract exposing an identifier, a parent node and an order number.
 */
using System;
 

namespace Brimerel.MIP.Platform.Domain
{
    public interface INode 
    {
        Guid Id { get; }
        INode Parent { get; }
        Int32 OrderNumber { get; }
    }
}
