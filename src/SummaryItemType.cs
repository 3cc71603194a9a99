/*
 * Summary item kinds numbered 0 to 3; Replicates is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum SummaryItemType
	{
		Replicates,
		QualityControl,
		StandardCurve,
		DoseResponse
	}
}
