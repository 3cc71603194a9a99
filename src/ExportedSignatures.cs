/*
 * Holds the machine and user public keys and signatures of an export. It also has helpers that tag
 * a SID with the current UTC time and recover the SID later.
 */
using System;

namespace Brimerel.MIP.Platform.Domain {
    public class ExportedSignatures {
        public string MachineSid { get; set; }
        public string MachinePublicKey { get; set; }
        public byte[] MachineSignature { get; set; }
        public byte[] SignedMachineKey { get; set; }
        
        public Guid UserId { get; set; }
        public string UserSid { get; set; }
        public string UserPublicKey { get; set; }

        public byte[] UserSignature { get; set; }
        public byte[] SignedUserKey { get; set; }
        
        public static string ToImportedTimeSid(string sid) {
            // The result is the SID, a colon, then the UTC time formatted as yyyy.MM.dd:HH:mm:ss.
            return string.Format("{0}:{1}", sid, DateTime.UtcNow.ToString("yyyy.MM.dd:HH:mm:ss"));
        }

        public static string SidFromImportedTimeSid(string importedTimeSid) {
            // Takes the text before the first colon, so a SID that itself contains a colon is cut
            // short.
            return importedTimeSid.Split(':')[0];
        }
    }
} // namespace Brimerel.MIP.Platform.Domain
