// Stand-in for ComponentOne's C1.C1Zip library, which no package registry serves. It keeps only
// what the domain library calls, working on a real .zip file through System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace C1.C1Zip
{
    /// <summary>
    /// A .zip file on disk. Every change to its entries is written to the file at once.
    /// </summary>
    public class C1ZipFile
    {
        /// <summary>
        /// Opens the zip file, or creates an empty one when create is true or the file is missing.
        /// </summary>
        public C1ZipFile(string fileName, bool create = false)
        {
            FileName = fileName;
            if (create || !File.Exists(fileName))
            {
                using (ZipFile.Open(fileName, ZipArchiveMode.Create))
                {
                }
            }
            Entries = new C1ZipEntryCollection(this);
        }

        public string FileName { get; private set; }

        public C1ZipEntryCollection Entries { get; private set; }

        internal ZipArchive Open(ZipArchiveMode mode)
        {
            return ZipFile.Open(FileName, mode);
        }
    }
}
