using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Plate with wells that can contain samples. The number of columns defines a template (e.g. ANSI 24 wells, 48 wells).
    /// A plate supports multiple plate carriers (stackers)
    /// </summary>
    public class Plate : Entity, IExtendedEntity<Plate>
    {
        /// <summary>
        /// Gets or sets the wells.
        /// </summary>
        /// <value>
        /// The wells.
        /// </value>
        public virtual List<Well> Wells { get; set; }

        /// <summary>
        /// Gets or sets the plate number.
        /// </summary>
        /// <value>
        /// The plate number.
        /// </value>
        public int PlateNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the plate.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the plate template.
        /// </summary>
        /// <value>
        /// The plate template.
        /// </value>
        public virtual PlateTemplate PlateTemplate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Plate"/> class.
        /// </summary>
        public Plate ()
        {
            // Wells starts as an empty list so that Extract, EntityDiff and
            // PlateLayout.GetAllSamples can enumerate it without a null check.
            Wells = new List<Well>();
        }

        /// <summary>
        /// Extracts this instance.
        /// </summary>
        /// <returns>
        /// Returns a Properties of the Plate Entity.
        /// </returns>
        public IList<IProperty> Extract()
        {
            // Name is not extracted, but EntityDiff compares it.
            return new List<IProperty> {
                                           Property.Create("PlateTemplate", PlateTemplate, false),
                                           Property.Create("PlateNumber", PlateNumber), 
                                           Property.Create("Wells", Wells)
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
            // Null is allowed through, and any type other than Plate is rejected before the cast.
            if (other != null && !(other is Plate))
            {
                throw new ArgumentException (string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(Plate).Name), "other");
            }

            return EntityDiff(other as Plate);
        }

        /// <summary>
        /// Generates a list of the differences between this instance and another of <see cref="Plate"/>.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns>
        /// Returns a list of properties which differ.
        /// </returns>
        public IList<IDiffProperty> EntityDiff (Plate other)
        {
            var list = new RejectNullList ();
            if (other != null)
            {
                list.Add (DiffProperty.Create ("Id", Id, other.Id));
                list.Add (DiffProperty.Create ("Name", Name, other.Name));
                list.Add (DiffProperty.Create ("PlateNumber", PlateNumber, other.PlateNumber));
                list.Add (DiffProperty.Create ("PlateTemplate", PlateTemplate, other.PlateTemplate, false));
                list.Add (DiffProperty.Create ("Wells", Wells, other.Wells));
            }
            else
            {
                // With no other plate, only Wells is diffed against null; Name, PlateNumber and
                // PlateTemplate produce no entries.
                list.Add (DiffProperty.Create<Well> ("Wells", Wells, null));
            }
            return list;
        }
    }
}
