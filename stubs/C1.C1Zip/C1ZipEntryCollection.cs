// Stand-in for ComponentOne's C1.C1Zip library, which no package registry serves: the entries of
// a C1ZipFile, read from and written to the .zip file itself.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace C1.C1Zip
{
    public class C1ZipEntryCollection
    {
        private readonly C1ZipFile _zipFile;

        internal C1ZipEntryCollection(C1ZipFile zipFile)
        {
            _zipFile = zipFile;
        }

        /// <summary>
        /// The first entry that matches, or null.
        /// </summary>
        public C1ZipEntry Find(Predicate<C1ZipEntry> match)
        {
            using (var archive = _zipFile.Open(ZipArchiveMode.Read))
            {
                return archive.Entries.Select(e => new C1ZipEntry(_zipFile, e.FullName)).FirstOrDefault(e => match(e));
            }
        }

        /// <summary>
        /// Removes the entries with these names (ignoring case); names that are not there are skipped.
        /// </summary>
        public void Remove(string[] entryNames)
        {
            using (var archive = _zipFile.Open(ZipArchiveMode.Update))
            {
                var doomed = archive.Entries.Where(e => entryNames.Contains(e.FullName, StringComparer.OrdinalIgnoreCase)).ToList();
                foreach (var entry in doomed)
                {
                    entry.Delete();
                }
            }
        }

        /// <summary>
        /// Adds an entry holding the rest of the stream, from its current position.
        /// </summary>
        public void Add(Stream stream, string entryName)
        {
            using (var archive = _zipFile.Open(ZipArchiveMode.Update))
            using (var entryStream = archive.CreateEntry(entryName).Open())
            {
                stream.CopyTo(entryStream);
            }
        }
    }
}
