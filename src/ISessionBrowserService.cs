/*
 * Synchronous per-user contract for the recent-session list: both methods take the user SID
 * explicitly, and RecentListUpdated passes a Guid to its handlers.
 */
using Brimerel.MIP.Platform.Domain.FileSerialization;
using System;
using System.Collections.Generic;
using Brimerel.MIP.Common.Modularity;

namespace Brimerel.MIP.Platform.Domain
{
	public interface ISessionBrowserService : IApplicationService, IDisposable
	{
		event EventHandler<Guid> RecentListUpdated;

		IEnumerable<RecentSessionPersistClass> GetRecentSessions(string userSid);

		RecentSessionPersistClass ChangeIsPinned(string userSid, string path, bool ispinned);
	}
}
