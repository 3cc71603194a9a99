/*
 * Builds an audit document rooted at AuditTrailsXmlDocument for a requesting user, whose name and
 * Sid form the RequestBy header when Open runs. After Open, each AddAuditTrailElement call appends
 * one Login, Settings or ApplicationSetting child of the root. Settings records also copy their
 * data dump's XML in through WriteNode. Every add names the root as parent, so no child element
 * may be left open between calls.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
	public class CollectionXmlDocument : AuditTrailXmlBase
	{
		private const string XmlAuditTrailRequestByElement = "RequestBy";
		private const string XmlAuditTrailLoginElement = "Login";

		private const string XmlAuditTrailSettingsElement = "Settings";

		private const string XmlAuditTrailApplicationSettingElement = "ApplicationSetting";
		
		private const string XmlAuditTrailSuccessElement = "Success";
		private const string XmlAuditTrailDomainNameElement = "DomainName";

		private const string XmlAuditTrailSignatureTypeElement = "Type";
		private const string XmlAuditTrailVerifiedElement = "Verified";
		private const string XmlAuditTrailCommentElement = "Comment";
		private const string XmlAuditTrailPrintNameElement = "PrintName";

		public CollectionXmlDocument(User user, DateTime utcTime) :
			base("AuditTrailsXmlDocument", utcTime)
		{
			// The header later reads User.DisplayName and User.Sid, so a null user is rejected
			// here rather than at Open.
			if (user == null)
			{
				throw new ArgumentNullException();
			}

			User = user;
		}

		public User User { get; private set; }

		public void AddAuditTrailElement(AuditTrailLogin auditTrailLogin)
		{
			if (auditTrailLogin == null)
			{
				throw new ArgumentNullException("auditTrailLogin");
			}

			StartElement(XmlDocumentName, XmlAuditTrailLoginElement);
			WriteElement(XmlAuditTrailLoginElement, XmlDateElement, AuditTimeString(auditTrailLogin.Date));

			// With a blank domain name, User is written as the text "null" instead of Name and Sid
			// children.
			if (!string.IsNullOrWhiteSpace(auditTrailLogin.UserDomainName))
			{
				StartElement(XmlAuditTrailLoginElement, XmlUserElement);
				WriteElement(XmlUserElement, XmlNameElement, auditTrailLogin.UserDomainName);
				WriteElement(XmlUserElement, XmlSidElement, auditTrailLogin.UserSid);
				EndElement(XmlUserElement);
			}
			else
			{
				WriteElement(XmlAuditTrailLoginElement, XmlUserElement, "null");
			}

			// Written in both branches, so it repeats the Name value when one is present.
			WriteElement(XmlAuditTrailLoginElement, XmlAuditTrailDomainNameElement, auditTrailLogin.UserDomainName);
			// bool.ToString gives "True" or "False".
			WriteElement(XmlAuditTrailLoginElement, XmlAuditTrailSuccessElement, auditTrailLogin.Success.ToString());
			EndElement(XmlAuditTrailLoginElement);
		}

		public void AddAuditTrailElement(AuditTrailSettings settings)
		{
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			if (settings.DataDump == null)
			{
				throw new ArgumentException("settings.DataDump");
			}

			AddAuditTrailRecord(settings, settings.DataDump, XmlAuditTrailSettingsElement);
		}

		public void AddAuditTrailElement(AuditTrailApplicationSetting settings)
		{
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			if (settings.DataDump == null)
			{
				throw new ArgumentException("settings.DataDump");
			}

			AddAuditTrailRecord(settings, settings.DataDump, XmlAuditTrailApplicationSettingElement);
		}

		protected override void WriteHeaderElements()
		{
			StartElement(XmlDocumentName, XmlAuditTrailRequestByElement);
			WriteElement(XmlAuditTrailRequestByElement, XmlNameElement, User.DisplayName);
			WriteElement(XmlAuditTrailRequestByElement, XmlSidElement, User.Sid);
			EndElement(XmlAuditTrailRequestByElement);
		}

		/// <summary>
		/// Shared by both settings overloads; writes Date and a User block, then the dump's XML, as
		/// children of xmlElement.
		/// </summary>
		private bool AddAuditTrailRecord(IAuditTrailRecord record, DataDumpBase dataDump, string xmlElement)
		{
			StartElement(XmlDocumentName, xmlElement);
			WriteElement(xmlElement, XmlDateElement, AuditTimeString(record.Date));

			// User
			StartElement(xmlElement, XmlUserElement);
			WriteElement(XmlUserElement, XmlNameElement, record.UserDomainName);
			WriteElement(XmlUserElement, XmlSidElement, record.UserSid);
			EndElement(XmlUserElement);

			// On a failed WriteNode this returns false before EndElement, leaving xmlElement open
			// on the stack.
			if (!WriteNode(dataDump.GetXmlString()))
			{
				return false;
			}

			EndElement(xmlElement);
			return true;
		}
	}
}
