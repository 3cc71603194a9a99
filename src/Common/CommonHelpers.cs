using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Common
{
    public static class CommonHelpers
    {
        /// <summary>
        /// Joins the byte arrays, in list order, into one array.
        /// </summary>
        public static byte[] Combine(List<byte[]> arrays)
        {
            return arrays.SelectMany(a => a).ToArray();
        }
    }
}
