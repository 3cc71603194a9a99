using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Defines the business rules for the result-related operations
    /// </summary>
    public interface IResultRules : IRules
    {
        /// <summary>
        /// Classification default default color property
        /// </summary>
        Int32[] ClassificationDefaultColors { get; }

        /// <summary>
        /// Gets (and regenerates the static cache) point count & distance
        /// </summary>
        /// <param name="plateId">PlaetId</param>
        /// <param name="stepId">StepId</param>
        /// <param name="wellDiameterPointCount">wellDiameterPointCount</param>
        /// <param name="pointDistance">pointDistance</param>
        /// <returns></returns>
        Boolean GetPointCountAndDistance(Guid plateId, Guid stepId, out UInt32 wellDiameterPointCount, out UInt32 pointDistance);

        /// <summary>
        /// Ges well grid point from given point data <paramref name="wellDiameterPointCount"/> & <paramref name="pointDistance"/> grid xy location
        /// </summary>
        /// <param name="wellDiameterPointCount"></param>
        /// <param name="pointDistance"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="wpX"></param>
        /// <param name="wpY"></param>
        /// <returns></returns>
        Boolean GetWellGridPoint(UInt32 wellDiameterPointCount, UInt32 pointDistance, int x, int y, out UInt32 wpX, out UInt32 wpY);

    }
}
