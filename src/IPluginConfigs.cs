using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Tells which parent types each child type can be placed under.
    /// </summary>
    public interface IPluginConfigs
    {
        /// <summary>
        /// Key = child type, Value = List of parent type
        /// </summary>
        Dictionary<Type, List<Type>> ChildParentMapping { get; }
    }
}
