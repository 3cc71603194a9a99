/*
 * Data dump row tied back to its AuditTrailApplicationSetting by id and navigation property.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System;

    public class AuditTrailApplicationSettingsDataDump : DataDumpBase
    {
        public Guid AuditTrailApplicationSettingsId { get; set; }
        
        public virtual AuditTrailApplicationSetting AuditTrail { get; set; }
    }
}
