/*
 * Stores an imported machine's SID and public key as an entity, together with who imported it and
 * when.
 */
using System;

namespace Brimerel.MIP.Platform.Domain {
    public class ImportedMachineKey : Entity {
        
        public string Sid { get; set; }
        public string PublicKey { get; set; }

        public Guid ImportedById { get; set; }
        public User ImportedBy { get; set; }
        public DateTime Date { get; set; }
    }
} // namespace Brimerel.MIP.Platform.Domain
