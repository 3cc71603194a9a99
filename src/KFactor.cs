using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// represents the gain (K-factor)
    /// </summary>
    public class KFactor : Entity, IExtendedEntity<KFactor>
    {

        /// <summary>
        /// Name is left out of the extracted properties but is included in EntityDiff.
        /// </summary>
        public IList<IProperty> Extract()
        {
            // Order of properties is used in diffing
            return new List<IProperty>
            {
                Property.Create("Description", Description),
                Property.Create("Value", Value),
                Property.Create("ReadOnly", ReadOnly)
            };

        }

        /// <summary>
        /// Diff two entities
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // Null is accepted and gives an empty diff; any type other than KFactor throws an
            // ArgumentException.
            if (other != null && !(other is KFactor))
            {
                throw new ArgumentException(string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(KFactor).Name), "other");
            }

            KFactor otherObject = other as KFactor;
            return EntityDiff(otherObject);
        }

        public virtual IList<IDiffProperty> EntityDiff(KFactor other)
        {
            var diff = new RejectNullList();

            if (other != null)
            {
                diff.Add(DiffProperty.Create("Id", this.Id, other.Id));
                diff.Add(DiffProperty.Create("Name", this.Name, other.Name));
                diff.Add(DiffProperty.Create("Description", this.Description, other.Description));
                diff.Add(DiffProperty.Create("Value", this.Value, other.Value));
                diff.Add(DiffProperty.Create("ReadOnly", this.ReadOnly, other.ReadOnly));
            }

            return diff;
        }

        /// <summary>
        /// Gets or sets the Name of the setting.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Description of the setting.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the Value of the setting.
        /// </summary>
        public decimal Value { get; set; }

        /// <summary>
        /// Gets the flag if property is read only.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Constructs K factor object.
        /// </summary>
        public KFactor()
            : base()
        {
        }
    }
}
