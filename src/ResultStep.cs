/*
 * Extends Step with sample groups kept in a ConcurrentDictionary keyed by each group's Id.
 * SampleGroups copies the dictionary values into a new list on every read and replaces the whole
 * content on every write. Extract and EntityDiff append the sample-group entry, with the flag
 * false, after the base Step entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Brimerel.MIP.Platform.Domain
{
   public class ResultStep 
      : Step, IExtendedEntity<ResultStep>
   {

       private ConcurrentDictionary<Guid, SampleGroup> _sampleGroups = new ConcurrentDictionary<Guid, SampleGroup>();
       
       public ResultStep()
       {
           // Each new result step starts with exactly one result field, ResultField.Default.
           ResultFields = new List<ResultField>(){ResultField.Default};
       }

       public List<SampleGroup> SampleGroups
        {
            get
            {
                // Each read builds a fresh list, so adding to or removing from it does not change
                // the step, and its order follows dictionary enumeration rather than the order
                // used when setting.
                List<SampleGroup> l = new List<SampleGroup> ();
                foreach (KeyValuePair<Guid, SampleGroup> entry in _sampleGroups)
                {
                    l.Add(entry.Value);
                }

                return l;
            }
            set
            {
                // The old groups are cleared before the new ones are checked, so a failure below
                // leaves the step partly filled.
                _sampleGroups.Clear();
                foreach (SampleGroup s in value)
                {
                    if (!_sampleGroups.TryAdd(s.Id, s))
                    {
                        // Raised when two groups share an Id; groups added before the duplicate
                        // stay in the dictionary.
                        throw new System.Exception("Can not Add");
                    }
                }
            }
        }

       /// <summary>
       /// Extracts the extract.
       /// </summary>
       /// <returns></returns>
       public override IList<IProperty> Extract()
       {
           var retval = base.Extract();

           retval.Add(Property.Create("SampleGroups", SampleGroups, false));

           return retval;
       }

       public override IList<IDiffProperty> Diff(IExtendedEntity other)
       {
           if (other != null && !(other is ResultStep))
           {
               throw new ArgumentException(
                  string.Format(
                     "Parameter type {0} is not supported, {1} required.",
                     other.GetType().Name,
                     typeof(ResultStep).Name),
                  "other");
           }

           return this.EntityDiff(other as ResultStep);
       }

       /// <summary>
       /// Entities the diff.
       /// </summary>
       /// <param name="other">The other.</param>
       /// <returns></returns>
       public IList<IDiffProperty> EntityDiff(ResultStep other)
       {
           var retval = base.EntityDiff(other);

           if (other != null)
           {
               
               // SampleGroups is read on both sides, so each side contributes a new copied list to
               // the comparison.
               retval.Add(DiffProperty.Create("SampleGroups", SampleGroups, other.SampleGroups, false));
           }

           return retval;
       }
   }
}
