using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
 
namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Folder that holds sessions and may point to a parent folder.
    /// </summary>
    public class Folder : Entity, IExtendedEntity<Folder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Folder"/> class.
        /// </summary>
        public Folder()
        {
            // Starts with an empty session list so Sessions is non-null on a fresh instance.
            Sessions = new List<Session>();
        }

        /// <summary>
        /// Gets or sets the sessions.
        /// </summary>
        /// <value>
        /// The sessions.
        /// </value>
        public virtual List<Session> Sessions { get; set; }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        [XmlIgnore, IgnoreDataMember]
        public virtual Folder Parent { get; set; }

      /// <summary>
      /// Extracts the extract.
      /// </summary>
        /// <returns></returns>
        public virtual IList<IProperty> Extract()
        {
            // Parent and Sessions are passed with false, unlike the true used for owned
            // collections such as Instrument.InstrumentModules. Name is not extracted.
            return new List<IProperty>
                       {
                           Property.Create("Description", Description),
                           Property.Create("IsSystem", IsSystem),
                           Property.Create("Parent", Parent, false),
                           Property.Create("Sessions", Sessions, false)
                       };
        }
        /// <summary>
        /// Gets or sets the Name of the item.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the is system.
        /// </summary>
        /// <value>
        /// The is system.
        /// </value>
        public bool IsSystem { get; set; }
      /// <summary>
      /// Diffs the specified other.
      /// </summary>
      /// <param name="other">The other.</param>
      /// <returns></returns>
        /// <exception cref="System.ArgumentException"></exception>
        public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // Null passes through to EntityDiff. Other non-Folder types throw.
            if (other != null && !(other is Folder))
            {
                throw new ArgumentException(
                    string.Format(
                        "Parameter type {0} is not supported, {1} required.",
                        other.GetType().Name,
                        typeof(Folder).Name),
                    "other");
            }

            return this.EntityDiff(other as Folder);
        }

        /// <summary>
        /// Entities the diff.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public virtual IList<IDiffProperty> EntityDiff(Folder other)
        {
            var retval = new RejectNullList();

            // A null counterpart yields an empty list. No Sessions entry is produced for it.
            if (other != null)
            {
                retval.Add(DiffProperty.Create("Id", Id, other.Id));
                retval.Add(DiffProperty.Create("Name", Name, other.Name));
                retval.Add(DiffProperty.Create("Description", Description, other.Description));
                retval.Add(DiffProperty.Create("IsSystem", IsSystem, other.IsSystem));
                // Parent is attached to the XmlIgnore and IgnoreDataMember attributes, so a
                // deserialized copy carries no Parent to compare.
                retval.Add(DiffProperty.Create("Parent", Parent, other.Parent, false));
                // Sessions use the same false flag as in Extract.
                retval.Add(DiffProperty.Create("Sessions", Sessions, other.Sessions, false));
            }

            return retval;
        }
    }
}
