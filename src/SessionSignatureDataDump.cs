/*
 * Data dump for one session signature, linked to it both by its Id and by a navigation property.
 */
using System;

namespace Brimerel.MIP.Platform.Domain {
    public class SessionSignatureDataDump : DataDumpBase {
        
        public Guid SessionSignatureId { get; set; }

        public virtual SessionSignature SignedSession { get; set; }
    }
} // namespace Brimerel.MIP.Platform.Domain
