using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Represents a filter container, which holds a set of filterpairs.
    /// Example: two filter containers with one filter slot each, and a container with two filter slots.
    /// </summary>
    public class FilterPairContainer : Entity, IExtendedEntity<FilterPairContainer>
    {
        /// <summary>
        /// Construct
        /// </summary>
        public FilterPairContainer()
        {
            this.FilterPairs = new List<FilterPair>();
        }

        /// <summary>
        /// Gets or Sets the filter pairs.
        /// </summary>
        public virtual List<FilterPair> FilterPairs
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the filter shape.
        /// </summary>
        public FilterContainerShape Shape { get; set; }

        /// <summary>
        /// Gets or Sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets the number of slots.
        /// </summary>
        public int NumSlots { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            // Name is derived from Shape and NumSlots, so "Round : 2" style names change whenever
            // either of them does.
            get
            {
                return string.Format("{0} : {1}", this.Shape, this.NumSlots);
            }
        }

        /// <summary>
        /// Extracts the properties.
        /// </summary>
        /// <returns>The list of properties.</returns>
        public virtual IList<IProperty> Extract()
        {
            // Order of properties is used in diffing
            return new List<IProperty>
            {
                Property.Create("Shape", Shape),
                Property.Create("Description", Description),
                Property.Create("NumSlots", NumSlots),
                Property.Create("FilterPairs", FilterPairs, true)
            };
        }

        /// <summary>
        /// Diff filter pair containers
        /// </summary>
        /// <param name="other">The other filter pair container</param>
        /// <returns>The diff information</returns>
        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // Null is allowed and passes through; any other type than FilterPairContainer is
            // rejected with an ArgumentException.
            if (other != null && !(other is FilterPairContainer))
            {
                throw new ArgumentException($"Parameter type {other.GetType().Name} is not supported, {typeof(FilterPairContainer).Name} required.", "other");
            }
            return EntityDiff(other as FilterPairContainer);
        }

        /// <summary>
        /// Name appears in the diff but not in Extract, because it is computed rather than stored.
        /// </summary>
        public IList<IDiffProperty> EntityDiff(FilterPairContainer other)
        {
            var diff = new RejectNullList();
            if (other != null)
            {
                diff.Add(DiffProperty.Create("Id", this.Id, other.Id));
                diff.Add(DiffProperty.Create("Name", this.Name, other.Name));
                diff.Add(DiffProperty.Create("Shape", this.Shape, other.Shape));
                diff.Add(DiffProperty.Create("Description", this.Description, other.Description));
                diff.Add(DiffProperty.Create("NumSlots", this.NumSlots, other.NumSlots));
                diff.Add(DiffProperty.Create("FilterPairs", this.FilterPairs, other.FilterPairs, true));
            }
            else
            {
                diff.Add(DiffProperty.Create("FilterPairs", this.FilterPairs, (List<FilterPair>)null, true));
            }

            return diff;
        }
    }
}
