/*
 * Data dump row tied back to its AuditTrailSettings record by id and navigation property.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System;

    public class AuditTrailSettingsDataDump : DataDumpBase
    {
        public Guid AuditTrailSettingsId { get; set; }

        public virtual AuditTrailSettings AuditTrail { get; set; }
    }
}
