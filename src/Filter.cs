/*
 * Describes one optical filter as a persisted entity. It offers two comparison routines: Extract
 * lists selected property values, and Diff checks that the argument is a Filter before handing it
 * to EntityDiff. EntityDiff pairs each of this instance's values with the other filter's values. A
 * null argument passes the type check and yields an empty list, because EntityDiff only adds
 * entries when the other filter exists.
 */
using System;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Brimerel.MIP.Platform.Domain
{
   public class Filter
      : Entity, IExtendedEntity<Filter>
   {
       public string Name { get; set; }

      public DateTime InstallationDate { get; set; }

      public int Wavelength { get; set; }

      /// <summary>
      /// Nullable, so a filter may have no recorded bandwidth; Extract and EntityDiff pass the null
      /// value on unchanged.
      /// </summary>
      public int? Bandwidth { get; set; }
      /// <summary>
      /// The position in the filter changer.
      /// </summary>
      public int Position { get; set; }

      /// <summary>
      /// Extracts the extract.
      /// </summary>
        /// <returns></returns>
        public virtual IList<IProperty> Extract()
      {
         // Name and Id are left out of this list although EntityDiff compares both, so a change to
         // either shows up only in diffs.
         return new List<IProperty>
            {
               Property.Create("Wavelength", Wavelength), 
               Property.Create("Position", Position), 
               Property.Create("Bandwidth", Bandwidth), 
               Property.Create("InstallationDate", InstallationDate)
            };
      }

      /// <summary>
      /// Diffs the specified other.
      /// </summary>
      /// <param name="other">The other.</param>
      /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
      {
         // Null passes this check and the as cast below turns it into a null Filter, which
         // EntityDiff answers with an empty list; any non-Filter entity raises ArgumentException
         // naming both types.
         if (other != null && !(other is Filter))
         {
            throw new ArgumentException(
               string.Format(
                  "Parameter type {0} is not supported, {1} required.",
                  other.GetType().Name,
                  typeof(Filter).Name),
               "other");
         }

         return this.EntityDiff(other as Filter);
      }

      /// <summary>
      /// Entities the diff.
      /// </summary>
      /// <param name="other">The other.</param>
      /// <returns></returns>
      public IList<IDiffProperty> EntityDiff(Filter other)
      {
         var retval = new RejectNullList();

         if (other != null)
         {
            // Id comes first in the diff list, followed by Name and then the same fields that
            // Extract lists.
            retval.Add(DiffProperty.Create("Id", Id, other.Id));
            retval.Add(DiffProperty.Create("Name", Name, other.Name));
            retval.Add(DiffProperty.Create("Wavelength", Wavelength, other.Wavelength));
            retval.Add(DiffProperty.Create("Position", Position, other.Position));
            retval.Add(DiffProperty.Create("Bandwidth", Bandwidth, other.Bandwidth));
            retval.Add(DiffProperty.Create("InstallationDate", InstallationDate, other.InstallationDate));
         }

         return retval;
      }
   }
}
