using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class User Extension Methods
    /// </summary>
    public static class UserExtensionMethods
    {
        /// <summary>
        /// Determine's if user is admin
        /// </summary>
        /// <param name="user">the user to check.</param>
        /// <returns>true if the user belongs to the admin user group.</returns>
        public static bool IsAdmin(this User user)
        {
            // Admin rights rest only on membership of the group with this fixed Id; no privilege
            // is looked at.
            return user.UserGroups.Any(e => e.Id == Guid.Parse("A55F5169-A9D0-424A-AA9D-1F9A3E51A30A"));

        }

        /// <summary>
        /// Gets all rights for a given user,
        /// removing any duplicate entries for fast
        /// checking.
        /// </summary>
        /// <param name="user">user to return rights for.</param>
        /// <returns>set of rights.</returns>
        public static IEnumerable<Activity> GetAllRights(this User user)
        {
            // Distinct drops rights granted by more than one group; a user without groups gets an
            // empty set.
            return user.UserGroups.SelectMany(g => g.Privileges).Select(p => p.Type).Distinct();
        }
    }
}
