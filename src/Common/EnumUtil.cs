using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Common
{
    public static class EnumUtil
    {
        /// <summary>
        /// All values of the enum type T.
        /// </summary>
        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
