/*
 * A StringWriter that reports a caller-chosen encoding instead of the default UTF-16, so an
 * XmlWriter writing into it declares that encoding.
 */
using System.IO;
using System.Text;

namespace Brimerel.MIP.Platform.Domain
{
    public sealed class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding encoding;

        public StringWriterWithEncoding(StringBuilder builder, Encoding encoding)
            : base(builder)
        {
            // Only the reported encoding changes; the text itself still goes into the
            // StringBuilder as .NET characters.
            this.encoding = encoding;
        }

        public override Encoding Encoding
        {
            get { return encoding; }
        }
    }
}
