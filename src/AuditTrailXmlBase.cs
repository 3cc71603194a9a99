/*
 * Builds an audit XML document in an in-memory UTF-8 stream through one XmlWriter. Each write is
 * checked against a stack of open element names, so every element must name its expected parent.
 * Callers build a subclass and call Open, which writes the root, Date, the subclass header and an
 * optional Message. They then add content through the protected writers or WriteNode, and finish
 * with Close or ForceClose. XmlBytes and XmlString return null from the end of Open until the
 * document is closed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
	public abstract class AuditTrailXmlBase
	{
		protected const string XmlUserElement = "User";
		protected const string XmlNameElement = "Name";
		protected const string XmlIdElement = "Id";
		protected const string XmlSidElement = "Sid";
		protected const string XmlDateElement = "Date";

		protected const string XmlIdAttribute = "id";
		protected const string XmlNameAttribute = "name";

		protected const string XmlMessageAttribute = "Message";

		private readonly XmlWriter _xmlWriter;
		private readonly MemoryStream _stream = new MemoryStream();
		/// <summary>
		/// Mirrors the writer's open elements by name, or by the reference name given to the
		/// three-argument StartElement, so parent checks need no query to the writer.
		/// </summary>
		private readonly Stack<string> _elementStack = new Stack<string>();

		/// <summary>
		/// Starts true so Close throws and WriteNode returns false until Open has finished the root
		/// and header.
		/// </summary>
		private bool _isClosed = true;

		protected AuditTrailXmlBase(string xmlDocumentName, DateTime utcTime, string message = "")
		{
			XmlDocumentName = xmlDocumentName;
			Date = utcTime;
			Message = message;
			_xmlWriter = CreateXmlWriter();
		}

		public string XmlDocumentName { get; private set; }

		public DateTime Date { get; private set; }

		public string Message { get; private set; }

		public byte[] XmlBytes
		{
			get
			{
				return !_isClosed ? null : CompressionMethods.CompressStream(_stream);
			}
		}

		public Stream XmlStream
		{
			get
			{
				return _stream;
			}
		}

		public string XmlString
		{
			get
			{
				var sb = new StringBuilder();

				if (!_isClosed)
				{
					return null;
				}

				_stream.Position = 0;

				var tempArray = new byte[4096];
				// A stateful Decoder carries bytes of a multi-byte character split across two
				// 4096-byte chunks into the next GetChars call. charArray is sized by
				// GetMaxCharCount, so a full chunk always fits.
				var decoder = Encoding.UTF8.GetDecoder();
				var charArray = new char[Encoding.UTF8.GetMaxCharCount(tempArray.Length)];

				int iBytesRead;

				while (0 != (iBytesRead = _stream.Read(tempArray, 0, tempArray.Length)))
				{
					int iCharsRead = decoder.GetChars(tempArray, 0, iBytesRead, charArray, 0);
					sb.Append(charArray, 0, iCharsRead);
				}

				return sb.ToString();
			}
		}

		protected string CurrentNodeName
		{
			get
			{
				return _elementStack.Peek();
			}
		}

		protected abstract void WriteHeaderElements();

		public static string FormatValueString<T>(T value)
		{
			if (value == null)
			{
				return "null";
			}

			// The value is cast to a nullable DateTime, so a DateTime goes through AuditTimeString
			// and anything else uses the invariant culture, e.g. 1.5 gives "1.5" under any current
			// culture.
			var dateTimeVal = value as DateTime?;
			return dateTimeVal == null
					? string.Format(CultureInfo.InvariantCulture, "{0}", value)
					: AuditTimeString(dateTimeVal.Value);
		}

		public static string AuditTimeString(DateTime utcDateTime)
		{
			return utcDateTime.ToLocalTime().GetISO8601Format();
		}

		public void Open()
		{
			// A null parent is accepted only while the stack is empty, so calling Open while the
			// root is open throws XmlSyntaxException.
			StartElement(null, XmlDocumentName);
			WriteElement(XmlDocumentName, XmlDateElement, AuditTimeString(Date));

			WriteHeaderElements();

			if (!string.IsNullOrEmpty(Message))
			{
				WriteElement(XmlDocumentName, XmlMessageAttribute, Message);
			}
			_isClosed = false;
		}

		public void Close()
		{
			ValidateWrite();
			// Ending the root below throws XmlSyntaxException unless every child element has
			// already been ended.
			_isClosed = true;

			EndElement(XmlDocumentName);

			// Closing flushes the buffered XML into _stream, and XmlWriterSettings.CloseOutput
			// defaults to false, so the stream stays readable for XmlBytes and XmlString.
			_xmlWriter.Close();
			_xmlWriter.Dispose();

			_stream.Position = 0;
		}

		public void ForceClose()
		{
			_isClosed = true;
			_xmlWriter.Close();
			_xmlWriter.Dispose();

			_stream.Position = 0;
		}

		protected void ValidateWrite()
		{
			if (_isClosed)
			{
				throw new InvalidOperationException("The XML document is now closed and records can't be added.");
			}
		}

		protected void StartElement(string parentName, string name)
		{
			if (string.IsNullOrEmpty(parentName) && _elementStack.Count > 0)
			{
				throw new XmlSyntaxException();
			}

			if (_elementStack.Count > 0 && CurrentNodeName != parentName)
			{
				throw new XmlSyntaxException("Invalid parent element for open element: " + parentName + " Expected: " + CurrentNodeName);
			}

			_elementStack.Push(name);

			_xmlWriter.WriteStartElement(name);
		}

		protected void StartElement(string parentName, string name, string internalStackReferenceName)
		{
			if (string.IsNullOrEmpty(parentName) && _elementStack.Count > 0)
			{
				throw new XmlSyntaxException();
			}

			if (_elementStack.Count > 0 && CurrentNodeName != parentName)
			{
				throw new XmlSyntaxException("Invalid parent element for open element: " + parentName + " Expected: " + CurrentNodeName);
			}

			// The stack records internalStackReferenceName instead of name, so later parent and
			// end-element arguments must use that reference name.
			_elementStack.Push(internalStackReferenceName);

			_xmlWriter.WriteStartElement(name);
		}

		protected void EndElement(string name)
		{
			var currElementName = _elementStack.Pop();

			if (currElementName != name)
			{
				throw new XmlSyntaxException("Invalid requested end element: " + name + " Expected: " + currElementName);
			}

			_xmlWriter.WriteEndElement();
		}

		protected void WriteElement(string parentName, string name, string value)
		{
			if (CurrentNodeName != parentName)
			{
				throw new XmlSyntaxException("Invalid parent element for new element: " + parentName + " Expected: " + CurrentNodeName);
			}

			_xmlWriter.WriteElementString(name, value);
		}

		protected void WriteElementValue(string elementName, string value)
		{
			if (CurrentNodeName != elementName)
			{
				throw new XmlSyntaxException("Invalid element for attribute: " + elementName + " Expected: " + CurrentNodeName);
			}

			_xmlWriter.WriteString(value);
		}

		protected void WriteElementAttribute(string elementName, string name, string value)
		{
			if (CurrentNodeName != elementName)
			{
				throw new XmlSyntaxException("Invalid element for attribute: " + elementName + " Expected: " + CurrentNodeName);
			}

			_xmlWriter.WriteAttributeString(name, value);
		}

		protected bool WriteNode(string xmlString)
		{
			if (string.IsNullOrWhiteSpace(xmlString))
			{
				throw new ArgumentNullException("xmlString");
			}

			using (var sr = new StringReader(xmlString))
			{
				// Discards the first character, so parsing starts at the second character of
				// xmlString.
				sr.Read();

				using (var reader = new XmlTextReader(sr))
				{
					// With no resolver, external entities and DTDs are not fetched. Dropping
					// whitespace lets the writer's indentation apply. MoveToContent skips any
					// declaration or comments, so the copy starts at the root element.
					reader.XmlResolver = null;
					reader.Normalization = true;
					reader.WhitespaceHandling = WhitespaceHandling.None;
					reader.MoveToContent();

					return WriteNode(reader);
				}
			}
		}

		protected bool WriteNode(XmlReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			try
			{
				// Inside the try, so a closed document returns false instead of throwing; reader
				// or writer errors are logged and also return false, possibly after part of the
				// node was written.
				ValidateWrite();
				_xmlWriter.WriteNode(reader, true);
				return true;
			}
			catch (Exception ex)
			{
				Console.WriteLine(@"Canceling AuditTrail xml write: " + ex.Message);
				return false;
			}
		}

		private XmlWriter CreateXmlWriter()
		{
			var settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.IndentChars = "    ";
			settings.NewLineOnAttributes = false;
			settings.Encoding = Encoding.UTF8;

			var writer = XmlWriter.Create(_stream, settings);
			// Writes the XML declaration at once; _stream already exists because field
			// initializers run before the constructor body.
			writer.WriteStartDocument();

			return writer;
		}
	}
}
