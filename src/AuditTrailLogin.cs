/*
 * Records one login attempt as an entity and presents it as an audit trail record. The type and
 * the action are both fixed to Login, the message comes from Comment, the target from
 * UserDomainName, and Verified mirrors Success. The derived members carry NotMapped, XmlIgnore and
 * IgnoreDataMember, so only the settable fields are stored and serialized.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain {
    public class AuditTrailLogin : Entity, IAuditTrailRecord {
        #region Properties

        [NotMapped][XmlIgnore][IgnoreDataMember] public AuditTrailRecordType AuditType { get { return AuditTrailRecordType.Login; } }
        [NotMapped][XmlIgnore][IgnoreDataMember] public AuditTrailActionType ActionType { get { return AuditTrailActionType.Login; } }
        [NotMapped][XmlIgnore][IgnoreDataMember] public string Message { get { return Comment; } }
        [NotMapped][XmlIgnore][IgnoreDataMember] public string TargetName { get { return UserDomainName; } }
        [NotMapped][XmlIgnore][IgnoreDataMember] public bool LocalizeTargetName { get { return false; } }

        public DateTime Date { get; set; }
        public string UserDomainName { get; set; }
        public string UserSid { get; set; }
        public Guid UserId { get; set; }
        public string Comment { get; set; }
        public bool Success { get; set; }

        [NotMapped][XmlIgnore][IgnoreDataMember] public bool Verified { get { return Success; } }
        #endregion Properties
    }
} // Brimerel.MIP.Platform.Domain
