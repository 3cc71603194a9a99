/*
 * Synchronous contract behind the settings features: users, groups, privileges, per-user settings
 * and defaults, plate adapters and templates, instrument types, KFactors, curves, recent sessions,
 * cloud search strings and application settings. Per-user operations take a user SID or user name
 * explicitly, and template additions and removals take an audit message. Three events publish
 * single changed objects for application settings, curves and KFactors.
 */
using Brimerel.MIP.Platform.Domain.FileSerialization;
using System;
using System.Collections.Generic;
using Brimerel.MIP.Common.Modularity;

namespace Brimerel.MIP.Platform.Domain
{
	public interface ISettingsService : IApplicationService, IDisposable
	{
		event EventHandler<ApplicationSettings> ApplicationSettingsUpdated;

		event EventHandler<Curve> CurvesUpdated;

		event EventHandler<KFactor> KFactorsUpdated;

		bool RemoveUserGroup(Guid id);

		bool AddUserGroup(UserGroup userGroup);

		IEnumerable<Privilege> GetPrivileges();

		UserSettings GetUserSettings(string userSid);

		IEnumerable<UserGroup> GetUserGroups();

		IEnumerable<User> GetUsers();

		void UpdateUserSettings(string userName, UserSettings userSettings);

		User UpdateSecurityKeys(User user);

		bool UpdateUserGroup(UserGroup userGroup);

		Instrument GetDefaultInstrumentForUser(string userSid);

		bool SetDefaultInstrumentForUser(string userName, string serialNumber);

		User GetUserWithLoginInfo(UserLoginInfo uInfo);

		IEnumerable<PlateAdapter> GetPlateAdapters();

		void UpdateAdapterPlateTemplateLinks(Guid adapterId, IEnumerable<Guid> plateTemplateIds);

		IEnumerable<PlateTemplate> GetPlateTemplates();

		void AddPlateTemplate(PlateTemplate plateTemplate, string auditMessage);

		/// <summary>
		/// Removal takes only the template's Guid, while AddPlateTemplate takes the whole template;
		/// both also take an audit message.
		/// </summary>
		bool RemovePlateTemplate(Guid templateId, string auditMessage);

		bool SetDefaultPlateTemplate(string userSid, PlateTemplate template);

		PlateTemplate GetDefaultPlateTemplate(string userSid, InstrumentType instrumentType = null);

		void UpdatePlateTemplate(PlateTemplate plateTemplate);

		IEnumerable<InstrumentType> GetInstrumentTypes();

		IEnumerable<KFactor> GetKFactors();

		void AddKFactor(KFactor kFactor);

		void RemoveKFactor(Guid id);

		void UpdateKFactor(KFactor kFactor);

		void ReleaseUserLocks(User user, string computerName);

		IEnumerable<RecentSessionPersistClass> GetRecentSessions(string userSid);

		IEnumerable<string> GetCloudSearchStrings(string userSid);

		void SetCloudSearchStrings(string userSid, IEnumerable<string> searchStrings);

		bool GetIsPredefinedCloudSearchStringsSet(string userSid);

		void SetIsPredefinedCloudSearchStringsSet(string userSid, bool isSet);

		/// <summary>
		/// Same signature as ISessionBrowserService.ChangeIsPinned apart from parameter names.
		/// </summary>
		RecentSessionPersistClass ChangeIsPinned(string userSid, string sessionPath, bool isPinned);

		ApplicationSettings GetApplicationSettings();

		void SaveApplicationSettings(ApplicationSettings appSettings);

		PlateTemplate GetPlateTemplate(Guid templateId);

		bool IsCloudSessionsEnabled();

		string GetCloudUrl(bool includeDataFileName = false);

		Curve AddCurve(Curve curve);

		bool DeleteCurve(Guid id);

		/// <summary>
		/// Takes the same Guid as DeleteCurve, which also returns a bool of its own.
		/// </summary>
		bool CanDeleteCurve(Guid id);

		List<Curve> GetCurvesOfType(CurveType type);

		/// <summary>
		/// Filters by both a super technology type and an instrument type, and returns a List
		/// rather than an enumerable.
		/// </summary>
		List<Curve> GetCompatibleCurves(MeasurementSuperTechnologyType technologyType, InstrumentType instrumentType);
	}
}
