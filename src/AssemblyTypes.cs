using System;
using System.Linq;
using System.Reflection;

namespace Brimerel.MIP.Platform.Domain {
    public static class AssemblyTypes {
        /// <summary>
        /// Returns every type in this assembly assignable to Entity, including Entity itself, for
        /// use as known XML serializer types.
        /// </summary>
        public static Type[] GetTypeArrayForXMLSerialization() {
            return Assembly.GetExecutingAssembly().GetTypes().Where(t => typeof(Entity).IsAssignableFrom(t)).ToArray();
        }
    }
} //namespace Brimerel.MIP.Platform.Domain
