/*
 * Implements IPluginConfigs as one settable map from a type to types.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    public class PluginConfig : IPluginConfigs
    {
        public Dictionary<Type, List<Type>> ChildParentMapping { get; set; }
    }

}
