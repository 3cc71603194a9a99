/*
 * Records one signature applied to a session: who signed, on whose behalf, and with which user and
 * machine keys. It is presented as an audit trail record of type Signatures and action Signed. The
 * audit members are computed and kept out of storage and serialization. Message comes from
 * Comment, and the target is the fixed text N/A. The data dump is linked from both sides with
 * SessionSignatureDataDump and returned through GetDataDumb.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain {
    public class SessionSignature : Entity, IHasAuditTrailDataDump, ISignaturesVerified, IAuditTrailRecord {
        #region Properties

        [NotMapped][XmlIgnore][IgnoreDataMember] public AuditTrailRecordType AuditType { get { return AuditTrailRecordType.Signatures; } }
        [NotMapped][XmlIgnore][IgnoreDataMember] public AuditTrailActionType ActionType { get { return AuditTrailActionType.Signed; } }
        [NotMapped][XmlIgnore][IgnoreDataMember] public string Message { get { return Comment; } }
        [NotMapped][XmlIgnore][IgnoreDataMember] public string TargetName { get { return "N/A"; } }
        [NotMapped][XmlIgnore][IgnoreDataMember] public bool LocalizeTargetName { get { return false; } }

        public SignatureType Type { get; set; }
        public Guid SessionId { get; set; }

        public Guid UserId { get; set; }
        public string UserSid { get; set; }
        public string UserDomainName { get; set; }
        public string SessionName { get; set; }

        public DateTime Date { get; set; }

        public string SigneePublicKey { get; set; }
        public string MachineSid { get; set; }
        public string MachinePublicKey { get; set; }

        public string BehalfOf { get; set; }
        public bool AfterRunSigned { get; set; }

        public string Comment { get; set; }

        public string PrintName { get; set; }

        public virtual SessionSignatureDataDump DataDump { get; set; }

        /// <summary>
        /// Verified can be set but is neither mapped nor XML serialized, so its value is not stored
        /// with the entity. Unlike the audit members, it lacks IgnoreDataMember.
        /// </summary>
        [NotMapped][XmlIgnore] public bool Verified { get; set; }

        #endregion Properties

        #region Methods

        #region IHasAuditTrailDataDump implementation

        public DataDumpBase GetDataDumb() {
            return DataDump;
        }

        #endregion IHasAuditTrailDataDump implementation

        #endregion Methods
    }
} // namespace Brimerel.MIP.Platform.Domain
