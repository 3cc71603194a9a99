using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Entity collection property interface.
    /// </summary>
    public interface IEntityListProperty
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the number of entitities in collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the entity collection.
        /// </summary>
        IEnumerable<IEntityProperty> EntityProperties { get; }
    }
}
