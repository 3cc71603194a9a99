using System;
using Brimerel.MIP.Platform.Domain;

namespace Brimerel.MIP.Platform.Common
{
    public static class CommonExtensionMethods
    {
        /// <summary>
        /// The time span in whole centiseconds (rounded), or defaultCentiseconds when there is no
        /// time span.
        /// </summary>
        public static int ToCentiSeconds(this TimeSpan? timeSpan, uint defaultCentiseconds)
        {
            return timeSpan.HasValue ? (int)Math.Round(timeSpan.Value.TotalMilliseconds / 10d) : (int)defaultCentiseconds;
        }

        /// <summary>
        /// A deep copy of the entity and of every entity it references. With newIds, each copied
        /// entity gets a new Id, so the copy shares no Id with the original.
        /// </summary>
        public static T Copy<T>(this T entity, bool newIds) where T : Entity
        {
            var copy = entity.CloneEntity(AssemblyTypes.GetTypeArrayForXMLSerialization());
            if (newIds)
            {
                Helpers.ReplaceGuids(copy);
            }
            return copy;
        }
    }
}
