/*
 * Defines the audit record kept for a session and its child entities. AuditTrailSession records
 * who acted, when, with which action, and how many items were added, changed or deleted. Per-type
 * tallies hang off the record as three lists of subclasses that share one base. The report bytes
 * live in a separate data dump entity that links back to the record. Members marked NotMapped,
 * XmlIgnore and IgnoreDataMember are computed or transient, so they are left out of database
 * mapping and out of XML and data contract serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Define a AuditTrail session.
    /// </summary>
    public class AuditTrailSession : Entity, IAuditTrailRecord, IHasAuditTrailDataDump, ISignaturesVerified
    {
        /// <summary>
        /// This value is the same for every instance and identifies the record kind to code that
        /// works through IAuditTrailRecord.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public AuditTrailRecordType AuditType
        {
            get { return AuditTrailRecordType.Session; }
        }

        public AuditTrailActionType ActionType
        {
            get;
            set;
        }
        
        public DateTime Date
        {
            get;
            set;
        }

        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public string Message
        {
            get { return UserMessage; }
        }

        /// <summary>
        /// Reads the name through the Session navigation property, so Session must be loaded or set
        /// before this is used.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public string TargetName
        {
            get { return Session.Name; }
        }

        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public bool LocalizeTargetName
        {
            get { return false; }
        }

        public Guid SessionId
        {
            get;
            set;
        }

        public virtual Session Session
        {
            get;
            set;
        }
        
        public Guid UserId
        {
            get;
            set;
        }
        
        public string UserDomainName
        {
            get;
            set;
        }
        
        public string UserFullName
        {
            get;
            set;
        }
        
        public string UserSid
        {
            get;
            set;
        }
        
        public string UserMessage
        {
            get;
            set;
        }
        
        /// <summary>
        /// SessionTracker fills these three totals from the diff's AddedCount, ChangedCount and
        /// DeletedCount. Its HasRecords treats all three being zero as no change.
        /// </summary>
        public int AddedFieldCount
        {
            get;
            set;
        }
        
        public int ChangedFieldCount
        {
            get;
            set;
        }
        
        public int DeletedFieldCount
        {
            get;
            set;
        }

        /// <summary>
        /// Each list holds one row per audited type name with its count. The three kinds share one
        /// base class and are told apart only by their class.
        /// </summary>
        public virtual List<AuditTrailSessionAddedType> AddedTypes
        {
            get;
            set;
        }
        
        public virtual List<AuditTrailSessionChangedType> ChangedTypes
        {
            get;
            set;
        }
        
        public virtual List<AuditTrailSessionDeletedType> DeletedTypes
        {
            get;
            set;
        }

        public virtual AuditTrailSessionDataDump DataDump
        {
            get;
            set;
        }

        /// <summary>
        /// This value states that signatures where checked and are OK.
        /// Do not store in Database.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        [IgnoreDataMember]
        public bool Verified { get; set; }

        /// <summary>
        /// Return the data dump elements
        /// </summary>
        public DataDumpBase GetDataDumb()
        {
            // Hands back this record's own dump typed as DataDumpBase; the result is null when no
            // dump has been set.
            return DataDump;
        }
    }



    /// <summary>
    /// Common shape of a per-type tally row: the owning session record, the simple name of the
    /// entity type and the count recorded for it.
    /// </summary>
    public abstract class AuditTrailSessionTypeFieldCount : Entity
    {
        public Guid AuditTrailSessionId
        {
            get;
            set;
        }

        public virtual AuditTrailSession AuditTrail
        {
            get;
            set;
        }
        
        public string TypeName
        {
            get;
            set;
        }

        public int FieldCount
        {
            get;
            set;
        }
    }

    public class AuditTrailSessionAddedType : AuditTrailSessionTypeFieldCount
    { }

    public class AuditTrailSessionChangedType: AuditTrailSessionTypeFieldCount
    { }

    public class AuditTrailSessionDeletedType : AuditTrailSessionTypeFieldCount
    { }



    /// <summary>
    /// Holds the report bytes for one session record and links back to that record through
    /// AuditTrailSessionId and AuditTrail.
    /// </summary>
    public class AuditTrailSessionDataDump : DataDumpBase
    {
        public Guid AuditTrailSessionId { get; set; }
        public virtual AuditTrailSession AuditTrail { get; set; }
    }
}
