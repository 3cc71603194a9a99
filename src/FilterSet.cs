/*
 * Models a named set of filters that keeps its own list of Filter entities plus a type, a
 * description and a stored count. Extract exposes the descriptive fields and the Filters
 * collection. Diff rejects any non-FilterSet argument and delegates to EntityDiff, which compares
 * Id, Name and the other fields pairwise. With a null counterpart only the Filters collection is
 * compared, against a null list.
 */
using System;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Brimerel.MIP.Platform.Domain
{
   public class FilterSet
      : Entity, IExtendedEntity<FilterSet>
   {

        public FilterSet()
        {
            // Starts with an empty Filters list, so a new set never holds null there.
            this.Filters = new List<Filter>();
        }

        public string Name { get; set; }
        public virtual List<Filter> Filters { get; set; }

      public FilterSetType Type { get; set; }

      public string Description { get; set; }

      /// <summary>
      /// Stored independently; nothing in this class keeps NumFilters equal to Filters.Count.
      /// </summary>
      public int NumFilters { get; set; }

      public virtual IList<IProperty> Extract()
      {
         // Name is not extracted here even though it is settable and diffed; Filters uses the true
         // flag, as in EntityDiff.
         return new List<IProperty>
            {
               Property.Create("Type", Type), 
               Property.Create("Description", Description), 
               Property.Create("NumFilters", NumFilters),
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
         // Null passes this check; any entity of another type raises ArgumentException with the
         // parameter name other.
         if (other != null && !(other is FilterSet))
         {
            throw new ArgumentException(
               string.Format(
                  "Parameter type {0} is not supported, {1} required.",
                  other.GetType().Name,
                  typeof(FilterSet).Name),
               "other");
         }

         return this.EntityDiff(other as FilterSet);
      }

      /// <summary>
      /// Entities the diff.
      /// </summary>
      /// <param name="other">The other.</param>
      /// <returns></returns>
      public IList<IDiffProperty> EntityDiff(FilterSet other)
      {
         var retval = new RejectNullList();

         if (other != null)
         {
            retval.Add(DiffProperty.Create("Id", Id, other.Id));
            retval.Add(DiffProperty.Create("Name", Name, other.Name));
            retval.Add(DiffProperty.Create("Type", Type, other.Type));
            retval.Add(DiffProperty.Create("Description", Description, other.Description));
            retval.Add(DiffProperty.Create("NumFilters", NumFilters, other.NumFilters));
            retval.Add(DiffProperty.Create("Filters", Filters, other.Filters,true));
         }
        else
         {
            // The cast types the null so the generic Create call resolves to a List<Filter>
            // comparison.
            retval.Add(DiffProperty.Create("Filters", Filters, (List<Filter>)null, true));
         }

         return retval;
      }
   }
}
