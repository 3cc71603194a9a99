/*
 * Extends Replicate for qPCR without adding state: property extraction and diffing pass straight
 * to Replicate, with Diff only adding a type check. The Sample property throws
 * NotSupportedException on both read and write.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Represents a QPcr sample replica.
    /// </summary>
    /// <seealso cref="Replicate" />
    public class QPcrReplicate : Replicate, IExtendedEntity<QPcrReplicate>
    {
        public override IList<IProperty> Extract()
        {
            return base.Extract();
        }

        /// <summary>
        /// Diff two entities
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override IList<IDiffProperty> Diff(IExtendedEntity other)
        {
            // A null other is allowed and reaches the base diff as null; any other type throws
            // ArgumentException.
            if (other != null && !(other is QPcrReplicate))
            {
                throw new ArgumentException(string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(QPcrReplicate).Name), "other");
            }
            QPcrReplicate otherObject = other as QPcrReplicate;
            return EntityDiff(otherObject);
        }

        public IList<IDiffProperty> EntityDiff(QPcrReplicate other)
        {
            return base.EntityDiff(other);
        }

        /// <summary>
        /// Gets or sets the reference to <see cref="Replicate"/>.
        /// </summary>
        public override Sample Sample
        {
            // Any read, including by base-class code going through this override, throws
            // NotSupportedException.
            get
            {
                throw new NotSupportedException("Not in use");
            }
            set
            {
                throw new NotSupportedException("Not in use");
            }
        }
    }
}
