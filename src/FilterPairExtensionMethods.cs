/*
 * Compares excitation and emission filter pairs and their containers. Two pairs match on
 * wavelengths, positions, scaling factors and installation date. Containers match only on slot
 * count and shape. IsEqual also requires the pairs in the two containers to pair off one to one,
 * in any order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    static public class FilterPairExtensionMethods
    {
        /// <summary>
        /// A zero excitation wavelength on either side skips the excitation check; otherwise the
        /// excitation wavelengths must be equal.
        /// </summary>
        public static bool IsMatch(this FilterPair a, FilterPair b)
        {
            if (a.ExcitationWavelength != 0 && b.ExcitationWavelength != 0
                && a.ExcitationWavelength != b.ExcitationWavelength)
            {
                return false;
            }

            if (a.EmissionWavelength != b.EmissionWavelength)
            {
                return false;
            }
             
            // The check fails only when both positions differ, so a single agreeing position is
            // enough. For example, positions (1,2) and (1,5) match, while (1,2) and (3,5) do not.
            if (a.ExcitationPosition != b.ExcitationPosition
                && a.EmissionPosition != b.EmissionPosition)
            {
                return false;
            }

            if (a.ScalingFactorNormal != b.ScalingFactorNormal)
            {
                return false;
            }

            if (a.ScalingFactorSmall != b.ScalingFactorSmall)
            {
                return false;
            }

            // This is an exact comparison, so the same date with a different time of day does not
            // match.
            if (a.InstallationDate != b.InstallationDate)
            {
                return false;
            }

            return true;
        }

        public static bool IsMatch(this FilterPairContainer a, FilterPairContainer b)
        {
            if (a.NumSlots != b.NumSlots)
            {
                return false;
            }

            if (a.Shape != b.Shape)
            {
                return false;
            }

            return true;
        }

        public static bool IsEqual(this FilterPairContainer a, FilterPairContainer b)
        {
            if (!a.IsMatch(b))
            {
                return false;
            }

            // Each matched pair is removed from the copy, so a pair in a can satisfy only one pair
            // in b.
            var aFilters = a.FilterPairs.ToList();
            foreach (var filter in b.FilterPairs.ToList())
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

            // Any pair left in a has no partner in b, so the containers differ.
            if (aFilters.Count > 0)
                return false;

            return true;
        }
    }
}
