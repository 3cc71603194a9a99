using System;
using Brimerel.MIP.Platform.Domain.Models;
namespace Brimerel.MIP.Platform.Domain.FileSerialization
{
    /// <summary>
    /// PlateTemplate-Adapter Data Access Helper Class
    /// </summary>
    public class PlateTemplateAdapterLinkPersistClass : Entity
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public PlateTemplateAdapterLinkPersistClass()
        {
        }

        /// <summary>
        /// Gets and sets the PlateTemlapteId
        /// </summary>
        public Guid PlateTemplateId { get; set; }

        /// <summary>
        /// Gets and sets the AdapterId
        /// </summary>
        public Guid AdapterId { get; set; }
    }

    /// <summary>
    /// Not an Entity, so it has no Id. It is stored inside UserSettingPersistClass.RecentSessions
    /// and not in an EntityPersistor.
    /// </summary>
    public class RecentSessionPersistClass
    {
        /// <summary>
        /// Gets or sets the Path.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the OpenTime.
        /// </summary>
        public DateTime OpenTime { get; set; }

        /// <summary>
        /// Gets or sets the IsPinned.
        /// </summary>
        public bool IsPinned { get; set; }

        /// <summary>
        /// Gets or sets the IsExecutedOrExecuting;
        /// </summary>
        public bool IsExecutingOrExecuted { get; set; }

        /// <summary>
        /// Gets and sets the IsSigned property.
        /// </summary>
        public bool IsSigned { get; set; }

        /// <summary>
        /// Gets or sets the InstrumentName.
        /// </summary>
        public string InstrumentName { get; set; }
    }
}
