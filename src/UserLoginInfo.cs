/*
 * Login details for a user: Sid, domain name and group names, whose list starts empty rather than
 * null.
 */
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    public class UserLoginInfo
    {
        public UserLoginInfo()
        {
            UserGroups = new List<string>();
        }

        public string UserSid { get; set; }

        public string UserDomainName { get; set; }

        public IList<string> UserGroups { get; set; }
    }
}
