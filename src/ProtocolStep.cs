/*
 * Adds a duration and a typed parent view to the shared Step base, for steps held in a protocol's
 * ProtocolSteps list. Extract and EntityDiff each start from the base result and append Type and
 * Duration, so the base entries come first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
   public class ProtocolStep
      : Step, IExtendedEntity<ProtocolStep>, MIP.Platform.Domain.IProtocolStep
   {
      public ProtocolStep()
      {
         // Each new step starts with exactly one result field, ResultField.Default.
         ResultFields = new List<ResultField>(){ResultField.Default};
      }

      public virtual TimeSpan? Duration { get; set; }

      /// <summary>
      /// ParentStep is a view over Parent: reading it returns null when Parent is not an
      /// IProtocolStep, and setting an IProtocolStep that is not a Step stores null; it is excluded
      /// from XML and data contract output.
      /// </summary>
      [XmlIgnore]
      [IgnoreDataMember]
      public virtual IProtocolStep ParentStep { get { return Parent as IProtocolStep; } set { Parent = value as Step; } }

      public override IList<IProperty> Extract()
      {
         var retval = base.Extract();

         retval.Add(Property.Create("Type", Type));
         retval.Add(Property.Create("Duration", Duration));

         return retval;
      }

      /// <summary>
      /// Diffs the specified other.
      /// </summary>
      /// <param name="other">The other.</param>
      /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public override IList<IDiffProperty> Diff(IExtendedEntity other)
      {
         // Only ProtocolStep instances or null pass; a ResultStep or any other entity raises
         // ArgumentException.
         if (other != null && !(other is ProtocolStep))
         {
            throw new ArgumentException(string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(ProtocolStep).Name), "other");
         }

         return this.EntityDiff(other as ProtocolStep);
      }

      public IList<IDiffProperty> EntityDiff(ProtocolStep other)
      {
         // Calls the Step version with this step as a Step; a null counterpart still goes through
         // it, leaving only the base result.
         var retval = base.EntityDiff(other);

         if (other != null)
         {
            retval.Add(DiffProperty.Create("Type", Type, other.Type));
            retval.Add(DiffProperty.Create("Duration", Duration, other.Duration));
         }

         return retval;
      }
   }
}
