using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain {
    public static class EntityQueries
    {
        /// <summary>
        /// Return the ids of all entities who do not exist in the old collection of entities
        /// </summary>
        /// <param name="oldItems">collection</param>
        /// <param name="newItems">collection</param>
        /// <returns>Collection of id's</returns>
        public static IEnumerable<Guid> GetNewIds(IEnumerable<Entity> oldItems, IEnumerable<Entity> newItems)
        {
            // Except is a set operation, so duplicate Ids appear only once in the result and the
            // result is evaluated lazily.
            return newItems.Select(f => f.Id).Except(oldItems.Select(f => f.Id));
        }

        /// <summary>
        /// Return all entities who do not exist in the old collection of entities
        /// </summary>
        /// <typeparam name="T">entity type</typeparam>
        /// <param name="oldItems">collection</param>
        /// <param name="newItems">collection</param>
        /// <returns></returns>
        public static IEnumerable<T> GetNewEntities<T>(IEnumerable<T> oldItems, IEnumerable<T> newItems) where T : Entity
        {
            // Entities are matched by Id only, through EntityComparer. Other field changes do not
            // matter, and duplicates by Id are collapsed.
            return newItems.Except(oldItems, new EntityComparer<T>());
        }

        /// <summary>
        /// Return the ids of all entities who do not exist in the collection of entities
        /// </summary>
        /// <param name="oldItems">collection</param>
        /// <param name="newItems">collection</param>
        /// <returns></returns>
        public static IEnumerable<Guid> GetRemovedIds(IEnumerable<Entity> oldItems, IEnumerable<Entity> newItems)
        {
            return oldItems.Select(f => f.Id).Except(newItems.Select(f => f.Id));
        }

        /// <summary>
        /// Return all entities who do not exist in the collection of entities
        /// </summary>
        /// <typeparam name="T">entity type</typeparam>
        /// <param name="oldItems">collection</param>
        /// <param name="newItems">collection</param>
        /// <returns></returns>
        public static IEnumerable<T> GetRemovedEntities<T>(IEnumerable<T> oldItems, IEnumerable<T> newItems) where T : Entity
        {
            // The result holds items from oldItems. Like the other Except queries, it is lazy and
            // distinct by Id.
            return oldItems.Except(newItems, new EntityComparer<T>());
        }

        /// <summary>
        /// Return the ids of all entities who do exist in the collection of entities
        /// </summary>
        /// <param name="oldItems">collection</param>
        /// <param name="newItems">collection</param>
        /// <returns></returns>
        public static IEnumerable<Guid> GetSameIds(IEnumerable<Entity> oldItems, IEnumerable<Entity> newItems)
        {
            // newItems is enumerated again for every old Id, which costs old × new comparisons.
            // Duplicate Ids in oldItems are kept.
            return oldItems.Select(f => f.Id).Where(id => newItems.Select(f => f.Id).Contains(id));
        }

        /// <summary>
        /// Return all entities who do exist in the collection of entities
        /// </summary>
        /// <typeparam name="T">entity type</typeparam>
        /// <param name="oldItems">collection</param>
        /// <param name="newItems">collection</param>
        /// <returns></returns>
        public static IEnumerable<T> GetSameEntities<T>(IEnumerable<T> oldItems, IEnumerable<T> newItems) where T : Entity
        {
            // The result holds the instances from newItems, not those from oldItems. The comparer
            // instance is created once per element.
            return newItems.Where(e => oldItems.Contains(e, new EntityComparer<T>()));
        }

        /// <summary>
        /// Returns all samples with assigned specific blanks.
        /// </summary>
        /// <param name="samples">The samples.</param>
        /// <returns></returns>
        public static IEnumerable<Sample> GetSamplesWithSpecificBlanks(IEnumerable<Sample> samples)
        {
            return samples.Where(s => s.SpecificBlank != null);
        }

        /// <summary>
        /// Returns the first sample that has the same sample groups.
        /// </summary>
        /// <param name="samples">The samples.</param>
        /// <param name="groups">The sample groups.</param>
        /// <returns></returns>
        public static Sample GetFirstSampleBySampleGroups(IEnumerable<Sample> samples, IEnumerable<SampleGroup> groups)
        {
            Sample retVal = null;

            // The first match in enumeration order wins. If nothing matches, null is returned.
            foreach (var s in samples)
            {
                if (AreSampleGroupsEqual(s.Groups, groups))
                {
                    retVal = s;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Filters those samples who have the same sample groups.
        /// </summary>
        /// <param name="samples">The samples.</param>
        /// <param name="groups">The sample groups.</param>
        /// <returns></returns>
        public static IEnumerable<Sample> FilterSamplesBySampleGroups(IEnumerable<Sample> samples, IEnumerable<SampleGroup> groups)
        {
            var retVal = new List<Sample>();

            foreach (var s in samples)
            {
                // Duplicates are dropped by Id, keeping the first occurrence. This is a linear
                // scan, so the cost grows quadratically with the number of matches.
                if (AreSampleGroupsEqual(s.Groups, groups) && !retVal.Any(x => x.Id == s.Id))
                {
                    retVal.Add(s);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Checks whether the sample groups are equal.
        /// </summary>
        /// <param name="groupA">The group A.</param>
        /// <param name="groupB">The group B.</param>
        /// <returns>True if the content of groups are equal.</returns>
        public static bool AreSampleGroupsEqual(IEnumerable<SampleGroup> groupA, IEnumerable<SampleGroup> groupB)
        {
            // A null or empty list on either side never counts as equal, even when both sides are
            // empty.
            if (groupA == null)
            {
                return false;
            }

            if (groupB == null)
            {
                return false;
            }

            var groupAList = groupA.ToList();
            var groupBList = groupB.ToList();

            if (groupAList.Count == 0)
            {
                return false;
            }

            if (groupBList.Count == 0)
            {
                return false;
            }

            // Equal counts plus every Id of A being found in B is treated as equal. Duplicates are
            // not counted, so A={g1,g1} and B={g1,g2} also pass.
            if (groupAList.Count != groupBList.Count)
            {
                return false;
            }

            foreach (var g in groupAList)
            {
                if (!groupBList.Any(x => x.Id == g.Id))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
