/*
 * Builds a localized log message for an error or warning code. The text is the caller's custom
 * message, or else a resource entry looked up by code. It can be preceded by an instrument name
 * and serial number, and can be labelled with an error or warning word and the code. The resource
 * manager given to the constructor is used only for the per-code description. Instrument names and
 * the error and warning labels come from the shared Platform_Domain resources.
 */
using System.Text;
using System.Resources;

namespace Brimerel.MIP.Platform.Domain
{
    public abstract class ErrorProviderBase : IErrorProvider
    {
        /// <summary>
        /// Source of the per-code descriptions; it is set once in the constructor and only read
        /// afterwards.
        /// </summary>
        private ResourceManager _resourceMan;

        public ErrorProviderBase(ResourceManager resourceMan)
        {
            this._resourceMan = resourceMan;
        }

        /// <summary>
        /// Example: errorCode 12, isError true, a recognized product name and serial "X1" give
        /// "&lt;instrument&gt; X1: &lt;error label&gt; 12: &lt;description&gt;".
        /// </summary>
        public string GetErrorMessage(int errorCode, bool isError, bool isWarning, string productName, string serialNumber, bool prefix = true, string customMessage = "")
        {
            string msg = string.Empty;
            string ret = string.Empty;
            // A non-empty customMessage always wins. With no custom message and a code of zero or
            // below, msg stays as the empty or null customMessage and no lookup is made.
            if (string.IsNullOrEmpty(customMessage) && errorCode > 0)
            {
                // The key is the fixed prefix plus the decimal code. GetString returns null for a
                // missing key, and string.Format later renders that null as empty text.
                msg = _resourceMan.GetString("REP_ErrorLogDescriptionCode_" + errorCode);
            }
            else
            {
                msg = customMessage;
            }

            if (!string.IsNullOrEmpty(productName))
            {
                string instrumentName = string.Empty;
                // A product name that matches no case leaves instrumentName empty, so only the
                // serial number, if any, is prefixed.
                switch (productName)
                {
                    case "Multiskan&FC":
                        instrumentName = Resources.Platform_Domain.InstrumentName_MultiskanFC; break;
                    case "Multiskan&GO":
                        instrumentName = Resources.Platform_Domain.InstrumentName_MultiskanGO; break;
                    case "Multiskan&Sky":
                        instrumentName = Resources.Platform_Domain.InstrumentName_MultiskanSky; break;
                    case "accuSkan&Sky":
                        instrumentName = Resources.Platform_Domain.InstrumentName_accuSkanSky; break;
                    case "Varioskan":
                        instrumentName = Resources.Platform_Domain.InstrumentName_Flash; break;
                    case "VarioskanLUX":
                        instrumentName = Resources.Platform_Domain.InstrumentName_LUX; break;
                    case "Fluoroskan":
                        instrumentName = Resources.Platform_Domain.InstrumentName_Fluoroskan; break;
                    case "FluoroskanFL":
                        instrumentName = Resources.Platform_Domain.InstrumentName_FluoroskanFL; break;
                    case "Luminoskan":
                        instrumentName = Resources.Platform_Domain.InstrumentName_Luminoskan; break;
                }

                // The three branches cover every combination except both values empty, which adds
                // no prefix at all.
                if (!string.IsNullOrEmpty(instrumentName) && !string.IsNullOrEmpty(serialNumber))
                {
                    ret += string.Format("{0} {1}: ", instrumentName, serialNumber);
                }
                else if (!string.IsNullOrEmpty(instrumentName) && string.IsNullOrEmpty(serialNumber))
                {
                    ret += string.Format("{0}: ", instrumentName);
                }
                else if (string.IsNullOrEmpty(instrumentName) && !string.IsNullOrEmpty(serialNumber))
                {
                    ret += string.Format("{0}: ", serialNumber);
                }
            }

            // When both flags are set, error takes precedence. With prefix on but neither flag
            // set, nothing is appended here, so msg is left out and only the instrument prefix is
            // returned.
            if (prefix)
            {
                if (isError)
                {
                    ret += string.Format("{0} {1}: {2}", Resources.Platform_Domain.RunLogError, errorCode, msg);
                }
                else if (isWarning)
                {
                    ret += string.Format("{0} {1}: {2}", Resources.Platform_Domain.RunLogWarning, errorCode, msg);
                }
            }
            else
            {
                ret += msg;
            }

            return ret;
        }
    }
}
