/*
 * Carries the top-level content of an export file: a major and minor file version, the users and
 * the signatures.
 */
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain {
    public class ExportFileInfo {
        public int FileVersionMajor { get; set; }
        public int FileVersionMinor { get; set; }
        public List<User> Users { get; set; }
        public ExportedSignatures Signatures { get; set; }
    }
} // namespace Brimerel.MIP.Platform.Domain
