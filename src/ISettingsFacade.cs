/*
 * Asynchronous contract for user and application settings, user groups, privileges, plate adapters
 * and templates, instrument types, KFactors and audit-trail queries. Most Task methods have an
 * event carrying their result type in GenericEvent, with add, update and delete operations
 * reporting a bool. UpdateAdapterPlateTemplateLinks, IsCloudSessionsEnabled and GetCloudUrl are
 * the only synchronous members. Where ISettingsService takes ids, audit messages or user SIDs,
 * several methods here take whole objects or no user argument instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
	public interface ISettingsFacade : IFacade, IDisposable
	{
		event EventHandler<GenericEvent<UserSettings>> GetUserSettingsEvent;

		event EventHandler<GenericEvent<bool>> UpdateUserSettingsEvent;

		event EventHandler<GenericEvent<bool>> UpdateApplicationSettingsEvent;

		event EventHandler<GenericEvent<Instrument>> GetCurrentUserDefaultInstrumentEvent;

		event EventHandler<GenericEvent<bool>> SetCurrentUserDefaultInstrumentEvent;

		event EventHandler<GenericEvent<IEnumerable<User>>> GetUsersEvent;

		event EventHandler<GenericEvent<IEnumerable<UserGroup>>> GetUserGroupsEvent;

		event EventHandler<GenericEvent<IEnumerable<Privilege>>> GetPrivilegesEvent;

		event EventHandler<GenericEvent<bool>> RemoveUserGroupEvent;

		event EventHandler<GenericEvent<bool>> AddUserGroupEvent;

		event EventHandler<GenericEvent<bool>> UpdateUserGroupEvent;

		event EventHandler<GenericEvent<IEnumerable<PlateAdapter>>> GetPlateAdaptersEvent;

		event EventHandler<GenericEvent<IEnumerable<PlateTemplate>>> GetPlateTemplatesEvent;

		event EventHandler<GenericEvent<bool>> SetDefaultPlateTemplateEvent;

		event EventHandler<GenericEvent<PlateTemplate>> GetDefaultPlateTemplateEvent;

		event EventHandler<GenericEvent<bool>> UpdatePlateTemplateEvent;

		event EventHandler<GenericEvent<bool>> AddPlateTemplateEvent;

		event EventHandler<GenericEvent<bool>> DeletePlateTemplateEvent;

		event EventHandler<GenericEvent<IEnumerable<InstrumentType>>> GetInstrumentTypesEvent;

		event EventHandler<GenericEvent<bool>> UpdateKFactorEvent;

		event EventHandler<GenericEvent<bool>> AddKFactorEvent;

		event EventHandler<GenericEvent<bool>> DeleteKFactorEvent;

		event EventHandler<GenericEvent<IEnumerable<KFactor>>> GetKFactorsEvent;

		event EventHandler<GenericEvent<ApplicationSettings>> GetApplicationSettingsEvent;

		event EventHandler<GenericEvent<AuditTrailRecordModel>> GetAuditTrailRecordsEvent;

		event EventHandler<GenericEvent<XmlRecordModel>> GetXmlStringFromAuditTrailRecordsEvent;

		Task<UserSettings> GetUserSettings();

		Task<bool> UpdateUserSettings(UserSettings settings);

		Task<ApplicationSettings> GetApplicationSettings();

		Task<bool> UpdateApplicationSettings(ApplicationSettings settings);

		Task<Instrument> GetCurrentUserDefaultInstrument();

		Task<bool> SetCurrentUserDefaultInstrument(string serialNumber);

		Task<IEnumerable<User>> GetUsers();

		Task<IEnumerable<UserGroup>> GetUserGroups();

		Task<IEnumerable<Privilege>> GetPrivileges();

		Task<bool> RemoveUserGroup(Guid id);

		Task<bool> AddUserGroup(UserGroup userGroup);

		Task<bool> UpdateUserGroup(UserGroup userGroup);

		Task<IEnumerable<PlateAdapter>> GetPlateAdapters();

		/// <summary>
		/// Takes the adapter id and the whole set of template ids in one call; it returns nothing
		/// and has no matching event.
		/// </summary>
		void UpdateAdapterPlateTemplateLinks(Guid adapterId, IEnumerable<Guid> plateTemplateIds);

		Task<IEnumerable<PlateTemplate>> GetPlateTemplates();

		/// <summary>
		/// Takes an explicit user SID, while GetCurrentUserDefaultPlateTemplate takes none and
		/// needs an InstrumentType instead.
		/// </summary>
		Task<bool> SetDefaultPlateTemplate(string userSid, PlateTemplate template);

		/// <summary>
		/// instrumentType defaults to null, so a call can leave the instrument type out.
		/// </summary>
		Task<PlateTemplate> GetDefaultPlateTemplate(string userSid, InstrumentType instrumentType = null);

		Task<PlateTemplate> GetCurrentUserDefaultPlateTemplate(InstrumentType iType);

		Task<bool> UpdatePlateTemplate(PlateTemplate plateTemplate);

		/// <summary>
		/// Batch form of UpdatePlateTemplate taking a List; unlike the single form it has no
		/// matching event.
		/// </summary>
		Task<bool> UpdatePlateTemplates(List<PlateTemplate> plateTemplates);

		Task<bool> AddPlateTemplate(PlateTemplate plateTemplate);

		Task<bool> DeletePlateTemplate(PlateTemplate plateTemplate);

		Task<IEnumerable<InstrumentType>> GetInstrumentTypes();

		Task<IEnumerable<KFactor>> GetKFactors();

		Task<bool> AddKFactor(KFactor kFactor);

		Task<bool> DeleteKFactor(KFactor kFactor);

		Task<bool> UpdateKFactor(KFactor kFactor);

		/// <summary>
		/// userId, afterDate and beforeDate are nullable value types, so each of them can be passed
		/// as null.
		/// </summary>
		Task<AuditTrailRecordModel> GetAuditTrailRecords(Guid? userId, IList<AuditTrailRecordType> recordTypes, DateTime? afterDate, DateTime? beforeDate);

		/// <summary>
		/// Records are keyed by Guid, so each record id can appear only once, with a single
		/// AuditTrailRecordType.
		/// </summary>
		Task<XmlRecordModel> GetXmlStringFromAuditTrailRecords(IDictionary<Guid, AuditTrailRecordType> records);

		bool IsCloudSessionsEnabled();

		string GetCloudUrl(bool includeDataFileName = false);
	}
}
