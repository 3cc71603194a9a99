using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The activity! to be authorized, or the privilege of performing an activity.
    /// </summary>
    public class Privilege : Entity, IExtendedEntity<Privilege>
    {
        /// <summary>
        /// The privilege name.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// The description - to explain the Name, some additional details.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The activity to be performed.
        /// </summary>
        public Activity Type { get; set; }

        /// <summary>
        /// Extracts this instance.
        /// </summary>
        /// <returns>
        /// Returns Properties of the Privileges Entity.
        /// </returns>
        public IList<IProperty> Extract()
        {
            // Only Description and Type are extracted. Name is left out here but is compared in
            // EntityDiff alongside Id.
            return new List<IProperty> {
                                Property.Create("Description", Description),
                                Property.Create("Type", Type),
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
            // Null is allowed through, and any type other than Privilege is rejected before the
            // cast.
            if (other != null && !(other is Privilege))
            {
                throw new ArgumentException (string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(Privilege).Name), "other");
            }

            return EntityDiff(other as Privilege);
        }

        /// <summary>
        /// Generates a list of the differences between this instance and another of <see cref="Privilege"/>.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>
        /// Returns a list of properties which differ.
        /// </returns>
        public IList<IDiffProperty> EntityDiff (Privilege other)
        {
            var list = new RejectNullList ();
            // A null other gives an empty list, because Privilege has no collections to report
            // against null.
            if (other != null)
            {
                list.Add (DiffProperty.Create ("Id", Id, other.Id));
                list.Add (DiffProperty.Create ("Name", Name, other.Name));
                list.Add(DiffProperty.Create("Description", Description, other.Description));
                list.Add(DiffProperty.Create("Type", Type, other.Type));
            }

            return list;
        }
    }
}
