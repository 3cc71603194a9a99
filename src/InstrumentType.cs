using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
   /// <summary>
   /// InstrumentType 
   /// </summary>
   public class InstrumentType : Entity,IExtendedEntity<InstrumentType>
   {
      /// <summary>
      /// Extracts the extract.
      /// </summary>
        /// <returns></returns>
        public IList<IProperty> Extract()
      {
         // Name is not extracted, although EntityDiff compares it.
         return new List<IProperty>
         {
                Property.Create("Category",Category),
                Property.Create("ProductId",ProductId),
                Property.Create("Identifier",Identifier),
                Property.Create("Description",Description)
         };
      }

      /// <summary>
      /// Diffs the specified other.
      /// </summary>
      /// <param name="other">The other.</param>
      /// <returns></returns>
        /// <exception cref="System.ArgumentException"></exception>
        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
      {
         // Null is allowed and leads to an empty diff. Only non-null objects of another type
         // throw.
         if (other != null && !(other is InstrumentType))
         {
            throw new ArgumentException(
               string.Format(
                  "Parameter type {0} is not supported, {1} required.",
                  other.GetType().Name,
                  typeof(InstrumentType).Name),
               "other");
         }

        return this.EntityDiff(other as InstrumentType);
      }

      /// <summary>
      /// Entities the diff.
      /// </summary>
      /// <param name="other">The other.</param>
      /// <returns></returns>
      public IList<IDiffProperty> EntityDiff(InstrumentType other)
      {
         // With a null counterpart nothing is added, so the result is empty. Unlike Instrument, no
         // child collections are reported in that case.
         var retval = new RejectNullList();

         if (other != null)
         {
            // Comparisons are added in the order Id, Name, Category, ProductId, Identifier,
            // Description.
            retval.Add(DiffProperty.Create("Id",Id, other.Id));
            retval.Add(DiffProperty.Create("Name", Name, other.Name));
            retval.Add(DiffProperty.Create("Category", Category, other.Category));
            retval.Add(DiffProperty.Create("ProductId", ProductId, other.ProductId));
            retval.Add(DiffProperty.Create("Identifier", Identifier, other.Identifier));
            retval.Add(DiffProperty.Create("Description", Description, other.Description));
         }

         return retval;
      }

      /// <summary>
      /// Gets or sets the Name of the item.
      /// </summary>
      /// <value>
      /// The name.
      /// </value>
      public string Name { get; set; }

      /// <summary>
      /// Gets or sets the category.
      /// </summary>
      /// <value>
      /// The category.
      /// </value>
      public string Category { get; set; }

      /// <summary>
      /// Gets or sets the product id.
      /// </summary>
      /// <value>
      /// The product id.
      /// </value>
      public Int16 ProductId { get; set; }

      /// <summary>
      /// Free-form identifier string, compared in diffs and listed in Extract.
      /// </summary>
      public string Identifier { get; set; }

      /// <summary>
      /// Gets or sets the description.
      /// </summary>
      /// <value>
      /// The description.
      /// </value>
      public string Description { get; set; }
  }
}
