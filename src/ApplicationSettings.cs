/*
 * Presents a list of named string settings as typed properties. Every getter and setter goes
 * through Get or Set, which find the single entry whose Name equals the key, so each key used must
 * occur exactly once in the list or Single throws InvalidOperationException. Booleans are stored
 * as "True" or "False" via bool.ToString and read back with Convert.ToBoolean, and integers are
 * written and parsed with the invariant culture. Diff and DiffForAuditTrail read the same
 * properties on two instances and pair their values into DiffProperty entries.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public class ApplicationSettings
    {
        /// <summary>
        /// Kept by reference, not copied; Set changes the Value of these elements in place, so the
        /// caller's list sees every write.
        /// </summary>
        private readonly IList<ApplicationSetting> _settings;

        public ApplicationSettings(IList<ApplicationSetting> settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// String settings return the stored Value unchanged, null included.
        /// </summary>
        public string UILanguage
        {
            get
            {
                return this.Get("UILanguage");
            }
            set
            {
                this.Set("UILanguage", value);
            }
        }

        public string EmailAddress
        {
            get
            {
                return this.Get("EmailAddress");
            }
            set
            {
                this.Set("EmailAddress", value);
            }
        }

        public string EmailServer
        {
            get
            {
                return this.Get("EmailServer");
            }
            set
            {
                this.Set("EmailServer", value);
            }
        }

        public bool LeavePlateInAfterExecution
        {
            get
            {
                // Convert.ToBoolean returns false for a null Value and throws FormatException for
                // any text other than "true" or "false" in any letter case.
                return Convert.ToBoolean(this.Get("LeavePlateInAfterExecution"));
            }
            set
            {
                this.Set("LeavePlateInAfterExecution", value.ToString());
            }
        }

        public bool CheckPlateBeforeExecution
        {
            get
            {
                return Convert.ToBoolean(this.Get("CheckPlateBeforeExecution"));
            }
            set
            {
                this.Set("CheckPlateBeforeExecution", value.ToString());
            }
        }

        public bool OpticalResponseCompensation
        {
            get
            {
                return Convert.ToBoolean(this.Get("OpticalResponseCompensation"));
            }
            set
            {
                this.Set("OpticalResponseCompensation", value.ToString());
            }
        }

        public bool GenerateIntrumentCommunicationLog
        {
            get
            {
                return Convert.ToBoolean(this.Get("GenerateIntrumentCommunicationLog"));
            }
            set
            {
                this.Set("GenerateIntrumentCommunicationLog", value.ToString());
            }
        }

        /// <summary>
        /// Read-only here; the value can only come from the entry supplied with the list.
        /// </summary>
        public string InstrumentFamilyType
        {
            get
            {
                return this.Get("InstrumentFamilyType");
            }
        }

        public int PhotometricDataNumberFormat
        {
            get
            {
                // Convert.ToInt32 returns 0 for a null Value and throws FormatException for
                // non-integer text; the same holds for the other integer settings.
                return Convert.ToInt32(this.Get("PhotometricDataNumberFormat"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Set("PhotometricDataNumberFormat", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int FluorometricDataNumberFormat
        {
            get
            {
                return Convert.ToInt32(this.Get("FluorometricDataNumberFormat"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Set("FluorometricDataNumberFormat", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int TrfDataNumberFormat
        {
            get
            {
                return Convert.ToInt32(this.Get("TrfDataNumberFormat"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Set("TrfDataNumberFormat", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int LuminescenceDataNumberFormat
        {
            get
            {
                return Convert.ToInt32(this.Get("LuminescenceDataNumberFormat"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Set("LuminescenceDataNumberFormat", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int AlphaScreenDataNumberFormat
        {
            get
            {
                return Convert.ToInt32(this.Get("AlphaScreenDataNumberFormat"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Set("AlphaScreenDataNumberFormat", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int CalculatedDataNumberFormat
        {
            get
            {
                return Convert.ToInt32(this.Get("CalculatedDataNumberFormat"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Set("CalculatedDataNumberFormat", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public string CalculatedDataNumberFormatType
        {
            get
            {
                return this.Get("CalculatedDataNumberFormatType");
            }
            set
            {
                this.Set("CalculatedDataNumberFormatType", value);
            }
        }

        public string LaboratoryName
        {
            get
            {
                return this.Get("LaboratoryName");
            }
            set
            {
                this.Set("LaboratoryName", value);
            }
        }

        public string LaboratoryAddress
        {
            get
            {
                return this.Get("LaboratoryAddress");
            }
            set
            {
                this.Set("LaboratoryAddress", value);
            }
        }

        public string LaboratoryPhoneNumber
        {
            get
            {
                // The getter and setter both use the key "LaboratoryPhoneNumner", so the list must
                // hold an entry with exactly that Name.
                return this.Get("LaboratoryPhoneNumner");
            }
            set
            {
                this.Set("LaboratoryPhoneNumner", value);
            }
        }

        public string LaboratoryEmail
        {
            get
            {
                return this.Get("LaboratoryEmail");
            }
            set
            {
                this.Set("LaboratoryEmail", value);
            }
        }

        public int ApplicationVersion
        {
            get
            {
                return Convert.ToInt32(this.Get("ApplicationVersion"), CultureInfo.InvariantCulture);
            }
            set
            {
                // A write is kept only while the stored version is 0 or 1 and the new value is 0
                // or 1; anything else is ignored silently. Stored 0 then set 1 stores 1, but
                // stored 2 then set 1, or stored 1 then set 5, leaves the entry unchanged.
                if (this.ApplicationVersion <= 1 && value >= 0 && value <= 1)
                {
                    this.Set("ApplicationVersion", value.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        public bool CommentRequired
        {
            get
            {
                return Convert.ToBoolean(this.Get("CommentRequired"));
            }
            set
            {
                this.Set("CommentRequired", value.ToString());
            }
        }

        public int AutoLockTimeInSeconds
        {
            get
            {
                return Convert.ToInt32(this.Get("AutoLockTimeInSeconds"), CultureInfo.InvariantCulture);
            }
            set
            {
                // Once ApplicationVersion is above 1, zero and negative values are dropped, so
                // auto lock cannot be set to 0; at version 0 or 1 the value 0 is accepted.
                if (this.ApplicationVersion > 1 && value < 1)
                {
                    return;
                }

                // Out-of-range values are ignored without an error: with a maximum of 3600, 600 is
                // stored while 5000 and -1 are not.
                if (value >= 0 && value <= this.AutoLockTimeInSecondsMax)
                {
                    this.Set("AutoLockTimeInSeconds", value.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        public int AutoLockTimeInSecondsMax
        {
            get
            {
                var maxValue = Convert.ToInt32(this.Get("AutoLockTimeInSecondsMax"), CultureInfo.InvariantCulture);
                // A stored 100000 reads as 86400 and 3600 reads as 3600; a negative stored maximum
                // is returned as is, and the setter above then accepts no value.
                if (maxValue > 86400)
                {
                    return 86400;
                }

                return maxValue;
            }
        }

        public IEnumerable<ApplicationSetting> GetAllSettings()
        {
            // Returns the wrapped list itself, so callers see the live entries, including later
            // writes through Set.
            return _settings;
        }

        /// <summary>
        /// Properties that require no additional change handling in the view-model
        /// </summary>
        public IList<IDiffProperty> DiffForAuditTrail(ApplicationSettings other)
        {
            // Each entry pairs this instance's value, first, with the other's under the given
            // name; other must not be null, since every property is read from it.
            return new RejectNullList
            {
                DiffProperty.Create("OpticalResponseCompensation", OpticalResponseCompensation, other.OpticalResponseCompensation),
                DiffProperty.Create("CheckPlateBeforeExecution", CheckPlateBeforeExecution, other.CheckPlateBeforeExecution),
                DiffProperty.Create("LeavePlateInAfterExecution", LeavePlateInAfterExecution, other.LeavePlateInAfterExecution),
                DiffProperty.Create("CalculatedDataNumberFormat", CalculatedDataNumberFormat, other.CalculatedDataNumberFormat),
                DiffProperty.Create("CalculatedDataNumberFormatType", CalculatedDataNumberFormatType, other.CalculatedDataNumberFormatType),
                DiffProperty.Create("PhotometricDataNumberFormat", PhotometricDataNumberFormat, other.PhotometricDataNumberFormat),
                DiffProperty.Create("LuminescenceDataNumberFormat", LuminescenceDataNumberFormat, other.LuminescenceDataNumberFormat),
                DiffProperty.Create("AlphaScreenDataNumberFormat", AlphaScreenDataNumberFormat, other.AlphaScreenDataNumberFormat),
                DiffProperty.Create("TrfDataNumberFormat", TrfDataNumberFormat, other.TrfDataNumberFormat),
                DiffProperty.Create("FluorometricDataNumberFormat", FluorometricDataNumberFormat, other.FluorometricDataNumberFormat),
                DiffProperty.Create("ApplicationVersion", this.ApplicationVersion, other.ApplicationVersion), 
                DiffProperty.Create("CommentRequired", CommentRequired, other.CommentRequired), 
                DiffProperty.Create("AutoLockTimeInSeconds", AutoLockTimeInSeconds, other.AutoLockTimeInSeconds),
                DiffProperty.Create("UILanguage", UILanguage, other.UILanguage)
            };
        }

        public IList<IDiffProperty> Diff(ApplicationSettings other)
        {
            var result = DiffForAuditTrail(other);
            // Diff extends the audit list with four settings that DiffForAuditTrail leaves out;
            // the instrument family type is reported under the name "InstrumentType".
            result.Add(DiffProperty.Create("GenerateIntrumentCommunicationLog", GenerateIntrumentCommunicationLog, other.GenerateIntrumentCommunicationLog));
            result.Add(DiffProperty.Create("InstrumentType", InstrumentFamilyType, other.InstrumentFamilyType));
            result.Add(DiffProperty.Create("EmailAddress", EmailAddress, other.EmailAddress));
            result.Add(DiffProperty.Create("EmailServer", EmailServer, other.EmailServer));
            return result;
        }

        private string Get(string key)
        {
            // Single throws InvalidOperationException when no entry or more than one entry has
            // this Name; names compare case-sensitively.
            return _settings.Single(s => s.Name == key).Value;
        }

        private void Set(string key, string value)
        {
            // Changes the found entry only; no entry is ever added, so setting a missing key
            // throws just as reading it does.
            _settings.Single(s => s.Name == key).Value = value;
        }
    }
}
