using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Property that contains the old value
    /// </summary>
    /// <typeparam name="T">Type of the property.</typeparam>
    public abstract class DiffProperty<T> : Property<T>, IDiffProperty<T>
    {
        /// <summary>
        /// Gets the property count of the added values.
        /// </summary>
        public abstract int AddedCount { get; }
        /// <summary>
        /// Gets the property count of the changed values.
        /// </summary>
        public abstract int ChangedCount { get; }
        /// <summary>
        /// Gets the property count of the deleted values.
        /// </summary>
        public abstract int DeletedCount { get; }

        /// <summary>
        /// Gets the count of added values.
        /// </summary>
        /// <param name="typeCounts">The collection to fill.</param>
        public abstract void GetAddedTypeCounts(IDictionary<Type, int> typeCounts);

        /// <summary>
        /// Gets the count of changed values.
        /// </summary>
        /// <param name="typeCounts">The collection to fill.</param>
        public abstract void GetChangedTypeCounts(IDictionary<Type, int> typeCounts);

        /// <summary>
        /// Gets the count of deleted values.
        /// </summary>
        /// <param name="typeCounts">The collection to fill.</param>
        public abstract void GetDeletedTypeCounts(IDictionary<Type, int> typeCounts);



        /// <summary>
        /// The extract flag is passed straight to the base class, and the old value is kept
        /// alongside the new one for the report.
        /// </summary>
        protected DiffProperty(string name, T value, T old, bool extract)
            : base(name, value, extract)
        {
            OldValue = old;
        }
        
        /// <summary>
        /// Gets the old value.
        /// </summary>
        public T OldValue
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Gets the old value as a string.
        /// </summary>
        public string OldValueAsString
        {
            get { return ConverToString(OldValue); }
        }
    }
}
