/*
 * Audit document for one Session, rooted at SessionHistoryXmlDocument, with a header holding the
 * session's Id and Name. Each added data dump is copied in as XML directly under the root.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
	public class SessionHistoryXmlDocument : AuditTrailXmlBase
	{
		private const string XmlAuditTrailSessionElement = "Session";

		public SessionHistoryXmlDocument(Session session, DateTime utcTime) :
			base("SessionHistoryXmlDocument", utcTime)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			Session = session;
		}

		public Session Session { get; private set; }

		public void AddAuditTrailElement(AuditTrailSessionDataDump auditTrailDataDump)
		{
			if (auditTrailDataDump == null)
			{
				throw new ArgumentNullException("auditTrailDataDump");
			}

			// The bool from WriteNode is dropped, so a failed copy reaches the caller only as a
			// console message.
			WriteNode(auditTrailDataDump.GetXmlString());
		}

		protected override void WriteHeaderElements()
		{
			StartElement(XmlDocumentName, XmlAuditTrailSessionElement);
			WriteElement(XmlAuditTrailSessionElement, XmlIdElement, Session.Id.ToString());
			WriteElement(XmlAuditTrailSessionElement, XmlNameElement, Session.Name);
			EndElement(XmlAuditTrailSessionElement);
		}
	}
}
