using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface for Sessions export. Output format will most likely be XML with data as CSV.
    /// </summary>
    public interface IExportProvider
    {
        /// <summary>
        /// Gets the sessions as byte array.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <param name="sessions">The sessions.</param>
        /// <param name="auditTrailSessions">The audit trail sessions.</param>
        /// <param name="sessionSignatures">The session signatures.</param>
        /// <param name="platformSessionService">The Platform session service.</param>
        /// <returns>Sessions ready as byte array.</returns>
        byte[] GetSessionsAsByteArray(IDomainTypeCatalog catalog, List<Session> sessions, IList<AuditTrailSession> auditTrailSessions, IList<SessionSignature> sessionSignatures, ISessionService platformSessionService);
        
        /// <summary>
        /// Gets the export data from XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>Export data.</returns>
        ExportData GetExportData(string xml);
    }
}
