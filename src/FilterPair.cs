using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Represents a filter pair
    /// </summary>
    public class FilterPair : Entity, IExtendedEntity<FilterPair>
    {
        /// <summary>
        /// Gets or Sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets the excitation wavelength (in nanometers).
        /// </summary>
        public int ExcitationWavelength { get; set; }

        /// <summary>
        /// Gets or Sets the excitation position.
        /// </summary>
        public int ExcitationPosition { get; set; }

        /// <summary>
        /// Gets or Sets the emission wavelength (in nanometers).
        /// </summary>
        public int EmissionWavelength { get; set; }

        /// <summary>
        /// Gets or Sets the emission position.
        /// </summary>
        public int EmissionPosition { get; set; }

        /// <summary>
        /// Gets or Sets the scaling factor normal.
        /// </summary>
        public decimal ScalingFactorNormal { get; set; }

        /// <summary>
        /// Gets or Sets the scaling factor for the small well format.
        /// </summary>
        public decimal ScalingFactorSmall { get; set; }

        /// <summary>
        /// Gets or Sets the installation date of the filter.
        /// </summary>
        public DateTime InstallationDate { get; set; }

        /// <summary>
        /// Extracts the properties.
        /// </summary>
        /// <returns>The list of properties.</returns>
        public virtual IList<IProperty> Extract()
        {
            // Order of properties is used in diffing
            return new List<IProperty>
            {
                Property.Create("ExcitationWavelength", ExcitationWavelength),
                Property.Create("ExcitationPosition", ExcitationPosition),
                Property.Create("EmissionWavelength", EmissionWavelength),
                Property.Create("EmissionPosition", EmissionPosition),
                Property.Create("ScalingFactorNormal", ScalingFactorNormal),
                Property.Create("ScalingFactorSmall", ScalingFactorSmall),
                Property.Create("InstallationDate", InstallationDate)
            };
        }

        /// <summary>
        /// Diff filter pairs
        /// </summary>
        /// <param name="other">The other filter pair</param>
        /// <returns>The diff information</returns>
        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // Null other is passed on and yields an empty diff; a different type throws.
            if (other != null && !(other is FilterPair))
            {
                throw new ArgumentException($"Parameter type {other.GetType().Name} is not supported, {typeof(FilterPair).Name} required.", "other");
            }
            return EntityDiff(other as FilterPair);
        }

        /// <summary>
        /// Name is neither extracted nor diffed, so a renamed filter pair shows no change.
        /// </summary>
        public IList<IDiffProperty> EntityDiff(FilterPair other)
        {
            var diff = new RejectNullList();
            if (other != null)
            {
                diff.Add(DiffProperty.Create("Id", this.Id, other.Id));
                diff.Add(DiffProperty.Create("ExcitationWavelength", this.ExcitationWavelength, other.ExcitationWavelength));
                diff.Add(DiffProperty.Create("ExcitationPosition", this.ExcitationPosition, other.ExcitationPosition));
                diff.Add(DiffProperty.Create("EmissionWavelength", this.EmissionWavelength, other.EmissionWavelength));
                diff.Add(DiffProperty.Create("EmissionPosition", this.EmissionPosition, other.EmissionPosition));
                diff.Add(DiffProperty.Create("ScalingFactorNormal", this.ScalingFactorNormal, other.ScalingFactorNormal));
                diff.Add(DiffProperty.Create("ScalingFactorSmall", this.ScalingFactorSmall, other.ScalingFactorSmall));
                diff.Add(DiffProperty.Create("InstallationDate", this.InstallationDate, other.InstallationDate));
            }

            return diff;
        }
    }
}
