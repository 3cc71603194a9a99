/*
 * Stores optional per-instrument settings as an XML string on the instrument. GetExtraSettings
 * deserializes that string, or returns defaults when it is null or empty. UpdateExtraSettings
 * serializes a settings object back over it. To change one value, callers read the whole object,
 * modify it and write it back.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
    public static class ExtraSettingsExtensionMethods
    {
        public static ExtraInstrumentSettings GetExtraSettings(this Instrument instrument)
        {
            if (string.IsNullOrEmpty(instrument.ExtraSettings))
            {
                return new ExtraInstrumentSettings();
            }
            else
            {
                return SerializationMethods.XmlDeserializeFromString<ExtraInstrumentSettings>(instrument.ExtraSettings);
            }
        }

        public static void UpdateExtraSettings(this Instrument instrument, ExtraInstrumentSettings extraSettings)
        {
            var settings = SerializationMethods.XmlSerializeToString(extraSettings);
            instrument.ExtraSettings = settings;
        }
    }

    /// <summary>
    /// With no stored XML, every property keeps its default: false, zero, DateTime.MinValue or
    /// null.
    /// </summary>
    public class ExtraInstrumentSettings
    {
        public bool PowerSaveSet { get; set; }
        public PowerSave PowerSave { get; set; }
        public float LuminoScalingFactory { get; set; }
        public DateTime LuminoAlignmentDate { get; set; }
        public int GasControlOxygenLevel { get; set; }
        public int GasControlCarbonDioxideLevel { get; set; }
        public bool IsGasControlModuleInstalled { get; set; }

        public string SiLAURL { get; set; }
    }
}
