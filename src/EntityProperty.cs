namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Container of a entity property for the audit trail purposes.
    /// </summary>
    /// <typeparam name="T">Entity type.</typeparam>
    public class EntityProperty<T> : Property<T>, IEntityProperty
        where T : Entity, IExtendedEntity<T>
    {
        public EntityProperty(string name, T value, bool extract)
            : base(name, value, extract)
        { }



        /// <summary>
        /// Gets the audit entity value of the audit item.
        /// </summary>
        public IExtendedEntity EntityValue
        {
            get { return Value; }
        }



        /// <summary>
        /// Gets the property type.
        /// </summary>
        public override PropertyType PropertyType
        {
            get { return PropertyType.Entity; }
        }



        /// <summary>
        /// Export the property to the report document.
        /// </summary>
        /// <param name="document">The report document.</param>
        public override void ExportContent(AuditTrailXmlDocument document)
        {
            document.StartProperty(this);

            // A null entity is written as a plain value, which Property.EntityAsString renders as
            // "null".
            if (EntityValue != null)
            {
                document.StartEntity(EntityValue);

                if (Extract)
                {
                    // Only extracted entities write their child properties, and these are nested
                    // inside the entity element.
                    var properties = Value.Extract();
                    foreach (var property in properties)
                    {
                        property.ExportContent(document);
                    }
                }
                
                document.EndEntity(EntityValue);
            }
            else
            {
                document.WritePropertyValue((IProperty)this);
            }

            document.EndProperty(this);
        }



        protected override string ConverToString(T value)
        {
            return Property.EntityAsString(value);
        }
    }
}
