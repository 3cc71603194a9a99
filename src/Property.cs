using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Virtual container to create entity property
    /// for the audit trail purposes.
    /// </summary>
    public static class Property
    {
        /// <summary>
        /// NULL message to output when the value is null.
        /// </summary>
        public const string NullAsString = "null";

        /// <summary>
        /// Create a value property.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="name">The property name.</param>
        /// <param name="value">The property value.</param>
        /// <returns>The object to use on the audit trail.</returns>
        public static IProperty Create<T>(string name, T value)
        {
            return new ValueProperty<T>(name, value);
        }

        /// <summary>
        /// Create a entity property.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="name">The property name.</param>
        /// <param name="value">The property value.</param>
        /// <param name="extract">A value indicating whether to extract its properties or not.</param>
        /// <returns>The object to use on the audit trail.</returns>
        public static IProperty Create<T>(string name, T value, bool extract)
            where T: Entity, IExtendedEntity<T>
        {
            return new EntityProperty<T>(name, value, extract);
        }

        /// <summary>
        /// Create a entity list property.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="name">The property name.</param>
        /// <param name="value">The property value.</param>
        /// <param name="extract">A value indicating whether to extract its properties or not.</param>
        /// <returns>The object to use on the audit trail.</returns>
        public static IProperty Create<T>(string name, List<T> value, bool extract)
            where T: Entity, IExtendedEntity<T>
        {
            var newList = new List<EntityListItemProperty<T>>();
            foreach (var item in value)
            {
                newList.Add(new EntityListItemProperty<T>(name, item, extract));
            }

            return new EntityListProperty<T>(name, newList, extract);
        }

        /// <summary>
        /// Create a entity list property that extracts its entities.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="name">The property name.</param>
        /// <param name="value">The property value.</param>
        /// <returns>The object to use on the audit trail.</returns>
        public static IProperty Create<T>(string name, List<T> value)
            where T: Entity, IExtendedEntity<T>
        {
            return Create(name, value, true);
        }



        /// <summary>
        /// Translate an entity to a string.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="entity">The entity to translate.</param>
        /// <returns>The written string.</returns>
        public static string EntityAsString<T>(T entity)
            where T: Entity, IExtendedEntity<T>
        {
            // Example output: {Sample, id=5, name=A}. The doubled braces produce literal braces.
            return entity == null 
                ? NullAsString 
                : string.Format("{{{0}, id={1}, name={2}}}", typeof(T).Name, entity.Id, entity.Name);
        }

        /// <summary>
        /// Translate an entity list to a string.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="entities">The entities to translate.</param>
        /// <returns>The written string.</returns>
        public static string EntityListAsString<T>(IList<T> entities)
            where T: Entity, IExtendedEntity<T>
        {
            // Each entry gets a leading semicolon, so two entities give ";{..};{..}".
            return entities == null 
                ? NullAsString 
                : entities.Aggregate(string.Empty, (current, entity) => current + (";" + EntityAsString(entity)));
        }



        /// <summary>
        /// Convert a value to a string.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="value">The value dummy object.</param>
        /// <returns>String representing the value.</returns>
        public static string ValueAsString<T>(T value)
        {
            var type = typeof(T);
            // Nullable and plain DateTime values are formatted with the audit time format rather
            // than the current culture.
            if (typeof(DateTime?) == type)
            {
                var currentTime = (DateTime?)(object)value;
                return !currentTime.HasValue ? NullAsString : AuditTrailXmlBase.AuditTimeString(currentTime.Value);
            }

            if (typeof(DateTime) == type)
            {
                return AuditTrailXmlBase.AuditTimeString((DateTime)(object)value);
            }
            
            // Other values use the invariant culture, so a decimal 1.5 is written as "1.5" on any
            // machine.
            return value == null 
                ? NullAsString 
                : string.Format(CultureInfo.InvariantCulture, "{0}", value);
        }



        /// <summary>
        /// Counts recursively the entity and all its extractable entities.
        /// </summary>
        /// <param name="entity">The entity, where is the container.</param>
        /// <param name="typeCounts">Collection to get the entity type counter. Optional.</param>
        /// <returns>The quantity of extracted entities.</returns>
        public static int RecursiveExtractedEntityCount(IExtendedEntity entity, IDictionary<Type, int> typeCounts = null)
        {
            // Counts the entity itself as 1, plus every entity reachable through properties marked
            // for extraction. For example, a parent with two extracted children gives 3.
            if (entity == null)
            {
                return 0;
            }

            int count = 1;
            // A null counter dictionary is allowed here. AddTypeToCounter then does nothing and
            // only the total is returned.
            AddTypeToCounter(typeCounts, entity.GetType(), 1);

            var properties = entity.Extract();
            foreach (var subProperty in properties.Where(p => p.Extract))
            {
                switch (subProperty.PropertyType)
                {
                    case PropertyType.Entity:
                        {
                            var entityValue = subProperty as IEntityProperty;
                            if (entityValue != null)
                            {
                                count += RecursiveExtractedEntityCount(entityValue.EntityValue, typeCounts);
                            }
                        }
                        break;
                    case PropertyType.EntityList:
                        {
                            var entityValue = subProperty as IEntityListProperty;
                            if (entityValue != null)
                            {
                                foreach (var item in entityValue.EntityProperties)
                                {
                                    count += RecursiveExtractedEntityCount(item.EntityValue, typeCounts);
                                }
                            }
                        }
                        break;
                }
            }

            return count;
        }

        /// <summary>
        /// Add a type count to the collection.
        /// </summary>
        /// <param name="typeCounts">The collection to add the type occurrences.</param>
        /// <param name="type">The type.</param>
        /// <param name="count">The count to add.</param>
        public static void AddTypeToCounter(IDictionary<Type, int> typeCounts, Type type, int count)
        {
            // Adds the count to an existing entry or creates a new one. A null dictionary is
            // ignored.
            if (typeCounts != null)
            {
                if (typeCounts.ContainsKey(type))
                {
                    typeCounts[type] += count;
                }
                else
                {
                    typeCounts.Add(type, count);
                }
            }
        }
    }
}
