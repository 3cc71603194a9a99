using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Holder for a software update
    /// </summary>
    public class UpdateInfo
    {
        /// <summary>
        /// The constructor of the update info
        /// </summary>
        /// <param name="id">The guid of the update to make it possible for Platform Server to distinguish each and every update
        /// </param>
        /// <param name="priority">The update priority</param>
        public UpdateInfo(Guid id, UpdatePriority priority)
        {
            // Id and priority are set only here; the other fields stay settable.
            UpdateId = id;
            UpdatePriority = priority;
        }

        /// <summary>
        /// The id of the update to make it possible for Platform Server to distinguish each and every update
        /// </summary>
        public Guid UpdateId { get; private set; }

        /// <summary>
        /// The update name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The update description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The update priority
        /// </summary>
        public UpdatePriority UpdatePriority { get; private set; }
        /// <summary>
        /// The update version of the deliverable
        /// </summary>
        public string DeliverableVersion { get; set; }
    }
}
