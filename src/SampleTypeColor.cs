/*
 * Pairs a SampleType with its colour string for UserSettings lookups.
 */
namespace Brimerel.MIP.Platform.Domain
{
    public class SampleTypeColor
    {
        public SampleType SampleType { get; set; }

        public string Color { get; set; }
    }
}
