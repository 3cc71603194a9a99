using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Domain.Models;

namespace Brimerel.MIP.Platform.Domain.FileSerialization
{
    /// <summary>
    /// User Setting Data Access Helper Class
    /// </summary>
    public class UserSettingPersistClass : Entity
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public UserSettingPersistClass()
        {
            // Collections are created here so that newly built settings never hold null lists.
            RecentSessions = new List<RecentSessionPersistClass>();
            // Deserialization may skip this constructor, so loaded objects can still have null
            // lists.
            CloudSearchStrings = new List<string>();
        }

        /// <summary>
        /// Gets and sets the UI Setting.
        /// </summary>
        public string UISettings { get; set; }

        /// <summary>
        /// Gets and sets the DefaultInstrument's SerialNumber.
        /// </summary>
        public string DefaultInstrumentSerialNumber { get; set; }

        /// <summary>
        /// Gets and sets the DefaultPlateTerplate Id.
        /// </summary>
        public Guid DefaultPlateTemplateId { get; set; }

        /// <summary>
        /// Gets and sets the RecentSession List.
        /// </summary>
        public List<RecentSessionPersistClass> RecentSessions { get; set; }

        /// <summary>
        /// Gets or sets the CloudSearchStrings l.
        /// </summary>
        public List<string> CloudSearchStrings { get; set; }

        /// <summary>
        /// Gets or sets whether predefined cloud search strings are set (normally set during initializaation.
        /// </summary>
        public bool IsPredifedCloudSearchStringsSet { get; set; }
    }
}
