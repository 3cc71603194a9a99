/*
 * Models a filter container that holds a list of Filter entities and takes part in the same
 * extract-and-diff scheme as the other domain entities. Its Name is not stored but formatted from
 * Type, Shape and NumSlots on each read. Diff validates the argument's type and hands it to
 * EntityDiff, which compares the scalar fields pairwise and compares the Filters collection with
 * the flag true. When there is no other container, the Filters collection is still compared
 * against a null list.
 */
using System;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Brimerel.MIP.Platform.Domain
{
   public class FilterContainer
      : Entity, IExtendedEntity<FilterContainer>
   {
       /// <summary>
       /// Gets the name.
       /// </summary>
       /// <value>
       /// The name.
       /// </value>
       public string Name { get { return string.Format("{0} : {1} : {2}", Type, Shape, NumSlots); } }

       public FilterContainer()
       {
           // Filters starts as an empty list, so a new container has zero filters rather than a
           // null list.
           Filters = new List<Filter>();
       }
       public virtual List<Filter> Filters { get; set; }

      public FilterContainerType Type { get; set; }
      
      public FilterContainerShape Shape { get; set; }

      public string Description { get; set; }

      /// <summary>
      /// NumSlots is kept separately from Filters; nothing here checks that Filters.Count stays
      /// within it.
      /// </summary>
      public int NumSlots { get; set; }

      public virtual IList<IProperty> Extract()
      {
         // Id and the derived Name are not extracted; Filters is passed with true, the same flag
         // EntityDiff uses for it.
         return new List<IProperty>
            {
               Property.Create("Type", Type), 
               Property.Create("Shape", Shape), 
               Property.Create("Description", Description), 
               Property.Create("NumSlots", NumSlots), 
               Property.Create("Filters", Filters, true)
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
         if (other != null && !(other is FilterContainer))
         {
            throw new ArgumentException(
               string.Format(
                  "Parameter type {0} is not supported, {1} required.",
                  other.GetType().Name,
                  typeof(FilterContainer).Name),
               "other");
         }

         return this.EntityDiff(other as FilterContainer);
      }

      /// <summary>
      /// Entities the diff.
      /// </summary>
      /// <param name="other">The other.</param>
      /// <returns></returns>
      public IList<IDiffProperty> EntityDiff(FilterContainer other)
      {
         var retval = new RejectNullList();

         if (other != null)
         {
            retval.Add(DiffProperty.Create("Id", Id, other.Id));
            // Name is derived, so this entry differs whenever Type, Shape or NumSlots differs; a
            // container with 8 slots reads as its Type name, a colon, its Shape name, a colon,
            // then 8.
            retval.Add(DiffProperty.Create("Name", Name, other.Name));
            retval.Add(DiffProperty.Create("Type", Type, other.Type));
            retval.Add(DiffProperty.Create("Shape", Shape, other.Shape));
            retval.Add(DiffProperty.Create("Description", Description, other.Description));
            retval.Add(DiffProperty.Create("NumSlots", NumSlots, other.NumSlots));
            retval.Add(DiffProperty.Create("Filters", Filters, other.Filters,true));
         }
         else
         {
            // Without a counterpart the only entry produced is the one for Filters; the cast gives
            // the null a type so the generic Create call can be resolved.
            retval.Add(DiffProperty.Create("Filters", Filters, (List<Filter>)null, true));
         }

         return retval;
      }
   }
}
