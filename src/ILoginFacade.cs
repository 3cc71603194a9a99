using System;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Login operations exposed to plugins; disposable, so the owner must dispose it.
    /// </summary>
    public interface ILoginFacade : IFacade, IDisposable
    {
        // Events are kept on the interface, because domain plugins can register to Facade, instead of domain plugin model
        event EventHandler<GenericEvent<User>> GetUserEvent;
        /// <summary>
        /// Raised after the security keys are updated.
        /// </summary>
        event EventHandler<GenericEvent<User>> UpdateSecurityKeysEvent;
        /// <summary>
        /// Carries the success flag of a tracked login.
        /// </summary>
        event EventHandler<GenericEvent<bool>> LoginTracked;

        /// <summary>
        /// Async; resolves the user for the given login data.
        /// </summary>
        Task<User> GetUser(UserLoginInfo userInfo);
        /// <summary>
        /// Returns the user with updated keys; use the returned object.
        /// </summary>
        Task<User> UpdateSecurityKeys(User user);
        /// <summary>
        /// Records a login attempt for a domain name and its outcome.
        /// </summary>
        Task<bool> LoginTrack(string userDomainName, bool success);
    }
}
