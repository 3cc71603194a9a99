/*
 * Default user-action payload. PauseTime starts as a zero TimeSpan rather than null, Message
 * starts as an empty string, Id starts as the empty Guid and every flag starts false.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
    public class UserActionPackageBase : IUserActionPackage
    {
        public UserActionPackageBase()
        {
            this.PauseTime = new TimeSpan();
            this.Message = String.Empty;
        }

        public Guid Id { get; set; }
        public TimeSpan? PauseTime { get; set; }
        public bool TimeExpired { get; set; }
        public bool TimeExpiredOrUserAction { get; set; }
        public bool UserAction { get; set; }
        public string Message { get; set; }
        public bool Continue { get; set; }
        public bool AddEntryToRunLog { get; set; }
    }
}
