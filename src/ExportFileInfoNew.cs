/*
 * Extends the export file with import items and a hash. The hash is serialized as a CDATA element
 * named Hash, while the plain HashString is skipped by XmlSerializer.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain {
    public class ExportFileInfoNew : ExportFileInfo {

        [XmlIgnore]
        public string HashString { get; set; }

        [XmlElement("Hash")]
        public XmlCDataSection Hash {
            get {
                // A new CDATA section is built from HashString on every read.
                return new XmlDocument().CreateCDataSection(HashString);
            }
            set {
                // Assigning null throws here, because value.Value is read.
                HashString = value.Value;
            }
        }

        public List<ImportItem> ImportItems { get; set; }
    }
} // namespace Brimerel.MIP.Platform.Domain
