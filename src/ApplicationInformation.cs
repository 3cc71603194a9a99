/*
 * Holds application version data, a name-to-version map, a family type and a settings map, and
 * reads the platform version from that map.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System.Collections.Generic;

    public class ApplicationInformation
    {
        public ApplicationInformation()
        {
            this.AppSettings = new Dictionary<string, string>();
        }

        public ApplicationVersion ApplicationVersion { get; set; }

        public Dictionary<string, string> VersionInfos { get; set; }

        public string FamilyType { get; set; }

        public Dictionary<string, string> AppSettings { get; set; }

        public string PlatformVersion
        {
            get
            {
                // VersionInfos must be assigned and hold a "Platform" key before this is read,
                // because the constructor creates only AppSettings; a missing key throws
                // KeyNotFoundException.
                return this.VersionInfos["Platform"];
            }
        }
    }
}
