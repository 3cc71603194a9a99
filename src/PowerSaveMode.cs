/*
 * Power save levels numbered 0 to 2; NoPowerSave is 0 and so the default.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum PowerSaveMode
	{
		NoPowerSave,
		PartialPowerSave,
		FullPowerSave
	}
}
