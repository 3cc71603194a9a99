/*
 * Builds an audit record for a session change. It diffs the current and changed session, writes
 * the diff into an XML report, and packs the counts, per-type tallies and report bytes into an
 * AuditTrailSession. The constructor does all the work and leaves the result in AuditTrail. When
 * the diff finds nothing, a comment-only record from CreateCommentEntry is stored instead, and
 * when both sessions are null no record is made. Signing, when requested, runs last, after the
 * report bytes are attached.
 */
using System;
using Brimerel.MIP.Platform.Domain.Security;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Validate the differences between a current and a new session and, if any field is different,
    /// it logs the audit trail data.
    /// </summary>
    public class SessionTracker
    {
        public SessionTracker(User user, 
                              Session current, 
                              Session changed,
                              string userMessage,
                              bool addSignatures = false,
                              bool undeleted = false)
        {
            AuditTrail = null;

            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            // With nothing to compare, AuditTrail stays null and HasRecords reports false.
            if (current == null && changed == null)
            {
                return;
            }

            // Check the action type
            AuditTrailActionType action;
            AuditTrailXmlDocument.RecordGroup recordGroup;
            // The undeleted flag takes priority over the null checks, so a restore is logged as
            // Undeleted even when one side is null.
            if (undeleted)
            {
                action = AuditTrailActionType.Undeleted;
                recordGroup = AuditTrailXmlDocument.RecordGroup.Undeleted;
            }
            else if (current == null)
            {
                // A session that did not exist before is a new one.
                action = AuditTrailActionType.Created;
                recordGroup = AuditTrailXmlDocument.RecordGroup.Added;
            }
            else if (changed == null)
            {
                action = AuditTrailActionType.Deleted;
                recordGroup = AuditTrailXmlDocument.RecordGroup.Deleted;
            }
            else
            {
                action = AuditTrailActionType.Modified;
                recordGroup = AuditTrailXmlDocument.RecordGroup.Changed;
            }

            // Generate the diff content.
            IDiffProperty allProperty;
            // Deleted and undeleted sessions are diffed without extraction, so only the session
            // identity is audited. That diff is an entry when one side is null or the ids differ,
            // and null when the ids match. Created and modified sessions are extracted, and their
            // diff is null only when nothing was added, changed or deleted. The record group name,
            // such as "Changed", becomes the top-level property name.
            if (action == AuditTrailActionType.Deleted || action == AuditTrailActionType.Undeleted)
            {
                allProperty = DiffProperty.Create(recordGroup.ToString(), current, changed, false);
            }
            else
            {
                allProperty = DiffProperty.Create(recordGroup.ToString(), current, changed, true);
            }

            if(allProperty == null)
            {
                // A null diff still yields a comment-only record that carries the user message.
                // Its counts are zero, so HasRecords returns false.
                CreateEmpty(current ?? changed, user, userMessage, addSignatures);
                return;
            }

            // Create the XML report.
            var document = new AuditTrailXmlDocument(user, DateTime.UtcNow, userMessage);
            // The export must sit between Open and Close, and XmlBytes is read only after Close
            // further down.
            document.Open();
            allProperty.ExportContent(document);
            document.Close();

            // Put the parameters to the set.
            AuditTrail = new AuditTrailSession
            {
                Id = Guid.NewGuid(),
                Session = current ?? changed,
                UserDomainName = user.DomainName,
                UserSid = user.Sid,
                UserId = user.Id,
                UserMessage = userMessage,
                Date = DateTime.UtcNow,
                AddedFieldCount = allProperty.AddedCount,
                ChangedFieldCount = allProperty.ChangedCount,
                DeletedFieldCount = allProperty.DeletedCount,
                ActionType = action
            };

            // Fill the audited type counters.
            var addedCounters = new System.Collections.Generic.Dictionary<Type, int>();
            // Each kind gets a fresh dictionary that the diff tree fills. GetTypeCounters must run
            // after AuditTrail is assigned, because every row it builds points back to that
            // record.
            allProperty.GetAddedTypeCounts(addedCounters);
            AuditTrail.AddedTypes = GetTypeCounters<AuditTrailSessionAddedType>(addedCounters);
            var changedCounters = new System.Collections.Generic.Dictionary<Type, int>();
            allProperty.GetChangedTypeCounts(changedCounters);
            AuditTrail.ChangedTypes = GetTypeCounters<AuditTrailSessionChangedType>(changedCounters);
            var deletedCounters = new System.Collections.Generic.Dictionary<Type, int>();
            allProperty.GetDeletedTypeCounts(deletedCounters);
            AuditTrail.DeletedTypes = GetTypeCounters<AuditTrailSessionDeletedType>(deletedCounters);

            var file = document.XmlBytes;
            AuditTrail.DataDump = new AuditTrailSessionDataDump
            {
                Id = Guid.NewGuid(),
                AuditTrail = AuditTrail,
                CompressedXml = file
            };

            if (addSignatures)
            {
                // AddSignatures receives the data dump, so it runs only after CompressedXml holds
                // the report bytes.
                CryptoProvider.AddSignatures(AuditTrail.DataDump, user);
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether any change triggers an audit trail or not.
        /// </summary>
        public bool HasRecords
        {
            get
            {
                if (AuditTrail == null)
                {
                    return false;
                }

                // True only when the diff recorded at least one added, changed or deleted item;
                // comment-only records give false.
                return AuditTrail.AddedFieldCount > 0
                       || AuditTrail.ChangedFieldCount > 0
                       || AuditTrail.DeletedFieldCount > 0;
            }
        }



        /// <summary>
        /// Gets the audit trail data.
        /// </summary>
        public AuditTrailSession AuditTrail
        {
            get;
            private set;
        }



        /// <summary>
        /// Creates a Session Comment, based on the given signatures
        /// </summary>
        public static AuditTrailSession CreateCommentEntry(Session session, User user, string userMessage, bool addSignatures, AuditTrailActionType? actionType = null)
        {
            // Create the XML report.
            var document = new AuditTrailXmlDocument(user, DateTime.UtcNow, userMessage);
            // Opening and closing with nothing in between produces a report with no property
            // content.
            document.Open();
            document.Close();

            var type = AuditTrailActionType.CommentOnly;
            // The action defaults to CommentOnly, and callers may pass another action to log it
            // without diff content.
            if (actionType.HasValue)
            {
                type = actionType.Value;
            }

            // Counts are zero and the type lists are empty rather than null, matching a diffed
            // record that has no tallies.
            var auditTrail = new AuditTrailSession
            {
                Id = Guid.NewGuid(),
                Session = session,
                UserDomainName = user.DomainName,
                UserSid = user.Sid,
                UserId = user.Id,
                UserMessage = userMessage,
                Date = DateTime.UtcNow,
                AddedFieldCount = 0,
                ChangedFieldCount = 0,
                DeletedFieldCount = 0,
                AddedTypes = new System.Collections.Generic.List<AuditTrailSessionAddedType>(),
                ChangedTypes = new System.Collections.Generic.List<AuditTrailSessionChangedType>(),
                DeletedTypes = new System.Collections.Generic.List<AuditTrailSessionDeletedType>(),
                ActionType = type
            };

            var file = document.XmlBytes;
            auditTrail.DataDump = new AuditTrailSessionDataDump()
            {
                Id = Guid.NewGuid(),
                AuditTrail = auditTrail,
                CompressedXml = file
            };

            if (addSignatures)
            {
                CryptoProvider.AddSignatures(auditTrail.DataDump, user);
            }

            return auditTrail;
        }

        /// <summary>
        /// Creates a Session Comment
        /// </summary>
        private void CreateEmpty(Session session, User user, string userMessage, bool addSignatures)
        {
            AuditTrail = CreateCommentEntry(session, user, userMessage, addSignatures, AuditTrailActionType.CommentOnly);
        }


        /// <summary>
        /// Domain TypeConter: Session audited type counter to set property values.
        /// </summary>
        /// <typeparam name="T">The type to fill its collection.</typeparam>
        /// <param name="source">The counter source data.</param>
        /// <returns>The counted element for the AuditTrail.</returns>
        private System.Collections.Generic.List<T> GetTypeCounters<T>(System.Collections.Generic.Dictionary<Type, int> source)
        where T : AuditTrailSessionTypeFieldCount, new()
        {
            var list = new System.Collections.Generic.List<T>();
            // A null source yields an empty list; otherwise there is one row per dictionary entry.
            // For example, a source mapping typeof(Session) to 3 gives one row with TypeName
            // "Session" and FieldCount 3.
            if (source != null)
            {
                foreach (var item in source)
                {
                    // Only the simple type name is stored, so types with the same name in
                    // different namespaces produce separate rows under one TypeName.
                    list.Add(new T() { AuditTrail = AuditTrail, TypeName = item.Key.Name, FieldCount = item.Value });
                }
            }
            return list;
        }
    }
}
