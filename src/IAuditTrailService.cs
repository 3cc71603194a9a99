using System;
using System.Collections.Generic;
using Brimerel.MIP.Common.Modularity;
using Brimerel.MIP.Platform.Domain.Models;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Audit trail record interface
    /// </summary>
    public interface IAuditTrailRecord
    {
        /// <summary>
        /// Only the user fields are settable, so they can be filled in after the record is created.
        /// </summary>
        Guid Id { get; }
        DateTime Date { get; }
        string Message { get; }
        AuditTrailRecordType AuditType { get; }
        AuditTrailActionType ActionType { get; }
        string TargetName { get; }
        bool LocalizeTargetName { get; }
        bool Verified { get; }
        string UserDomainName { get; set; }
        string UserSid { get; set; }
        Guid UserId { get; set; }
    }

    /// <summary>
    /// Interface for the audit trail service.
    /// </summary>
    public interface IAuditTrailService : IApplicationService, IDisposable
    {
        /// <summary>
        /// Gets login audit records from the file based on the supplied filters
        /// </summary>
        /// <param name="userId">User to filter on</param>
        /// <param name="recordTypes">RecordType to filter on</param>
        /// <param name="afterDate">Filter for date, if specificed get records after this date</param>
        /// <param name="beforeDate">Filter for date, if specified get records before this data</param>
        /// <returns>AuditTrailRecordModel record which matches the supplied filters</returns>
        AuditTrailRecordModel GetAuditTrailRecords(Guid? userId, IList<AuditTrailRecordType> recordTypes, DateTime? afterDate, DateTime? beforeDate);

        /// <summary>
        /// Add an audit trail lof in case of windows login.
        /// </summary>
        void AddLoginAudit(AuditTrailLogin auditTrailLogin);

        /// <summary>
        /// Gets and xml containing all the audit trail records which are supplied and verified to be correct
        /// </summary>
        /// <param name="records">Contains records key as a guid and AuditTrailRecordType as value</param>
        /// <returns></returns>
        XmlRecordModel GetXmlStringFromAuditTrailRecords(IDictionary<Guid, AuditTrailRecordType> records);
    }
}
