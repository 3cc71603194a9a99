using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// An XML File representation of the Audit Trail.
    ///   <AuditTrail>
    ///       <User>
    ///           <Name>User Name</Name>
    ///           <Sid>Windows SID</Sid>
    ///       </User>
    ///       <User> is an example label name (see below)
    ///           <ChangeType Id="GUID">
    ///               <ChangeName>
    ///                   <PropertyName oldValue="value">newValue</PropertyName>
    ///               </ChangeName>
    ///           </ChangeType>
    ///       </User>
    ///   </AudidTrail>
    /// User - replaced by the user label, either Session ShortDocumentName, User, Device, or a custom label
    /// Role - replaced by either Administrator or User
    /// ChangeType - replaced by the Tag that describes the record type (see tag below)
    /// ChangeName - replaced by the Tag that describes the record n-type (see tag below)
    /// PropertyName - the values for each property that was changed in the user session
    /// Tag - one of the following defined strings
    ///     Added - for the added record collection
    ///     Changed - for the changed record collection
    ///     Deleted - for the deleted records
    ///     Undeleted - for the undeleted records
    /// </summary>
    public class AuditTrailXmlDocument : AuditTrailXmlBase
    {
        /// <summary>
        /// The groups into which audit trail records are collected.
        /// </summary>
        public enum RecordGroup
        {
            Added,
            Changed,
            Deleted,
            Undeleted
        }

        /// <summary>
        /// These names appear in the XML. StartRecordGroup, EndRecordGroup and WriteDeleted must
        /// use the same constant for a given group so that start and end tags match.
        /// </summary>
        private const string XmlAddedElement = "Added";
        private const string XmlChangedElement = "Changed";
        private const string XmlDeletedElement = "Deleted";
        private const string XmlUnDeletedElement = "Undeleted";
        private const string XmlOldValueAttribute = "oldValue";

        /// <summary>
        /// Creates instance of AuditTrailXmlDocument in given time.
        /// </summary>
        /// <param name="user">Current user</param>
        /// <param name="utcTime">Current time</param>
        /// <param name="message">Optional message which describes this audit trail record.</param>
        public AuditTrailXmlDocument(User user, DateTime utcTime, string message = "")
            : base("AuditTrail", utcTime, message)
        {
            // The user's full name goes into the Name element and the Sid goes into UserName,
            // which WriteHeaderElements writes as the Sid element. user must not be null, because
            // it is read without a check.
            DisplayName = user.FullName;
            UserName = user.Sid;
        }

        /// <summary>
        /// Gets the display name of the current user.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName { get; private set; }
        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName { get; private set; }

        /// <summary>
        /// Starts an entity.
        /// Session entity is an example
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void StartEntity(IExtendedEntity entity)
        {
            // Because the runtime type name is the element name, the same type name has to be used
            // again in EndEntity to close it. Entity proxy subclasses would change this name.
            var label = entity.GetType().Name; // serves as both the entity label and the label for the id attribute
            StartElement(CurrentNodeName, label);
            // The Id and Name attributes are attached to the element just started, which is found
            // by its label.
            WriteElementAttribute(label, XmlIdAttribute, entity.Id.ToString());
            WriteElementAttribute(label, XmlNameAttribute, entity.Name);
        }

        /// <summary>
        /// Starts a property to be written by the PropertyValueWriter.
        /// </summary>
        /// <param name="property">The property.</param>
        public void StartProperty(IProperty property)
        {
            StartElement(CurrentNodeName, property.Name);
        }

        /// <summary>
        /// Writes the value of the property - createded by StartProperty
         /// </summary>
        /// <param name="property">The property.</param>
        public void WritePropertyValue(IProperty property)
        {
            WriteElementValue(property.Name, property.ValueAsString);
        }
        /// <summary>
        /// Writes the value of the property - createded by StartProperty
        /// includes old value
        /// </summary>
        /// <param name="property">The property.</param>
        public void WritePropertyValue(IDiffProperty property)
        {
            // The oldValue attribute is written before the element value, and the element must
            // have been opened with StartProperty under the same property name.
            WriteElementAttribute(property.Name, XmlOldValueAttribute, property.OldValueAsString);
            WriteElementValue(property.Name, property.ValueAsString);
        }

        /// <summary>
        /// Ends a property.
        /// </summary>
        /// <param name="property">The property.</param>
        public void EndProperty(IProperty property)
        {
            EndElement(property.Name);
        }

        /// <summary>
        /// Writes a property as a simple value wrapped in the property name tag.
        /// </summary>
        /// <param name="property">The property.</param>
        public void WriteProperty(IProperty property)
        {
            // This writes a complete element with no oldValue, for properties that have nothing to
            // compare against.
            WriteElement(CurrentNodeName, property.Name, property.ValueAsString);
        }
        /// <summary>
        /// Writes a property as a simple value wrapped in the property name tag.
        /// Includes old value
        /// </summary>
        /// <param name="property">The property.</param>
        public void WriteProperty(IDiffProperty property)
        {
            // This variant opens and closes the element itself, so it must not be combined with
            // StartProperty or EndProperty for the same property.
            StartElement(CurrentNodeName, property.Name);
            WriteElementAttribute(property.Name, XmlOldValueAttribute, property.OldValueAsString);
            WriteElementValue(property.Name, property.ValueAsString);
            EndElement(property.Name);
        }

        /// <summary>
        /// Ends an entity.
        /// Session entity is an example
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void EndEntity(IExtendedEntity entity)
        {
            EndElement(entity.GetType().Name);
        }

        /// <summary>
        /// Starts the record group - contains Added, Changed, Deleted, and XmlUndeleted collections
        /// containing XML entity records
        /// </summary>
        /// <param name="recordGroup">The record group.</param>
        /// <exception cref="System.ArgumentException">Not supported record group</exception>
        public void StartRecordGroup(RecordGroup recordGroup)
        {
            // Each group maps to one fixed element name, and EndRecordGroup must be called with
            // the same group to close it. Values outside the enum, such as a cast integer, throw.
            switch (recordGroup)
            {
                case RecordGroup.Added:
                    StartElement(CurrentNodeName, XmlAddedElement);
                    break;

                case RecordGroup.Changed:
                    StartElement(CurrentNodeName, XmlChangedElement);
                    break;

                case RecordGroup.Undeleted:
                    StartElement(CurrentNodeName, XmlUnDeletedElement);
                    break;
                case RecordGroup.Deleted:
                    StartElement(CurrentNodeName, XmlDeletedElement);
                    break;
                default:
                    throw new ArgumentException("Not supported record group");
            }
        }

        /// <summary>
        /// Ends the record group - contains Added, Changed, Deleted, and XmlUndeleted collections
        /// containing XML entity records
        /// </summary>
        /// <param name="recordGroup">The record group.</param>
        /// <exception cref="System.ArgumentException">Not supported record group</exception>
        public void EndRecordGroup(RecordGroup recordGroup)
        {
            switch (recordGroup)
            {
                case RecordGroup.Added:
                    EndElement(XmlAddedElement);
                    break;

                case RecordGroup.Changed:
                    EndElement(XmlChangedElement);
                    break;

                case RecordGroup.Undeleted:
                    EndElement(XmlUnDeletedElement);
                    break;
                case RecordGroup.Deleted:
                    EndElement(XmlDeletedElement);
                    break;
                default:
                    throw new ArgumentException("Not supported record group");
            }
        }

        /// <summary>
        /// Writes the deleted entity.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="id">Entity ID.</param>
        /// <param name="name">Entity Name.</param>
        public void WriteDeleted(Type entityType, Guid id, String name)
        {
            // ValidateWrite comes first, before any element is started.
            ValidateWrite();
            // The entity element is placed under an element named Deleted rather than under the
            // current node, so it should be written inside the Deleted record group.
            StartElement(XmlDeletedElement, entityType.Name);
            WriteElementAttribute(entityType.Name, XmlIdAttribute, id.ToString());
            WriteElementAttribute(entityType.Name, XmlNameAttribute, name);
            EndElement(entityType.Name);
        }

        /// <summary>
        /// Writes the header elements.
        /// </summary>
        protected override void WriteHeaderElements()
        {
            // The header goes directly under the document element and holds the user's display
            // name and Sid.
            StartElement(XmlDocumentName, XmlUserElement);
            WriteElement(XmlUserElement, XmlNameElement, DisplayName);
            WriteElement(XmlUserElement, XmlSidElement, UserName);
            EndElement(XmlUserElement);
        }

    }
}
