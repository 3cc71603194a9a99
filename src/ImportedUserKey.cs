/*
 * Records a user's imported public key with the signed user and machine keys, the machine it came
 * from, and who imported it and when. The nested comparer treats two records as equal when both
 * MachineSid and UserSid match.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain {
    public class ImportedUserKey {
        public Guid UserId { get; set; }
        public User User { get; set; }

        public string MachineSid { get; set; }
        public ImportedMachineKey Machine { get; set; }
        public string UserSid { get; set; }
        public string PublicKey { get; set; }
        public byte[] SignedUserKey { get; set; }
        public byte[] SignedMachineKey { get; set; }
        public Guid ImportedById { get; set; }
        public User ImportedBy { get; set; }
        public DateTime Date { get; set; }

        public class UserKeyComparer : IEqualityComparer<ImportedUserKey> {
            /// <summary>
            /// Equality and the hash both compare MachineSid and UserSid; both SIDs must be
            /// non-null or these throw.
            /// </summary>
            public bool Equals(ImportedUserKey x, ImportedUserKey y) {
                return x.MachineSid.Equals(y.MachineSid) && x.UserSid.Equals(y.UserSid);
            }

            public int GetHashCode(ImportedUserKey obj) {
                // Because the two hashes are added, swapped SID values give the same hash, and
                // Equals still tells those records apart.
                return obj.MachineSid.GetHashCode() + obj.UserSid.GetHashCode();
            }
        }
    }
} // namespace Brimerel.MIP.Platform.Domain
