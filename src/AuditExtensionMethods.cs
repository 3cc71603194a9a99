using System;
using System.Xml.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Methods to simplify serialization operations used by the auditing subsystem
    /// </summary>
    public static class AuditExtensionMethods
    {
        /// <summary>
        /// Serializes the folder ot an XML element for use by the audit service.
        /// Will also serialize the sessions contained in this folder
        /// as elements with an id attribute
        /// </summary>
        /// <param name="folder">The folder to serialize</param>
        /// <returns>The XML element describing the folder.</returns>
        public static System.Xml.Linq.XElement AuditSerialize(this Brimerel.MIP.Platform.Domain.Folder folder)
        {
            // The Id attribute is written first and Parent only when one exists, so a root
            // folder's element has no Parent child at all rather than an empty one.
            XElement ret = new XElement("Folder", new XAttribute("Id", folder.Id));
            if (folder.Parent != null)
            {
                ret.Add(new XElement("Parent", new XAttribute("Id", folder.Parent.Id)));
            }
            ret.Add(new XElement("Name", folder.Name));
            ret.Add(new XElement("Description", folder.Description));
            // XElement writes the bool as lowercase "true" or "false".
            ret.Add(new XElement("IsSystem", folder.IsSystem));
            // The Sessions element is left out when the folder has no sessions, so an empty folder
            // has no empty Sessions node. Sessions must not be null, because Count is read without
            // a check.
            if (folder.Sessions.Count > 0)
            {
                XElement sessions = new XElement("Sessions");
                foreach (Session session in folder.Sessions)
                {
                    // Only the Id of each session is written, so the trail records which sessions
                    // the folder holds and not their contents.
                    XElement elem = new XElement("Session", new XAttribute("Id", session.Id));
                    sessions.Add(elem);
                }
                ret.Add(sessions);
            }
            return ret;
        }

        /// <summary>
        /// Returns a ISO 8601 formatted display of the datetime 
        /// </summary>
        /// <param name="dt">>The date to be displayed</param>
        /// <returns>A formatted date, always in 24 hour mode</returns>
        public static string GetISO8601Format(this DateTime dt)
        {
            // Each part is formatted on its own and then joined. For a DateTime of 5 March 2021,
            // 14:07:09 in a +01:00 zone this gives "2021-03-05T14:07:09+01:00", since "zzz" adds
            // the offset straight after the seconds. The parts use the invariant culture's
            // Gregorian calendar.
            var c = System.Globalization.CultureInfo.InvariantCulture;
            return string.Format("{0}-{1}-{2}T{3}:{4}:{5}", 
                dt.ToString("yyyy", c), dt.ToString("MM", c), dt.ToString("dd", c),
                dt.ToString("HH", c), dt.ToString("mm", c), dt.ToString("sszzz", c));
        }

        /// <summary>
        /// Returns an ISO 8601 formatted display of the datetime with UTC formatting
        /// </summary>
        /// <param name="dt">The date to be displayed in UTC time</param>
        /// <returns>A formatted data, always in 24 hour mode, no timezone. Time is assumed to be UTC time</returns>
        public static string GetISO8601FormatUTC(this DateTime dt)
        {
            // The value is not converted to UTC here; "Z" is only appended, so a local DateTime
            // passed in is labelled UTC incorrectly. The same 14:07:09 would give
            // "2021-03-05T14:07:09Z".
            var c = System.Globalization.CultureInfo.InvariantCulture;
            return string.Format("{0}-{1}-{2}T{3}:{4}:{5}Z", dt.ToString("yyyy", c),
                dt.ToString("MM", c), dt.ToString("dd", c), dt.ToString("HH", c),
                dt.ToString("mm", c), dt.ToString("ss", c));
        }
    }
}
