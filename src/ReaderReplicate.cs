/*
 * A replicate whose sample is held as the first item of its Contents list, with the name taken
 * from that sample. Diff checks the type of the other object and then hands off to the typed
 * EntityDiff, which, like Extract, adds nothing to the Replicate base results.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations.Schema;

namespace Brimerel.MIP.Platform.Domain
{
    public class ReaderReplicate : Replicate, IExtendedEntity<ReaderReplicate>
    {
        [XmlIgnore, IgnoreDataMember, NotMapped]
        public override string Name
        {
            get
            {
                if (Sample == null)
                {
                    return string.Empty;
                }
                else
                {
                    return Sample.Name;
                }
            }
            // Assignments are ignored, so Name always follows the current sample and is empty when
            // there is none.
            protected set { }
        }

        public override Sample Sample
        {
            get
            {
                // Returns null both when Contents is empty and when its first item is not a
                // Sample, because the as cast yields null.
                return (Contents.Count > 0) ? Contents.First() as Sample : null;
            }
            set
            {
                // Setting replaces every item in Contents, so afterwards the list holds at most
                // this one sample; setting null leaves it empty.
                Contents.Clear();
                if (value != null)
                {
                    Contents.Add(value);
                }
            }
        }

        public override IList<IProperty> Extract()
        {
            return base.Extract();
        }

        public override IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // A null other is accepted and passes through as null; only a non-null object of
            // another type is rejected.
            if (other != null && other as ReaderReplicate == null)
            {
                throw new System.ArgumentException($"Parameter type {other.GetType().Name} is not supported, {typeof(ReaderReplicate).Name} required.", nameof(other));
            }
            return EntityDiff(other as ReaderReplicate);
        }

        public IList<IDiffProperty> EntityDiff(ReaderReplicate other)
        {
            return base.EntityDiff(other);
        }
    }
}
