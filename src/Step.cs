/*
 * Abstract base for protocol and result steps, supplying a parent link, order number, name,
 * description, step type and result field list, and exposing the parent through INode. Extract and
 * EntityDiff build mutable lists that ProtocolStep and ResultStep extend by appending their own
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
	public abstract class Step 
      : Entity, IExtendedEntity<Step>, IStep, INode
	{
		/// <summary>
		/// Protected, so only derived step types can be created.
		/// </summary>
		protected Step(){}

      public virtual Step Parent { get; set; }

      public string Description { get; set; }

      public int OrderNumber { get; set; }


      public string Name { get; set; }

      public virtual StepType Type { get; set; }

      /// <summary>
      /// The explicit INode.Parent returns the same Parent object as a read-only INode, hidden from
      /// XML and data contract output.
      /// </summary>
      [XmlIgnore]
      [IgnoreDataMember]
      INode INode.Parent { get { return Parent; } }

      /// <summary>
      /// Derived constructors fill ResultFields; the base constructor leaves it null.
      /// </summary>
      [XmlIgnore]
      [IgnoreDataMember]
      public List<ResultField> ResultFields { get; protected set; }

      public virtual IList<IProperty> Extract()
      {
         // Name and Type are not extracted here; Parent is passed with the false flag.
         return new List<IProperty>
            {
               Property.Create("Description", Description), 
               Property.Create("OrderNumber", OrderNumber),
               Property.Create("Parent", Parent, false)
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
         // Any Step subclass passes here; ProtocolStep and ResultStep override Diff to require
         // their own type.
         if (other != null && !(other is Step))
         {
            throw new ArgumentException(
               string.Format(
                  "Parameter type {0} is not supported, {1} required.",
                  other.GetType().Name,
                  typeof(Step).Name),
               "other");
         }

         return this.EntityDiff(other as Step);
      }

      /// <summary>
      /// Entities the diff.
      /// </summary>
      /// <param name="other">The other.</param>
      /// <returns></returns>
      public virtual IList<IDiffProperty> EntityDiff(Step other)
      {
         // ProtocolStep and ResultStep add overloads taking their own type rather than overriding
         // this method, so a call with a Step-typed argument stops at these base fields.
         var retval = new RejectNullList();

         if (other != null)
         {
            retval.Add(DiffProperty.Create("Id", Id, other.Id));
            retval.Add(DiffProperty.Create("Name", Name, other.Name));
            retval.Add(DiffProperty.Create("Description", Description, other.Description));
            retval.Add(DiffProperty.Create("OrderNumber", OrderNumber, other.OrderNumber));

            // The parent is compared through AddStepPropertyDiffs instead of DiffProperty.Create,
            // with the false flag.
            retval.AddStepPropertyDiffs("Parent", Parent, other.Parent, false);
         }

         return retval;
      }
   }
}
