using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Container of a entity list property for the audit trail purposes.
    /// </summary>
    /// <typeparam name="T">Entity list type.</typeparam>
    public class EntityListProperty<T> : Property<IList<EntityListItemProperty<T>>>, IEntityListProperty
        where T: Entity, IExtendedEntity<T>
    {
        public EntityListProperty(string name, IList<EntityListItemProperty<T>> value, bool extract)
            : base(name, value, extract)
        {
        }



        /// <summary>
        /// Gets the count of audit items.
        /// </summary>
        public int Count
        {
            // This throws if the list value is null, since the count is read directly from the
            // list.
            get { return Value.Count; }
        }

        /// <summary>
        /// Gets the audit items as list of audit entities.
        /// </summary>
        public IEnumerable<IEntityProperty> EntityProperties
        {
            get { return Value; }
        }



        /// <summary>
        /// Gets the property type.
        /// </summary>
        public override PropertyType PropertyType
        {
            get { return PropertyType.EntityList; }
        }



        /// <summary>
        /// Export the property to the report document.
        /// </summary>
        /// <param name="document">The report document.</param>
        public override void ExportContent(AuditTrailXmlDocument document)
        {
            document.StartProperty(this);

            // When extraction is off, each entity is written only as an empty start and end
            // element, without its fields.
            if (!Extract)
            {
                foreach (var item in Value)
                {
                    var entity = (IExtendedEntity) item.Value;

                    document.StartEntity(entity);
                    document.EndEntity(entity);
                }
            }
            else
            {
                foreach (var item in Value)
                {
                    item.ExportContent(document);
                }
            }

            document.EndProperty(this);
        }



        protected override string ConverToString(IList<EntityListItemProperty<T>> value)
        {
            string result = string.Empty;
            // The cast to EntityProperty works because each list item derives from it. Every entry
            // ends with a semicolon, so two items give "a;b;".
            foreach (EntityProperty<T> property in value)
            {
                result += property.ValueAsString + ";";
            }

            return result;
        }
    }
}
