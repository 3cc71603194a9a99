/*
 * Wraps a User as an IIdentity that always reports itself authenticated with a fixed
 * authentication type, and uses the user's Sid, formatted as a string, as the Name.
 */
using System.Security.Principal;

namespace Brimerel.MIP.Platform.Domain
{
    public class PlatformIdentity : IIdentity
    {
        private User _user;
        public PlatformIdentity(User user)
        {
            _user = user;
        }

        public User User
        {
            get { return _user; }
        }

        public string AuthenticationType
        {
            get { return "Skanit Authentication"; }
        }

        public bool IsAuthenticated
        {
            get { return true; }
        }

        public string Name
        {
            get { return string.Format("{0}", _user.Sid); }
        }
    }
}
