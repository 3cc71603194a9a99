using System;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class Replicate Extension Methods
    /// </summary>
    public static class ReplicateExtensionMethods
    {
        /// <summary>
        /// Gets the reader sample.
        /// </summary>
        public static Sample GetReaderSample(this Replicate replicate)
        {
            var replicateReaderMethod = replicate as ReaderReplicate;
            // A replicate that is not a ReaderReplicate, or has no contents, gives null rather
            // than throwing.
            if (replicateReaderMethod != null && replicateReaderMethod.Contents != null && replicateReaderMethod.Contents.Count > 0)
            {
                // Only the first content is looked at; if it is not a Sample the result is null
                // even when a later content is.
                return replicateReaderMethod.Contents[0] as Sample;
            }

            return null;
        }

        /// <summary>
        /// Searches the plate layout for the well containing this replicate.
        /// </summary>
        /// <returns>
        /// The found well, if no ID matches an InvalidOperationException
        /// is thrown.
        /// </returns>
        public static Well GetWell(this Replicate replicate, PlateLayout plateLayout)
        {
            // Single throws when no well holds this replicate or when two wells share its Id, so
            // an Id must sit in exactly one well of the layout.
            return (from plate in plateLayout.Plates 
                    where plate.Wells.Any(x => x.Replicate != null) 
                    from well in plate.Wells
                    where well.Replicate != null
                    where well.Replicate.Id.Equals(replicate.Id) select well).Single();
        }
    }
}
