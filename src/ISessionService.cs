/*
 * Synchronous contract for loading, creating, submitting, saving, locking and cloning sessions,
 * and for handing out the protocol, result and layout helpers used to edit them. Its two events
 * share names and payload types with ISessionFacade's, and UpdateRecentSession takes the user SID
 * explicitly and returns the resulting record.
 */
using System;
using System.Collections.Generic;
using Brimerel.MIP.Common.Modularity;

namespace Brimerel.MIP.Platform.Domain
{
	public interface ISessionService : IApplicationService, IDisposable
	{
		event EventHandler<Session> TemporarySessionUpdated;

		event EventHandler<Session> SessionUpdated;

		Session GetFullSession(string path, bool skipCache = false);

		Session CreateNewSession(string productId = "");

		void AddDefaultsToPlateLayout(PlateLayout plateLayout, PlateTemplate template);

		RetValSessionBoolString SubmitSession(Session session, string message, AuditTrailActionType? actionType = null);

		RetValSessionBoolString SessionSaveAs(Session session, string message, string path);

		RetValSessionBoolString SessionSaveAsNew(Session session, string message, string path);

		FileSerialization.RecentSessionPersistClass UpdateRecentSession(Session session, string userSid);

		Session UpdateTemporarySession(Session session);

		IProtocolRules GetProtocolRules(Session session);

		IStepManager GetProtocolManager(Protocol protocol, IProtocolRules rules);

		IResultRules GetResultRules(Session session);

		IResultManager GetResultManager(Protocol protocol, IResultRules rules);

		ILayoutManager GetLayoutManager();

		Session CloneWithNewGuids(Session session);

		/// <summary>
		/// Takes a user SID alongside the path, while TryReleaseSession takes only the path; each
		/// reports its outcome as a bool.
		/// </summary>
		bool TryLockSession(string path, string userSid);

		bool TryReleaseSession(string path);

		void FixReferences(Session session);

		/// <summary>
		/// resultId is a list, so one call applies the same disabled value to several results.
		/// </summary>
		bool SetResultDisable(Session session, List<Guid> resultId, bool disabled);

		IEnumerable<string> RecoverInterruptedSessions();
	}
}
