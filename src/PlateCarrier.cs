using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Represents a plate carrier, which can handle multiple plate adapters.
    /// </summary>
    public class PlateCarrier : Entity, IExtendedEntity<PlateCarrier>
    {
        /// <summary>
        /// PlateAdapters is extracted with the flag false, unlike FilterPairs, which uses true.
        /// </summary>
        public IList<IProperty> Extract()
        {
            // Order of properties is used in diffing
            return new List<IProperty>
            {
                Property.Create("Type", this.Type),
                Property.Create("PlateAdapters", this.PlateAdapters, false)
            };
        }

        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            if (other != null && !(other is PlateCarrier))
            {
                throw new ArgumentException(string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(PlateCarrier).Name), "other");
            }
            return EntityDiff(other as PlateCarrier);
        }

        public IList<IDiffProperty> EntityDiff(PlateCarrier other)
        {
            var diff = new RejectNullList();
            if (other != null)
            {
                diff.Add(DiffProperty.Create("Id", this.Id, other.Id));
                diff.Add(DiffProperty.Create("Name", this.Name, other.Name));
                diff.Add(DiffProperty.Create("Type", this.Type, other.Type));
                // Name is diffed but not extracted. PlateAdapters is excluded from XML and
                // data-contract serialization, so a deserialized copy may hold an empty list.
                diff.Add(DiffProperty.Create("PlateAdapters", this.PlateAdapters, other.PlateAdapters, false));
            }
            return diff;
        }

        /// <summary>
        /// Constructs the PlateCarrier object.
        /// </summary>
        public PlateCarrier()
            : base()
        {
            this.PlateAdapters = new List<PlateAdapter>();
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public PlateCarrierType Type
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the plate adapters.
        /// </summary>
        /// <value>The plate adapters.</value>
        [XmlIgnore()]
        [IgnoreDataMember()]
        public virtual List<PlateAdapter> PlateAdapters
        {
            get;
            set;
        }
    }
}
