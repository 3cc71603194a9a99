/*
 * Summary kinds numbered 0 to 5; Endpoint is the default and NoSelections is last, at 5.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum ReportSummaryType
	{
		Endpoint,
		KineticEndpoint,
		Multipoint,
		Spectral,
		KineticSpectral,
		NoSelections
	}
}
