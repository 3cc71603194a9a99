/*
 * Values run from FluorescenceIntensity = 1 to Other = 7, so 0 matches no member.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum TechnologyType
	{
		FluorescenceIntensity = 1,
		FluorescencePolarization,
		TimeResolvedFluorescence,
		Luminescence,
		Absorbance,
		Alpha,
		Other
	}
}
