/*
 * Holds one run-log entry and converts it to and from a single comma-separated line. ToCsv writes
 * time, severity, type, an optional step index and the message, in that order. FromCsv reads the
 * same four commas from left to right and sets each property as soon as its field parses.
 * Everything after the fourth comma becomes the message, so commas inside a message are kept.
 */
using System;
using System.Globalization ;
using System.Text;

namespace Brimerel.MIP.Platform.Domain
{
    public class RunLogData : IRunLogData
    {
        public RunLogData()
        {
            Severity = Severity.Info;
        }

        public Guid StepId { get; set; }

        public int StepIndex { get; set; }

        public bool IsControlStep { get; set; }

        public Severity Severity { get; set; }
        
        public MessageType Type { get; set; }

        public DateTime Time { get; set; }

        public String Event { get; set; }

        public String Message { get; set; }

        public string AlertMessage { get; set; }

        public string ToCsv()
        {
            StringBuilder csv = new StringBuilder();

            // The timestamp is a fixed 24 characters and is written without zone conversion.
            // FromCsv reads it back as UTC, so a UTC Time round-trips unchanged.
            csv.AppendFormat(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.ffff},",Time);

            // Enums are written as integers. For example, Severity 2, Type 1, StepIndex 4 and
            // Message "a, b" give "<timestamp>,2,1,4,a, b".
            csv.AppendFormat(CultureInfo.InvariantCulture, "{0},", (int)Severity);
            csv.AppendFormat(CultureInfo.InvariantCulture, "{0},", (int)Type);

            // A StepIndex of 0 or less, and any UserAction entry, leave this field empty. FromCsv
            // reads an empty field back as 0, so a UserAction's step index does not survive a
            // round trip.
            if (StepIndex > 0 && Type != MessageType.UserAction)
            {
                csv.AppendFormat(CultureInfo.InvariantCulture, "{0},", StepIndex);
            }
            else
            {
                csv.AppendFormat(",");
            }

            if (!string.IsNullOrWhiteSpace(Message) && Message.Length > 0)
            {
                // Line breaks become spaces so the entry stays on one line, and trailing spaces
                // are then trimmed; for example, "done\r\n" becomes "done".
                string message = Message.Replace('\r', ' ').Replace('\n', ' ').TrimEnd(new char[]{'\r', '\n', ' '});
                if (!string.IsNullOrWhiteSpace(message) && message.Length > 0)
                {
                    csv.AppendFormat(CultureInfo.InvariantCulture, "{0}", message);
                }
            }

            return csv.ToString();
        }

        /// <summary>
        /// On false, the fields parsed before the failing one have already been overwritten.
        /// </summary>
        public bool FromCsv(string csv)
        {
            if (string.IsNullOrWhiteSpace(csv))
            {
                return false;
            }

            int csvLength = csv.Length;
            // 30 is the shortest valid line: 24 timestamp characters, one severity digit, one type
            // digit and four commas, with an empty step index and an empty message.
            if (csvLength < 30) // should not be possible (yyyy-MM-dd HH:mm:ss.ffff)
            {
                return false;
            }

            int val;
            
            int startIndex = 0;
            int index = csv.IndexOf(",", startIndex, StringComparison.InvariantCultureIgnoreCase);
            int fieldLength = index - startIndex;
            // A missing comma makes IndexOf return -1, which gives a negative length; it is
            // rejected here and in the severity and type fields.
            if (fieldLength < 24) // should not be possible (yyyy-MM-dd HH:mm:ss.ffff)
            {
                return false;
            }
            DateTime dt;
            if (DateTime.TryParse(csv.Substring(startIndex, fieldLength), CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out dt))
            {
                Time = dt.ToUniversalTime();
            }
            else
            {
                return false;
            }

            // Severity
            startIndex = index + 1;
            index = csv.IndexOf(",", startIndex, StringComparison.InvariantCultureIgnoreCase);
            fieldLength = index - startIndex;
            if (fieldLength<1) // should not be possible min: (N)
            {
                return false;
            }
            if (int.TryParse(csv.Substring(startIndex, fieldLength), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out val))
            {
                // The integer is cast without checking that it names a defined Severity, so any
                // parsed value is accepted; Type below works the same way.
                Severity = (Severity)val;
            }
            else
            {
                return false;
            }

            // Type
            startIndex = index + 1;
            index = csv.IndexOf(",", startIndex, StringComparison.InvariantCultureIgnoreCase);
            fieldLength = index - startIndex;
            if (fieldLength < 1) // should not be possible
            {
                return false;
            }
            if (int.TryParse(csv.Substring(startIndex, fieldLength), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out val))
            {
                Type = (MessageType)val;
            }
            else
            {
                return false;
            }
            
            // StepNo
            startIndex = index + 1;
            index = csv.IndexOf(",", startIndex, StringComparison.InvariantCultureIgnoreCase);
            fieldLength = index - startIndex;
            if (fieldLength > 0)
            {
                if (int.TryParse(csv.Substring(startIndex, fieldLength), System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out val))
                {
                    StepIndex = val;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                StepIndex = 0;
            }

            startIndex = index + 1;
            // A line that ends at the fourth comma has no message text and gives an empty string
            // rather than null.
            if (csvLength > startIndex)
            {
                Message = csv.Substring(startIndex).TrimEnd(new char[] { '\r', '\n', ' ' });
            }
            else
            {
                Message = string.Empty;
            }

            return true;
        }
    }
}
