namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface for Data dump within AuditTrail
    /// </summary>
    public interface IHasAuditTrailDataDump : ISignaturesVerified
    {
        /// <summary>
        /// Gets the data dump
        /// </summary>
        /// <returns>Data dump</returns>
        DataDumpBase GetDataDumb();
    }
}
