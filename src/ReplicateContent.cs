/*
 * Base for replicate contents. It exposes Name for property extraction and compares Id and Name
 * with another instance of the same base type. Diff rejects objects of other types and then leaves
 * the comparison to EntityDiff.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Base class for plates, transfers and microtitertubes.
    /// </summary>
    public abstract class ReplicateContent : Entity, IExtendedEntity<ReplicateContent>
    {
        public virtual IList<IProperty> Extract()
        {
            return new List<IProperty> { Property.Create("Name", Name) };
        }

        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // Null is allowed through; any other non-ReplicateContent object throws
            // ArgumentException, naming both the given type and the required type.
            if (other != null && other as ReplicateContent == null)
            {
                throw new ArgumentException($"Parameter type {other.GetType().Name} is not supported, {typeof(ReplicateContent).Name} required.", nameof(other));
            }
            return EntityDiff(other as ReplicateContent);
        }

        public IList<IDiffProperty> EntityDiff(ReplicateContent other)
        {
            // When other is null nothing is added, so the caller gets an empty list.
            IList<IDiffProperty> diffs = new RejectNullList();

            if (other != null)
            {
                diffs.Add(DiffProperty.Create("Id", Id, other.Id));
                diffs.Add(DiffProperty.Create("Name", Name, other.Name));
            }
            return diffs;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
    }
}
