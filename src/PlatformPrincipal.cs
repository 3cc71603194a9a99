/*
 * IPrincipal with a settable Identity; IsInRole and IsInGroup throw System.Exception on every
 * call, so any role or group query ends in an exception.
 */
using System.Security.Principal;

namespace Brimerel.MIP.Platform.Domain
{
    public class PlatformPrincipal : IPrincipal
    {
        public IIdentity Identity { get; set; }

        public bool IsInRole(string role)
        {
            // Roles are not supported.
            throw new System.Exception("Roles are not supported");
        }

        public bool IsInGroup(string group)
        {
            // Groups are not supported
            throw new System.Exception("Groups are not supported");
        }
    }
}
