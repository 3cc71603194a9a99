/*
 * Tallies how often each Type is reported as added, changed or deleted, keeping one dictionary per
 * kind. ToAdded, ToChanged and ToDeleted all feed the shared Add helper, and the three read-only
 * properties expose the totals.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    public class AuditedTypeCounter
    {
        /// <summary>
        /// Returns the live dictionary rather than a snapshot, so later calls show up in references
        /// already handed out.
        /// </summary>
        public IReadOnlyDictionary<Type, int> AddedTypeCounts
        {
            get { return _addedTypeCounts; }
        }

        public IReadOnlyDictionary<Type, int> ChangedTypeCounts
        {
            get { return _changedTypeCounts; }
        }

        public IReadOnlyDictionary<Type, int> DeletedTypeCounts
        {
            get { return _deletedTypeCounts; }
        }

        public void ToAdded(Type type)
        {
            Add(_addedTypeCounts, type);
        }

        public void ToChanged(Type type)
        {
            Add(_changedTypeCounts, type);
        }

        public void ToDeleted(Type type)
        {
            Add(_deletedTypeCounts, type);
        }

        private static void Add(IDictionary<Type, int> typeCounts, Type type)
        {
            // The first sighting stores 1 and later ones increment it: calling
            // ToAdded(typeof(string)) twice leaves AddedTypeCounts[typeof(string)] at 2.
            if (typeCounts.ContainsKey(type))
            {
                typeCounts[type]++;
            }
            else
            {
                typeCounts.Add(type, 1);
            }
        }

        private readonly Dictionary<Type, int> _addedTypeCounts = new Dictionary<Type, int>();
        private readonly Dictionary<Type, int> _changedTypeCounts = new Dictionary<Type, int>();
        private readonly Dictionary<Type, int> _deletedTypeCounts = new Dictionary<Type, int>();
    }
}
