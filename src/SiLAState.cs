/*
 * StartUp is 1 and the rest follow up to InError = 9, so 0 matches no member.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum SiLAState
	{
		StartUp = 1,
		Resetting,
		Standby,
		Initializing,
		Idle,
		Busy,
		Paused,
		ErrorHandling,
		InError
	}
}
