using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Lookups and top-left ordering for wells, based on their X and Y location.
    /// </summary>
    public static class WellExtensionMethods
    {
        /// <summary>
        /// Gets the coordinate of this well.
        /// </summary>
        /// <param name="well">The well.</param>
        /// <returns>The corresponding coordinate for this well.</returns>
        public static WellCoordinate GetCoordinate(this Well well)
        {
            return new WellCoordinate() { X = well.WellLocationX, Y = well.WellLocationY };
        }

        /// <summary>
        /// Determine's if the well is empty. An empty well is based on the Replicate, and does not
        /// take the Sample into account. No replicate means empty well. No sample means blank to be used.
        /// </summary>
        /// <param name="well">The well.</param>
        /// <returns>true if empty; false if not empty.</returns>
        public static bool IsEmpty(this Well well)
        {
            // Blank replicates are containing themselves, but still valid
            if (well.Replicate != null)
            {
                // A replicate with no contents or no sample still makes the well non-empty.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the first sample
        /// </summary>
        /// <param name="well">The well.</param>
        /// <returns>The first sample or null if no replicate or not sample</returns>
        public static Sample GetFirstSample(this Well well)
        {
            return well.GetAllSamples().FirstOrDefault();
        }

        /// <summary>
        /// Get all samples of a well
        /// </summary>
        /// <param name="well">The well.</param>
        /// <returns>A list of samples, if any otherwise an empty list</returns>
        public static IEnumerable<Sample> GetAllSamples(this Well well)
        {
            var samples = new List<Sample>();
            // A null or empty replicate gives an empty list, never null.
            if (well.Replicate != null && well.Replicate.Contents != null && well.Replicate.Contents.Count > 0)
            {
                foreach (var content in well.Replicate.Contents)
                {
                    // Contents that are not samples are skipped.
                    var sample = content as Sample;
                    if (sample != null)
                    {
                        samples.Add(sample);
                    }
                }
            }

            return samples;
        }

        /// <summary>
        /// Smaller distance from the origin counts as closer to the top left; at equal distance the
        /// smaller Y wins.
        /// </summary>
        public static bool IsCloserToTopLeftThan(this Well well, Well other)
        {
            if (other == null || well == null)
            {
                throw new ArgumentNullException("well is null");
            }

            // Wells at the same spot count as closer, so the first of two equal wells is replaced
            // by the later one.
            if (well.GetCoordinate().X == other.GetCoordinate().X && well.GetCoordinate().Y == other.GetCoordinate().Y)
            {
                return true;
            }

            var otherDistance = GetDistanceToTopLeft(other);
            var wellDistance = GetDistanceToTopLeft(well);

            if (wellDistance < otherDistance)
            {
                return true;
            }

            if (wellDistance > otherDistance)
            {
                return false;
            }

            // Equal distance with different spots, e.g. (1,2) and (2,1), goes to the smaller Y:
            // (2,1).
            if (well.WellLocationY < other.WellLocationY)
            {
                // we are taking first Y
                return true; 
            }

            return false;
        }

        private static double GetDistanceToTopLeft(Well well)
        {
            // For (3,4) the distance is sqrt(9+16) = 5.
            double xSquared = well.WellLocationX * well.WellLocationX;
            double ySquared = well.WellLocationY * well.WellLocationY;
            return Math.Sqrt(xSquared + ySquared);
        }
    }
}
