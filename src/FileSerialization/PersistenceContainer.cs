using System;
using System.Collections.Concurrent;
using System.Runtime.Serialization;

namespace Brimerel.MIP.Platform.Domain.FileSerialization
{
    /// <summary>
    /// Persistence container class storing the recent session list on the file system
    /// Possessing some extra data member fields which are used to not to destroy the serialization with a new data schema version.
    /// This container is generic, as it is used for serializing and deserializing for many different purposes.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [DataContract(Name = "Container", Namespace = "http://schemas.datacontract.org/2004/07/Brimerel.MIP.Platform")]
    public class PersistenceContainer<T>
    {
        /// <summary>
        /// ItemList is never null after construction. Deserialization does not run constructors, so
        /// it then relies on ItemList being present.
        /// </summary>
        public PersistenceContainer()
        {
            ItemList = new ConcurrentBag<T>();
        }

        /// <summary>
        /// Optional, so files written without an Integrity element still load, and the value
        /// defaults to Guid.Empty.
        /// </summary>
        [DataMember(Name = "Integrity", IsRequired = false)]
        public Guid Integrity { get; set; }

        /// <summary>
        /// Required members: a file without revisions or a list fails to deserialize.
        /// </summary>
        [DataMember(Name = "DataContentRevision", IsRequired = true)]
        public int DataContentRevision { get; set; }

        [DataMember(Name = "DataSchemaRevision", IsRequired = true)]
        public int DataSchemaRevision { get; set; }

        /// <summary>
        /// Virtual so that derived containers can override the list's serialization behavior.
        /// </summary>
        [DataMember(Name = "ItemList", IsRequired = true)]
        public virtual ConcurrentBag<T> ItemList { get; set; }
    }
}
