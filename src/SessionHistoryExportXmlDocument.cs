/*
 * Audit document rooted at SessionHistory; its header, written by Open, is a Session element
 * holding the session Guid as Id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Brimerel.MIP.Platform.Domain
{
	public class SessionHistoryExportXmlDocument : AuditTrailXmlBase
	{
		private const string XmlSessionHistoryElement = "SessionHistory";
		private const string XmlSessionElement = "Session";
		private const string XmlAuditTrailElement = "AuditTrail";

		public SessionHistoryExportXmlDocument(Guid sessionId, DateTime utcTime) :
			base("SessionHistory", utcTime)
		{
			SessionId = sessionId;
		}

		public Guid SessionId { get; private set; }

		protected override void WriteHeaderElements()
		{
			StartElement(XmlDocumentName, XmlSessionElement);
			WriteElement(XmlSessionElement, XmlIdElement, SessionId.ToString());
			EndElement(XmlSessionElement);
		}

		/// <summary>
		/// Requires the top open element to be AuditTrail. Each entry becomes a child named by its
		/// TypeName holding FieldCount as invariant-culture text, so each TypeName must be a valid
		/// XML name.
		/// </summary>
		private void WriteTypeFieldCounts(string elementName, IEnumerable<AuditTrailSessionTypeFieldCount> typeList)
		{
			StartElement(XmlAuditTrailElement, elementName);
			foreach (var item in typeList)
			{
				WriteElement(elementName, item.TypeName, item.FieldCount.ToString(CultureInfo.InvariantCulture));
			}
			EndElement(elementName);
		}
	}
}
