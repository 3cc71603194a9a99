/*
 * Asynchronous contract for creating, saving, exporting and recovering sessions, plus synchronous
 * access to the rules and managers for a session's protocol and results. It mirrors much of
 * ISessionService: SessionUpdated and TemporarySessionUpdated appear on both, and several Task
 * methods here match synchronous ones there. Per-call events such as CreateNewSessionEvent carry
 * the same result types wrapped in GenericEvent. AttachedSessionId is settable state held on the
 * facade itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
	public interface ISessionFacade : IFacade, IDisposable
	{
		event EventHandler<Session> TemporarySessionUpdated;

		event EventHandler<Session> SessionUpdated;

		event EventHandler<GenericEvent<Session>> CreateNewSessionEvent;

		event EventHandler<GenericEvent<bool>> UpdateRecentSessionEvent;

		event EventHandler<GenericEvent<RetValSessionBoolString>> UpdateSessionEvent;

		event EventHandler<GenericEvent<Session>> UpdateTemporarySessionEvent;

		event EventHandler<GenericEvent<IEnumerable<PlateTemplate>>> GetPlateTemplatesEvent;

		event EventHandler<GenericEvent<ApplicationSettings>> GetApplicationSettingsEvent;

		event EventHandler<object> DirtyCheckEvent;

		event EventHandler<GenericEvent<IEnumerable<string>>> RecoverInterruptedSessionsEvent;

		Guid AttachedSessionId { get; set; }

		Task<IEnumerable<string>> RecoverInterruptedSessions();

		Task<Session> CreateNewSession(string product = "");

		/// <summary>
		/// Returns nothing, unlike ISessionService.UpdateRecentSession, which takes a user SID and
		/// returns the record; UpdateRecentSessionEvent carries only a bool.
		/// </summary>
		void UpdateRecentSession(Session session);

		Task<RetValSessionBoolString> UpdateSession(Session session, string message, AuditTrailActionType? actionType = null);

		Task<RetValSessionBoolString> SessionSaveAs(Session session, string message, string path);

		Task<RetValSessionBoolString> SessionSaveAsNew(Session session, string message, string path);

		Task<Session> UpdateTemporarySession(Session session);

		IProtocolRules GetProtocolRules(Session session);

		/// <summary>
		/// Needs an IProtocolRules, which GetProtocolRules supplies, so the rules for the session
		/// are fetched first and the manager for its protocol is built from them.
		/// </summary>
		IStepManager GetProtocolManager(Protocol protocol, IProtocolRules rules);

		IResultRules GetResultRules(Session session);

		IResultManager GetResultManager(Protocol protocol, IResultRules rules);

		Task<IEnumerable<PlateTemplate>> GetPlateTemplates();

		ILayoutManager GetLayoutManager();

		Task<bool> TryReleaseSession(string path);

		Task<ExportData> GetExportData(Session session, List<ReportExportType> exportTypes, ReportExportUiData uiData, ExportCommand reportType, string templateFileName = null);

		Task<bool> VerifyExcelFile(string path, byte[] verificationFileStream);

		Task<byte[]> ExportVerificationResults(Session session, ReportExportUiData uiData, byte[] verificationFileStream);

		Task<ApplicationSettings> GetApplicationSettings();

		void DirtyCheck();
	}
}
