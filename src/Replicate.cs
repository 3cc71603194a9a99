using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// One replicate is contained in one well. The replicate can hold samples, blanks, or the sample could be empty.
    /// This replicate is used as container for plate measurement data of the samples.
    /// </summary>
    public abstract class Replicate : Entity, IExtendedEntity<Replicate>
    {
        /// <summary>
        /// Gets the list of contents. If this list contains one sample, this is typically the sample and the replicate container is the reference.
        /// If a sample is replicated to N wells, N replicates containers are defined, where each replicate container references
        /// the sample shortDocumentName. 
        /// </summary>
        /// <value>
        /// The Contents associted with the replicate.
        /// </value>
        public virtual List<ReplicateContent> Contents { get; set; }

        /// <summary>
        /// Gets or sets the sample.
        /// </summary>
        /// <value>
        /// The sample.
        /// </value>
        public abstract Sample Sample { get; set; }

        /// <summary>
        /// Gets or sets the name of a replicate.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        [NotMapped]
        public virtual string Name { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Replicate"/> class.
        /// </summary>
        protected Replicate()
        {
            // Contents starts empty so that Extract, EntityDiff and PlateLayout.GetAllSamples can
            // enumerate it without a null check.
            Contents = new List<ReplicateContent>();
        }

        /// <summary>
        /// Extracts this instance.
        /// </summary>
        /// <returns>
        /// Returns a Properties of the Replicate Entity.
        /// </returns>
        public virtual IList<IProperty> Extract()
        {
            // Only Contents is extracted, with false, matching the flag used in EntityDiff.
            return new List<IProperty> {
                                           Property.Create("Contents", Contents, false),
                                       };
        }

        /// <summary>
        /// Generates a list of the differences between this instance and the instance of the base clase's interface.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>
        /// Returns a list of properties which differ.
        /// </returns>
        public virtual IList<IDiffProperty> Diff (IExtendedEntity other)
        {
            // Null is allowed through, and any type that is not a Replicate is rejected.
            // Subclasses of Replicate are accepted even when they differ from this instance's own
            // type.
            if (other != null && !(other is Replicate))
            {
                throw new ArgumentException (string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(Replicate).Name), "other");
            }

            return EntityDiff(other as Replicate);
        }

        /// <summary>
        /// Generates a list of the differences between this instance and another of <see cref="Replicate"/>.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>
        /// Returns a list of properties which differ.
        /// </returns>
        public IList<IDiffProperty> EntityDiff (Replicate other)
        {
            var list = new RejectNullList ();
            // A null other gives an empty list, so unlike Plate or PlateLayout, Contents is not
            // diffed against null here.
            if (other != null)
            {
                list.Add (DiffProperty.Create ("Id", Id, other.Id));
                // Name has a protected setter and the NotMapped, XmlIgnore and IgnoreDataMember
                // attributes, so it is not serialized but is still compared here.
                list.Add (DiffProperty.Create ("Name", Name, other.Name));
                list.Add (DiffProperty.Create ("Contents", Contents, other.Contents, false));
            }
            return list;
        }
    }
}
