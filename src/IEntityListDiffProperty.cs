using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Entity list diff property interface
    /// </summary>
    public interface IEntityListDiffProperty
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the added count.
        /// </summary>
        /// <value>
        /// The added count.
        /// </value>
        int AddedCount { get; }

        /// <summary>
        /// Gets the changed count.
        /// </summary>
        /// <value>
        /// The changed count.
        /// </value>
        int ChangedCount { get; }

        /// <summary>
        /// Gets the deleted count.
        /// </summary>
        /// <value>
        /// The deleted count.
        /// </value>
        int DeletedCount { get; }

        /// <summary>
        /// Gets the added entities.
        /// </summary>
        IEnumerable<IExtendedEntity> Added { get; }

        /// <summary>
        /// Gets the changed entities.
        /// </summary>
        IEnumerable<IEntityDiffProperty> Changed { get; }

        /// <summary>
        /// Gets the deleted entities.
        /// </summary>
        IEnumerable<IExtendedEntity> Deleted { get; }
    }
}
