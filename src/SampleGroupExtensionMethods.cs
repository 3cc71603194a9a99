using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class SampleGroup Extension Methods
    /// </summary>
    public static class SampleGroupExtensionMethods
    {
        /// <summary>
        /// Determine's if there is any matching groups in two lists
        /// </summary>
        /// <param name="sgs">The sgs.</param>
        /// <param name="sampleGroups">The sample groups.</param>
        /// <returns>true if any group of the first list has the id of a group in the second list.</returns>
        public static bool HaveAnyMatching(this List<SampleGroup> sgs, List<SampleGroup> sampleGroups)
        {
            // Compares by Id only; an empty first list always gives false.
            return sgs.Any(x => sampleGroups.Any(y => y.Id == x.Id));
        }
    }
}
