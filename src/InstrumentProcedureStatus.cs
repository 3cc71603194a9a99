/*
 * Procedure status values numbered 0 to 4; None is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum InstrumentProcedureStatus
	{
		None,
		Started,
		InProgress,
		CompletedSuccessfully,
		Failed
	}
}
