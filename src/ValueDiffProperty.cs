using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Container for a value property that provide the old value, to make the XML report valid.
    /// </summary>
    /// <typeparam name="T">The property type.</typeparam>
    public class ValueDiffProperty<T> : DiffProperty<T>
        where T : IComparable
    {
        /// <summary>
        /// The new value comes before the old one, which is the reverse of the order used by
        /// DiffProperty.Create.
        /// </summary>
        public ValueDiffProperty(string name, T value, T old)
            : base(name, value, old, false)
        {
        }
        
        /// <summary>
        /// Gets the property type.
        /// </summary>
        public override PropertyType PropertyType
        {
            get
            {
                return PropertyType.Value;
            }
        }

        /// <summary>
        /// Gets the count of the added fields.
        /// </summary>
        public override int AddedCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the count of the changed fields.
        /// </summary>
        public override int ChangedCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets the count of the deleted fields.
        /// </summary>
        public override int DeletedCount
        {
            get { return 0; }
        }



        /// <summary>
        /// Do nothing.
        /// </summary>
        /// <param name="typeCounts">Unused.</param>
        public override void GetAddedTypeCounts(IDictionary<Type, int> typeCounts)
        { }

        /// <summary>
        /// Do nothing.
        /// </summary>
        /// <param name="typeCounts">Unused.</param>
        public override void GetChangedTypeCounts(IDictionary<Type, int> typeCounts)
        { }

        /// <summary>
        /// Do nothing.
        /// </summary>
        /// <param name="typeCounts">Unused.</param>
        public override void GetDeletedTypeCounts(IDictionary<Type, int> typeCounts)
        { }



        /// <summary>
        /// Export the diff property to the XML document.
        /// </summary>
        /// <param name="document">The target XML document.</param>
        public override void ExportContent(AuditTrailXmlDocument document)
        {
            // The cast picks the overload that writes both the old and the new value.
            document.WriteProperty((IDiffProperty)this);
        }
    }
}
