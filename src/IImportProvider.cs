using System.Collections.Generic;
using System.IO;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The public interface of a session XML importer based on XPath navigations.
    /// </summary>
    public interface IImportProvider
    {
        /// <summary>
        /// Gets the imported sessions for backup file.
        /// </summary>
        /// <param name="items">Collection of Import Itemss.</param>
        /// <param name="xmlStream">The stream from file.</param>
        /// <param name="catalog">The catalog.</param>
        /// <returns>The sessions root.</returns>
        ISessionsRoot GetImportedSessions(List<ImportItem> items, Stream xmlStream, IDomainTypeCatalog catalog);

        /// <summary>
        /// Gets the imported sessions for N Session files
        /// </summary>
        /// <param name="items">Collection of Import Itemss.</param>
        /// <param name="extractedFilesPath">The path of extracted files from C1 zip file.</param>
        /// <param name="catalog">The catalog.</param>
        /// <returns>The sessions root.</returns>
        ISessionsRoot GetImportedSessionsNew(List<ImportItem> items, string extractedFilesPath, IDomainTypeCatalog catalog);

        /// <summary>
        /// Gets the importable sessions.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>The session header data collection.</returns>
        IEnumerable<ImportItem> GetImportItems(Stream stream);
    }
}
