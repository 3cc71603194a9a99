namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The public interface of an authorization that defines if a user has the rights to perform an activity.
    /// </summary>
    public interface IAuthorization
    {
        /// <summary>
        /// The application's version.
        /// </summary>
        ApplicationVersion ApplicationVersion { get; }
        
        /// <summary>
        /// Determines whether the current user has the rights for any of the given activities. This method would be the used one most of the time.
        /// </summary>
        /// <param name="activities">The activities to check.</param>
        /// <returns>True, if the current user has at least for one of the given activities.</returns>
        bool HasRightsForAny(params Activity[] activities);

        /// <summary>
        /// Determines whether the current user has the rights for all of the given activities.
        /// </summary>
        /// <param name="activities">The activities to check.</param>
        /// <returns>True, if the current user has for all given activities.</returns>
        bool HasRightsForAll(params Activity[] activities);

        /// <summary>
        /// Determines whether the given user has the rights for any of the given activities.
        /// </summary>
        /// <param name="user">The user that shall be verified.</param>
        /// <param name="activities">The activities to check.</param>
        /// <returns>True, if the current user has at least for one of the given activities.</returns>
        bool HasRightsForAny(User user, params Activity[] activities);

        /// <summary>
        /// Determines whether the given user has the rights for all of the given activities.
        /// </summary>
        /// <param name="user">The user that shall be verified.</param>
        /// <param name="activities">The activities to check.</param>
        /// <returns>True, if the current user has for all given activities.</returns>
        bool HasRightsForAll(User user, params Activity[] activities);

        /// <summary>
        /// Returns the currently loged in user.
        /// </summary>
        /// <returns>Current User or null if no user is logged in.</returns>
        User GetCurrentUser();
    }
}
