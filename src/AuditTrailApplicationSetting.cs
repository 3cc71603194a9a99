/*
 * Audit record for one changed application setting: who changed it and when, the property name,
 * old and new values as strings, a comment and a linked data dump. AuditType and ActionType are
 * fixed to Settings and Modified, while Message and TargetName forward to Comment and
 * PropertyName. These computed members are excluded from database mapping, XML and data-contract
 * serialization.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    public class AuditTrailApplicationSetting : Entity, IAuditTrailRecord, IHasAuditTrailDataDump, ISignaturesVerified
    {
        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public AuditTrailRecordType AuditType
        {
            get { return AuditTrailRecordType.Settings; }
        }

        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public AuditTrailActionType ActionType
        {
            get { return AuditTrailActionType.Modified; }
        }

        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public string Message
        {
            get { return Comment; }
        }

        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public string TargetName
        {
            get { return PropertyName; }
        }

        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public bool LocalizeTargetName
        {
            // Always true here, so the target name, a setting property name, is flagged for
            // localization; AuditTrailSettings returns false.
            get { return true; }
        }

        public DateTime Date { get; set; }

        public Guid UserId { get; set; }

        public string UserDomainName { get; set; }

        public string UserSid { get; set; }

        public string PropertyName { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }

        public string Comment { get; set; }

        public virtual AuditTrailApplicationSettingsDataDump DataDump { get; set; }

        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public bool Verified { get; set; }

        /// <summary>
        /// Returns the linked dump as its base type, or null when none is attached.
        /// </summary>
        public DataDumpBase GetDataDumb()
        {
            return DataDump;
        }
    }
}
