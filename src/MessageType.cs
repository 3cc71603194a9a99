/*
 * Message kinds numbered 0 to 18 in declaration order; SessionStart is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum MessageType
	{
		SessionStart,
		SessionEnd,
		SessionAborted,
		StepStart,
		StepEnd,
		StepError,
		Temperature,
		GasAtmosphere,
		Calibrate,
		IterationChanged,
		DMEDispensingEnd,
		Alert,
		BlockChanged,
		Imported,
		DMEDispensingStart,
		UserAction,
		AbortedByUser,
		AbortedByInstrument,
		AbortedAndRecoveredBySkanIt
	}
}
