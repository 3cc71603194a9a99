/*
 * Pairs a list of audit trail records with a Success flag.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System.Collections.Generic;

    public class AuditTrailRecordModel
    {
        public IList<IAuditTrailRecord> Records { get; set; }

        public bool Success { get; set; }
    }
}
