/*
 * Root holder with settable lists of users, sessions, audit-trail sessions and session signatures.
 */
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
	public interface ISessionsRoot
	{
		List<User> Users { get; set; }

		List<Session> Sessions { get; set; }

		List<AuditTrailSession> AuditTrailSessions { get; set; }

		List<SessionSignature> SessionSignatures { get; set; }
	}
}
