/*
 * Compares filter configurations. Two filters match when wavelength, position, name and bandwidth
 * are all equal. Containers match on slot count, shape and type. IsEqual also requires the filters
 * of the two containers to pair off one to one, in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    static public class FilterExtensionMethods
    {
        public static bool IsMatch(this Filter a, Filter b)
        {
            if (a.Wavelength != b.Wavelength)
            {
                return false;
            }

            if (a.Position != b.Position)
            {
                return false;
            }

            if (a.Name != b.Name)
            {
                return false;
            }

            if (a.Bandwidth != b.Bandwidth)
            {
                return false;
            }

              return true;
        }

        public static bool IsMatch(this FilterContainer a, FilterContainer b)
        {
            if (a.NumSlots != b.NumSlots)
            {
                return false;
            }

            if (a.Shape != b.Shape)
            {
                return false;
            }

            if (a.Type != b.Type)
            {
                return false;
            }

            return true;
        }

        public static bool IsEqual(this FilterContainer a, FilterContainer b)
        {
            if (!a.IsMatch(b))
            {
                return false;
            }

            // Each matched filter is removed from the copy, so duplicates must appear the same
            // number of times on both sides. For example, if a holds two identical filters and b
            // holds one, one is left over and the result is false.
            var aFilters = a.Filters.ToList();
            foreach (var filter in b.Filters.ToList())
            {
                var findItem = aFilters.FirstOrDefault(f => f.IsMatch(filter));
                if (findItem != null)
                {
                    aFilters.Remove(findItem);
                }
                else
                {
                    return false;
                }
            }

            // Leftover entries mean a holds filters that b lacks.
            if (aFilters.Count > 0)
                return false;

            return true;
        }
    }
}
