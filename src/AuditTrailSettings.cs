/*
 * Audit record for an action on a settings entity, storing the action type, the target's type and
 * name, user, date, comment and a linked data dump. SetTarget fills TargetType and TargetName from
 * an entity, Message forwards to Comment, and AuditType is fixed to Settings.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    public class AuditTrailSettings : Entity, IHasAuditTrailDataDump, ISignaturesVerified, IAuditTrailRecord
    {
        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public AuditTrailRecordType AuditType
        {
            get { return AuditTrailRecordType.Settings; }
        }

        public AuditTrailActionType ActionType { get; set; }

        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public string Message
        {
            get { return Comment; }
        }

        public string TargetName { get; set; }

        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public bool LocalizeTargetName
        {
            // Always false, unlike AuditTrailApplicationSetting.
            get { return false; }
        }

        public Guid UserId { get; set; }

        public DateTime Date { get; set; }

        public string TargetType { get; set; }

        public string Comment { get; set; }

        public virtual AuditTrailSettingsDataDump DataDump { get; set; }
        
        public string UserDomainName { get; set; }

        public string UserSid { get; set; }

        [XmlIgnore]
        [NotMapped]
        public bool Verified { get; set; }

        public DataDumpBase GetDataDumb()
        {
            return DataDump;
        }

        public void SetTarget<T>(T target) where T : Entity, IExtendedEntity<T>
        {
            // A null target throws ArgumentNullException before either field is touched.
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // Uses the type argument T, not the runtime type of target; for Curve this gives
            // "Brimerel.MIP.Platform.Domain.Curve", and TargetName copies the entity's Name.
            TargetType = typeof(T).ToString();
            TargetName = target.Name;
        }
    }
}
