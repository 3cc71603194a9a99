using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Typeless diff property interface.
    /// </summary>
    public interface IDiffProperty : IProperty
    {
        /// <summary>
        /// Gets the old value as string.
        /// </summary>
        /// <value>
        /// The old value as string.
        /// </value>
        string OldValueAsString { get; }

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
        /// Incorporates the type counts in to existing dictionary.
        /// </summary>
        /// <param name="typeCounts">The type counts.</param>
        void GetAddedTypeCounts(IDictionary<System.Type, int> typeCounts);

        /// <summary>
        /// Incorporates the type counts in to existing dictionary.
        /// </summary>
        /// <param name="typeCounts">The type counts.</param>
        void GetChangedTypeCounts(IDictionary<System.Type, int> typeCounts);

        /// <summary>
        /// Incorporates the type counts in to existing dictionary.
        /// </summary>
        /// <param name="typeCounts">The type counts.</param>
        void GetDeletedTypeCounts(IDictionary<System.Type, int> typeCounts);
    }

    /// <summary>
    /// Property with source type.
    /// </summary>
    /// <typeparam name="T">property value type</typeparam>
    public interface IDiffProperty<out T> : IProperty<T>, IProperty, IDiffProperty
    {
        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>
        /// The old value.
        /// </value>
        T OldValue { get; }
    }
}
