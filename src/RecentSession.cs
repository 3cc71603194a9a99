namespace Brimerel.MIP.Platform.Domain
{
    using System;

    /// <summary>
    /// A recent session, that a user has opened.
    /// </summary>        
    public class RecentSession : Entity
    {
        /// <summary>
        /// Gets or sets the user that has opened this session.
        /// </summary>
        /// <value>
        /// The user.
        /// </value>
        public virtual User User
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        /// <value>
        /// The session.
        /// </value>
        public virtual Session Session
        {
            get;
            set;
        }   

        /// <summary>
        /// Gets or sets the session last open time.
        /// </summary>
        /// <value>
        /// The session last open time.
        /// </value>
        public DateTime OpenTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether a session is pinned.
        /// </summary>
        /// <value>
        /// Whether a session is pinned.
        /// </value>
        public bool IsPinned
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecentSession"/> class.        
        /// </summary>
        public RecentSession()
        {
        }
    }
}
