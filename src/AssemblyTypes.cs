using System;
using System.Linq;
using System.Reflection;

namespace Brimerel.MIP.Platform.Domain {
    public static class AssemblyTypes {
        /// <summary>
        /// Returns every type in this assembly assignable to Entity, including Entity itself, for
        /// use as known XML serializer types. Types that cannot load on this runtime (such as
        /// those using WPF under Mono) are left out.
        /// </summary>
        public static Type[] GetTypeArrayForXMLSerialization() {
            Type[] types;
            try {
                types = Assembly.GetExecutingAssembly().GetTypes();
            } catch (ReflectionTypeLoadException e) {
                types = e.Types.Where(t => t != null).ToArray();
            }
            return types.Where(IsEntityType).ToArray();
        }

        private static bool IsEntityType(Type type) {
            try {
                return typeof(Entity).IsAssignableFrom(type);
            } catch (TypeLoadException) {
                return false;
            }
        }
    }
} //namespace Brimerel.MIP.Platform.Domain
