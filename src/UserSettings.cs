/*
 * Holds a user's language, theme and window placement, plus sample type colours in a list the
 * constructor creates empty, which GetSampleTypeColor searches.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    public class UserSettings
    {
        public UserSettings()
        {
            SampleTypeColors = new List<SampleTypeColor>();
        }

        public string UserLanguage { get; set; }

        public string WindowTheme { get; set; }

        public string WindowState { get; set; }

        public double WindowWidth { get; set; }

        public double WindowHeight { get; set; }

        public double WindowTop { get; set; }

        public double WindowLeft { get; set; }
        public List<SampleTypeColor> SampleTypeColors { get; set; }

        public string GetSampleTypeColor(SampleType sampleType)
        {
            // Empty string when no entry matches; Single throws InvalidOperationException if two
            // entries share the type, so keep one entry per type.
            if (SampleTypeColors.Any(st => st.SampleType == sampleType))
            {
                return SampleTypeColors.Single(st => st.SampleType == sampleType).Color;
            }

            return string.Empty;
        }
    }
}
