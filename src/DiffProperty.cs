using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Virtual container to create entity property with
    /// old value for the audit trail purposes.
    /// </summary>
    public static class DiffProperty
    {
        /// <summary>
        /// Create a value property to audit only if the current and changed values are different.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="name">The property name.</param>
        /// <param name="current">The current value.</param>
        /// <param name="changed">The changed value.</param>
        /// <returns>The object or null if no changes.</returns>
        public static IDiffProperty Create<T>(string name, T current, T changed)
            where T : IComparable
        {
            // Returns null when nothing changed, so callers can skip the property. Note that a
            // null is then dropped by RejectNullList.
            if (current == null && changed == null)
            {
                return null;
            }
            if (current == null && changed != null)
            {
                return new ValueDiffProperty<T>(name, changed, current);
            }
            if (current != null && changed == null)
            {
                return new ValueDiffProperty<T>(name, changed, current);
            }
            // Both values are non-null here, so CompareTo is safe to call. The arguments are
            // passed to ValueDiffProperty in the order name, new value, old value.
            if (current.CompareTo(changed) != 0)
            {
                return new ValueDiffProperty<T>(name, changed, current);
            }

            return null;
        }

        /// <summary>
        /// Create a value property to audit only if the current and changed values are different.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="name">The property name.</param>
        /// <param name="current">The current value.</param>
        /// <param name="changed">The changed value.</param>
        /// <returns>The object or null if no changes.</returns>
        public static IDiffProperty Create<T>(string name, T? current, T? changed)
            where T : struct, IComparable
        {
            // Wrapping the values makes a null-to-value change compare as not equal, using the
            // NullableComparable ordering.
            return Create(name, new NullableComparable<T>(current), new NullableComparable<T>(changed));
        }

        /// <summary>
        /// Create a array value property to audit only if the current and changed values are different.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="current">The current value.</param>
        /// <param name="changed">The changed value.</param>
        /// <returns>The object or null if no changes.</returns>
        public static IDiffProperty Create(string name, byte[] current, byte[] changed)
        {
            // Byte arrays are wrapped so that their contents are compared by length and then byte
            // by byte, rather than by reference.
            return Create(name, new ComparableBytes(current), new ComparableBytes(changed));
        }



        /// <summary>
        /// Create a entity property to audit only if the current and changed values are different.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="name">The property name.</param>
        /// <param name="current">The current object.</param>
        /// <param name="changed">The changed object.</param>
        /// <param name="extract">A value indicating whether it extracts the value or not. If false, it audits the entity ID.</param>
        /// <returns>The object or null if no changes.</returns>
        public static IDiffProperty Create<T>(string name, T current, T changed, bool extract)
            where T: Entity, IExtendedEntity<T>
        {
            if (current == null && changed == null)
            {
                return null;
            }
            if (changed == null)
            {
                return new EntityDiffProperty<T>(name, null, current, extract);
            }
            if (current == null)
            {
                return new EntityDiffProperty<T>(name, changed, null, extract);
            }
            // When extraction is off, only a change of Id counts as a change, and changes to the
            // entity's own fields are ignored.
            if (!extract)
            {
                if (current.Id != changed.Id)
                {
                    return new EntityDiffProperty<T>(name, changed, current, false);
                }

                return null;
            }

            // Builds the full diff first, then discards it when all three counts are zero or less,
            // meaning nothing underneath changed.
            var diff = new EntityDiffProperty<T>(name, changed, current, true);
            if (diff.AddedCount <= 0 && diff.ChangedCount <= 0 && diff.DeletedCount <= 0)
            {
                return null;
            }

            return diff;
        }
        
        /// <summary>
        /// Create a entity properties to audit only if the current and changed values are different.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="name">The property name.</param>
        /// <param name="current">The current results.</param>
        /// <param name="changed">The changed results.</param>
        /// <param name="extract">A value indicating whether it extracts the value or not. If false, it audits the entity ID.</param>
        /// <returns>The object or null if no changes.</returns>
        public static IDiffProperty Create<T>(string name, List<T> current, List<T> changed, bool extract)
            where T: Entity, IExtendedEntity<T>
        {
            if (current == null && changed == null)
            {
                return null;
            }
            if (changed == null)
            {
                // A deleted list is always built with extract set to false, whatever the caller
                // passed.
                return new EntityListDiffProperty<T>(name, null, current.ToDictionary(e => e.Id, e => e), false);
            }
            if (current == null)
            {
                return new EntityListDiffProperty<T>(name, changed.ToDictionary(e => e.Id, e => e), null, extract);
            }

            // ToDictionary throws if two entities in one list share the same Id, so each list must
            // have unique Ids.
            var changedDictionary = changed.ToDictionary(e => e.Id, e => e);
            var currentDictionary = current.ToDictionary(e => e.Id, e => e);
            var diff = new EntityListDiffProperty<T>(name, changedDictionary, currentDictionary, extract);
            return diff.AddedCount <= 0 && diff.ChangedCount <= 0 && diff.DeletedCount <= 0 ? null : diff;
        }

        /// <summary>
        /// Create a entity properties to audit, extracting the entities, only if the current and changed values are different.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="name">The property name.</param>
        /// <param name="current">The current results.</param>
        /// <param name="changed">The changed results.</param>
        /// <returns>The object or null if no changes.</returns>
        public static IDiffProperty Create<T>(string name, List<T> current, List<T> changed)
            where T: Entity, IExtendedEntity<T>
        {
            return Create(name, current, changed, true);
        }

        /// <summary>
        /// Create a entity list item property to audit only if the current and changed values are different.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="name">The parent property name of the entity.</param>
        /// <param name="current">The current entity.</param>
        /// <param name="changed">The changed entity.</param>
        /// <param name="extract">A value indicating whether it extracts the value or not. If false, it audits the entity ID.</param>
        /// <returns>The object or null if no changes.</returns>
        public static EntityListItemDiffProperty<T> CreateEntityListItemDiffProperty<T>(string name, T current, T changed, bool extract)
            where T : Entity, IExtendedEntity<T>
        {
            if (current == null && changed == null)
            {
                return null;
            }
            if (changed == null)
            {
                return new EntityListItemDiffProperty<T>(name, null, current, extract);
            }
            if (current == null)
            {
                return new EntityListItemDiffProperty<T>(name, changed, null, extract);
            }
            if (!extract)
            {
                if (current.Id != changed.Id)
                {
                    return new EntityListItemDiffProperty<T>(name, changed, current, false);
                }

                return null;
            }

            var diff = new EntityListItemDiffProperty<T>(name, changed, current, true);
            return diff.AddedCount <= 0 && diff.ChangedCount <= 0 && diff.DeletedCount <= 0 ? null : diff;
        }
    }
}
