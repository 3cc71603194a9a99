/*
 * Asynchronous contract over recent sessions, cloud search strings, plate templates and session
 * import. Most Task methods have an event of the same name carrying the same result type wrapped
 * in GenericEvent, and ImportSessions pairs with XmlImportedEvent; the two Set methods have no
 * event. Unlike ISessionBrowserService, no method here takes a user SID.
 */
using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Domain.FileSerialization;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
	public interface ISessionBrowserFacade : IFacade, IDisposable
	{
		event EventHandler<Guid> RecentListUpdated;

		event EventHandler<GenericEvent<IEnumerable<RecentSessionPersistClass>>> GetRecentSessionsEvent;

		event EventHandler<GenericEvent<IEnumerable<string>>> GetCloudSearchStringsEvent;

		event EventHandler<GenericEvent<bool>> GetIsPredefinedCloudSearchStringsSetEvent;

		event EventHandler<GenericEvent<RecentSessionPersistClass>> UpdateIsPinnedEvent;

		event EventHandler<GenericEvent<IEnumerable<PlateTemplate>>> GetPlateTemplatesEvent;

		event EventHandler<GenericEvent<IEnumerable<ImportItem>>> GetImportItemsEvent;

		event EventHandler<GenericEvent<IEnumerable<Session>>> XmlImportedEvent;

		Task<IEnumerable<RecentSessionPersistClass>> GetRecentSessions();

		Task<IEnumerable<string>> GetCloudSearchStrings();

		Task SetCloudSearchStrings(IEnumerable<string> searchStrings);

		Task<bool> GetIsPredefinedCloudSearchStringsSet();

		Task SetIsPredefinedCloudSearchStringsSet(bool isSet);

		/// <summary>
		/// Returns the updated recent-session record for sessionPath, the same type that
		/// UpdateIsPinnedEvent carries.
		/// </summary>
		Task<RecentSessionPersistClass> UpdateIsPinned(string sessionPath, bool isPinned);

		Task<IEnumerable<PlateTemplate>> GetPlateTemplates();

		/// <summary>
		/// Omitting importType reads the path as SkanItImportFile; the returned items have the type
		/// that ImportSessions takes as importItems.
		/// </summary>
		Task<IEnumerable<ImportItem>> GetImportItems(string path, ImportFileType importType = ImportFileType.SkanItImportFile);

		Task<IEnumerable<Session>> ImportSessions(User user, string filesPath, IEnumerable<ImportItem> importItems, ImportFileType importType = ImportFileType.SkanItImportFile, string message = null);
	}
}
