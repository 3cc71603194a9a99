// Stand-in for ComponentOne's C1.C1Zip library, which no package registry serves: one entry of
// a C1ZipFile, whose content is read from the .zip file when asked for.
using System.IO;
using System.IO.Compression;

namespace C1.C1Zip
{
    public class C1ZipEntry
    {
        private readonly C1ZipFile _zipFile;

        internal C1ZipEntry(C1ZipFile zipFile, string fileName)
        {
            _zipFile = zipFile;
            FileName = fileName;
        }

        public string FileName { get; private set; }

        /// <summary>
        /// The CRC-32 of the entry's uncompressed content.
        /// </summary>
        public uint CRC32
        {
            get
            {
                using (var stream = (MemoryStream)OpenReader())
                {
                    return System.IO.Hashing.Crc32.HashToUInt32(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// A stream over the entry's uncompressed content.
        /// </summary>
        public Stream OpenReader()
        {
            var content = new MemoryStream();
            using (var archive = _zipFile.Open(ZipArchiveMode.Read))
            using (var entryStream = archive.GetEntry(FileName).Open())
            {
                entryStream.CopyTo(content);
            }
            content.Position = 0;
            return content;
        }
    }
}
